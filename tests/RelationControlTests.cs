/*
 * Builds a Project whose table descriptors come from the Columns helpers and checks
 * RelationControl's rules on it: mandatory and valid-value checks per column, impediment rules,
 * tree distance against the plot radius, sample-tree lists and stems per hectare. Each check
 * returns a list of CheckColumn, and kinds flattens that list into one string, so a single
 * comparison covers error type, column and message.
 */
using System.Collections.Generic;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Controll;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Xunit;
using static Teldevex.Heureka.Mobile.Tests.Columns;

namespace Teldevex.Heureka.Mobile.Tests
{
    public class RelationControlTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each case gets a fresh Project and
        /// control.
        /// </summary>
        private readonly Project _project = new Project();
        private readonly RelationControl _control;

        /// <summary>
        /// Both plot radii are 10 m, which the distance and per-hectare cases rely on. The order of
        /// columns in each descriptor is the index that SetValue and Row use.
        /// </summary>
        public RelationControlTests()
        {
            _project.PlotRadiusTree = 10;
            _project.PlotRadiusPlant = 10;
            _project.TreatmentUnitDesc = Desc(Col("Checked"));
            _project.ReferenceUnitDesc = Desc(Col("PlotNr"), Col("Checked", "0|1"));
            _project.ReferenceUnitTreeDesc = Desc(Col("ImpedimentPercentage", "0-100"));
            _project.ReferenceUnitPlantDesc = Desc(Col("ImpedimentPercentage", "0-100"));
            // TreeId is the only column built with the third argument set, and it is the only
            // column the cases report as missing; SpeciesCode accepts 11 or 21, and Diameter
            // accepts 0 to 999.
            _project.TreeDeadDesc = Desc(Col("TreeId", null, true), Col("SpeciesCode", "11|21"), Col("Diameter", "0-999"));
            _project.TreeDesc = Desc(Col("Distance"));
            _project.TreeSampleDesc = Desc(Col("TreeId"), Col("Checked"));
            _project.PlantMainDesc = Desc(Col("PlantId"));
            _control = new RelationControl(_project);
        }

        /// <summary>
        /// Each entry becomes "ErrorType:ShortName:ErrorDescription;", so an empty list gives ""
        /// and a message without a column shows as "Error::…".
        /// </summary>
        private static string kinds(List<CheckColumn> found)
        {
            string text = "";
            foreach (CheckColumn cc in found)
                text += cc.ErrorType + ":" + cc.ShortName + ":" + cc.ErrorDescription + ";";
            return text;
        }

        /// <summary>
        /// A null species or an empty diameter passes. A single space in TreeId counts as missing,
        /// and species 12 lies outside 11|21; both errors of one row come back in column order.
        /// </summary>
        [Theory]
        [InlineData("5", "21", "153", "")]
        [InlineData("5", null, "", "")]
        [InlineData(null, "21", "153", "Error:TreeId:Value missing;")]
        [InlineData(" ", "12", "153", "Error:TreeId:Value missing;Error:SpeciesCode:Value out of range;")]
        public void Columns_must_be_filled_when_mandatory_and_lie_in_their_valid_values(string treeId, string species, string diameter, string expected)
        {
            TreeDead tree = new TreeDead(_project);
            tree.SetValue(0, treeId);
            tree.SetValue(1, species);
            tree.SetValue(2, diameter);
            Assert.Equal(expected, kinds(_control.CheckTreeDead(tree)));
        }

        /// <summary>
        /// Impediment 100 with 3 plants is an error. The same impediment with no plants, or 3
        /// plants at 50, gives nothing.
        /// </summary>
        [Theory]
        [InlineData("100", 3, "Error::No registrations if Impperc=100;")]
        [InlineData("100", 0, "")]
        [InlineData("50", 3, "")]
        public void No_plants_on_a_plot_that_is_wholly_impediment(string impProc, int plants, string expected)
        {
            ReferenceUnitPlant header = new ReferenceUnitPlant(_project);
            header.SetValue(0, impProc);
            Assert.Equal(expected, kinds(_control.CheckReferenceUnitPlant(header, plants)));
        }

