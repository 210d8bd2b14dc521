using System;
using System.Collections.Generic;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Xunit;
using static Tests.Columns;

namespace Tests
{
    public class TableBaseTests
    {
        private static Project newProject()
        {
            Project project = new Project();
            ColumnDesc species = Col("SpeciesCode", "11|21");
            species.ValidValuesDesc = "Pine|Spruce";
            species.DataType = SqlCeDataType.smallintCE;
            project.ReferenceUnitDesc = Desc(Col("ReferenceUnitGUID"), Col("PlotNr"), Col("PlotNrOriginal"));
            project.TreeDeadDesc = Desc(Col("TreeDeadGUID"), Col("ReferenceUnitGUID"), Col("TreeId"), species, Col("Diameter"), Col("DateInsert"));
            project.TreeSampleDesc = Desc(Col("TreeSampleGUID"), Col("ReferenceUnitTreeGUID"), Col("TreeId"), Col("Checked"));
            project.SitePositionDesc = Desc(Col("SitePositionGUID"), Col("ReferenceUnitGUID"), Col("SitePositionId"));
            return project;
        }

        [Fact]
        public void ItemsFollowTheDescriptionsAndAreReadByPositionAndName()
        {
            TreeDead tree = new TreeDead(newProject());
            Assert.Equal(6, tree.Count);
            Assert.Null(tree.GetValue(3));
            tree.SetValue(3, "21");
            Assert.Equal("SpeciesCode", tree.GetName(3));
            Assert.Equal("SpeciesCode", tree.GetShortName(3));
            Assert.Equal(SqlCeDataType.smallintCE, tree.GetDataType(3));
            Assert.Equal("Spruce", tree.GetValueDesc(3));
            Assert.Equal("21", tree.GetValueByName("speciescode"));
            Assert.Same(tree.Items, tree.GetTreeDead);
            Assert.Null(tree.GetValueByName("Height"));
            tree.CreateNewTreeDead();
            Assert.Null(tree.GetValue(3));
        }

        [Fact]
        public void PlotDescriptionIsThePlotNumberCachedUntilTheListIsRebuilt()
        {
            ReferenceUnit ru = new ReferenceUnit(newProject());
            ru.SetValue(1, "7");
            Assert.Equal("7", ru.Description);
            ru.SetValue(1, "8");
            Assert.Equal("7", ru.Description);
            Assert.Null(ru.PlotNrOriginal);
            ru.SetValue(2, "3");
            Assert.Equal(3, ru.PlotNrOriginal);
            ru.CreateList(newProject().ReferenceUnitDesc);
            Assert.Null(ru.Description);
        }

        [Theory]
        [InlineData(new string[0], 0, "1")]
        [InlineData(new[] { "3", "7", "5" }, 0, "8")]
        [InlineData(new[] { "3" }, 9, "10")]
        public void NewSampleTreeTakesTheNextTreeIdAfterTreesAndSampleTrees(string[] ids, int treeIdMax, string expected)
        {
            Project p = newProject();
            List<TreeSample> existing = new List<TreeSample>();
            foreach (string id in ids)
            {
                TreeSample t = new TreeSample(p);
                t.SetValue(2, id);
                existing.Add(t);
            }
            Guid parent = Guid.NewGuid();
            TreeSample sample = new TreeSample(p);
            sample.CreateNewTreeSample(parent, existing, treeIdMax);
            Assert.Equal(expected, sample.GetValue(2));
            Assert.Equal(parent.ToString(), sample.GetValue(1));
            Assert.Equal(36, sample.GetValue(0).Length);
            Assert.False(sample.IsChecked());
            sample.SetValue(3, " true");
            Assert.True(sample.IsChecked());
        }

        [Fact]
        public void NewDeadTreeAndSitePositionAreNumberedAfterTheExistingOnes()
        {
            Project p = newProject();
            TreeDead old = new TreeDead(p);
            old.SetValue(2, "4");
            TreeDead dead = new TreeDead(p);
            dead.CreateNewTreeDead(Guid.Empty, new List<TreeDead>(new[] { old }), 11, 153);
            Assert.Equal(new[] { "5", "11", "153" }, new[] { dead.GetValue(2), dead.GetValue(3), dead.GetValue(4) });
            Assert.Equal(19, dead.GetValue(5).Length);
            SitePosition site = new SitePosition(p);
            site.CreateNewSitePosition(Guid.Empty, new List<SitePosition>());
            Assert.Equal("1", site.GetValue(2));
        }
    }
}
