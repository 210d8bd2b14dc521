/*
 * Tests that new tree, sample tree and site position rows get their id column set one past the
 * highest existing number. Each test builds a Project whose column descriptions fix the column
 * order, so index 2 is the id column; rows are filled with SetValue and read back with GetValue.
 */
using System;
using System.Collections.Generic;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Xunit;
using static Teldevex.Heureka.Mobile.Tests.Columns;

namespace Teldevex.Heureka.Mobile.Tests
{
    public class TableBaseTests
    {
        /// <summary>
        /// Only the three descriptions the tests use are set, and the indexes in the tests depend
        /// on this column order.
        /// </summary>
        private static Project newProject()
        {
            Project project = new Project();
            project.TreeDeadDesc = Desc(Col("TreeDeadGUID"), Col("ReferenceUnitGUID"), Col("TreeId"), Col("SpeciesCode"), Col("Diameter"), Col("DateInsert"));
            project.TreeSampleDesc = Desc(Col("TreeSampleGUID"), Col("ReferenceUnitTreeGUID"), Col("TreeId"), Col("Checked"));
            project.SitePositionDesc = Desc(Col("SitePositionGUID"), Col("ReferenceUnitGUID"), Col("SitePositionId"));
            return project;
        }

        /// <summary>
        /// No rows and max 0 give 1; rows 3, 7 and 5 give 8; row 3 with max 9 gives 10, so the
        /// larger of the two wins.
        /// </summary>
        [Theory]
        [InlineData(new string[0], 0, "1")]
        [InlineData(new[] { "3", "7", "5" }, 0, "8")]
        [InlineData(new[] { "3" }, 9, "10")]
        public void New_sample_tree_takes_the_next_TreeId_after_trees_and_sample_trees(string[] ids, int treeIdMax, string expected)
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
        }

        [Fact]
        public void New_dead_tree_and_site_position_are_numbered_after_the_existing_ones()
        {
            Project p = newProject();
            TreeDead old = new TreeDead(p);
            old.SetValue(2, "4");
            TreeDead dead = new TreeDead(p);
            // Old TreeId 4 gives 5, and the 11 and 153 arguments land in SpeciesCode and Diameter.
            dead.CreateNewTreeDead(Guid.Empty, new List<TreeDead>(new[] { old }), 11, 153);
            Assert.Equal(new[] { "5", "11", "153" }, new[] { dead.GetValue(2), dead.GetValue(3), dead.GetValue(4) });
            // Only the length of DateInsert is checked, not its content.
            Assert.Equal(19, dead.GetValue(5).Length);
            SitePosition site = new SitePosition(p);
            site.CreateNewSitePosition(Guid.Empty, new List<SitePosition>());
            Assert.Equal("1", site.GetValue(2));
        }
    }
}