        /// <summary>
        /// Traced cases: "100" with no rows passes; "" with one dead tree passes; "" with no rows
        /// gives false and the single warning from CheckReferenceUnitComplete.
        /// </summary>
        [Theory]
        [InlineData("100", 0, 0, true)]
        [InlineData("", 0, 1, true)]
        [InlineData("", 0, 0, false)]
        public void Caliper_trees_or_dead_wood_are_expected_unless_ImpProc_is_100(string impProc, int trees, int dead, bool expected)
        {
            List<CheckColumn> header = Row(_project.ReferenceUnitTreeDesc, impProc);
            List<List<CheckColumn>> treeRows = new List<List<CheckColumn>>();
            List<List<CheckColumn>> deadRows = new List<List<CheckColumn>>();
            for (int i = 0; i < trees; i++) treeRows.Add(Row(_project.TreeDesc, "3"));
            for (int i = 0; i < dead; i++) deadRows.Add(Row(_project.TreeDeadDesc, "1", "21", "100"));
            Assert.Equal(impProc == "100", _control.CaliperTree100proc(header));
            Assert.Equal(expected, _control.CaliperTreeOrDeadTreeIsRegistered(new List<CheckColumn>(), header, deadRows, treeRows, new List<List<CheckColumn>>()));
            Assert.Equal(expected ? "" : "Warning::No caliper trees or dead wood registred, OK?;",
                         kinds(_control.CheckReferenceUnitComplete(new TreatmentUnit(_project), new List<CheckColumn>(), new List<CheckColumn>(), header, new List<CheckColumn>(),
                                                                   deadRows, treeRows, new List<List<CheckColumn>>(), new List<List<CheckColumn>>(), new List<List<CheckColumn>>(), new ReferenceUnit(_project))));
        }

        [Fact]
        public void No_caliper_tree_on_an_empty_tree_header_is_not_ImpProc_100()
        {
            // An empty header has no impediment value, and the check answers false.
            Assert.False(_control.CaliperTree100proc(new List<CheckColumn>()));
        }

        /// <summary>
        /// The radius is 10, so a tree at 10 m is still on the plot and only 11 m is queried: the
        /// limit is inclusive.
        /// </summary>
        [Theory]
        [InlineData("10", "")]
        [InlineData("11", "Warning::Tree outside plot radius, OK?;")]
        public void A_tree_farther_than_the_plot_radius_is_queried(string distance, string expected)
        {
            Tree tree = new Tree(_project);
            tree.SetValue(0, distance);
            Assert.Equal(expected, kinds(_control.CheckTree(tree)));
        }

        /// <summary>
        /// The plot's Checked column allows only 0 or 1, so "2" is reported when the unit is left.
        /// </summary>
        [Theory]
        [InlineData("1", "")]
        [InlineData("2", "Error:Checked:Value out of range;")]
        public void Leaving_a_unit_checks_its_plots_too(string plotChecked, string expected)
        {
            TreatmentUnit tu = new TreatmentUnit(_project);
            List<List<CheckColumn>> plots = new List<List<CheckColumn>>();
            plots.Add(Row(_project.ReferenceUnitDesc, "4", plotChecked));
            Assert.Equal(expected, kinds(_control.CheckTreatmentUnitLeft(plots, tu)));
        }

        /// <summary>
        /// Trees 3 and 7 are stored with Checked 0 and appear in one Information message, joined by
        /// ", " in list order; tree 4 is checked and is left out.
        /// </summary>
        [Fact]
        public void Sample_trees_stored_unchecked_are_not_registered()
        {
            List<TreeSample> samples = new List<TreeSample>();
            foreach (string[] values in new[] { new[] { "3", "0" }, new[] { "4", "1" }, new[] { "7", "0" } })
            {
                TreeSample sample = new TreeSample(_project);
                sample.SetValue(0, values[0]);
                sample.SetValue(1, values[1]);
                samples.Add(sample);
            }
            Assert.Equal("Information::Sample tree(s) 3, 7 not registred;", kinds(_control.CheckTreeSampleList(samples)));
        }

        /// <summary>
        /// pi * 10 * 10 is 314.16 m2, and 3 * 10000 / 314.16 is 95.49, which the message shows as
        /// 95.
        /// </summary>
        [Fact]
        public void Main_stems_are_given_per_hectare_of_the_plant_plot()
        {
            List<PlantMain> plants = new List<PlantMain>();
            for (int i = 0; i < 3; i++) plants.Add(new PlantMain(_project));
            // 3 stems on pi * 10 * 10 m2 are 95.5 stems per hectare.
            Assert.Equal("Information::95;", kinds(_control.CheckNumerOfMainPlants(plants, new ReferenceUnitPlant(_project))));
        }
    }
}
