/*
 * Drives the caliper-plot screens through their private key handlers, answers the forms and
 * message boxes they open through Dialogs.Run, and checks the stored rows with DBSqlCeRead. Plot
 * prepares the project and picks the plot. Header opens a header screen, fills it by key and
 * presses Right, so its row is stored before the lists below it are opened with that row's GUID.
 * ScreensPlantTests reuses both helpers. The sample-tree draw is steered by RndParams.P1, set to 1
 * or 0, so a case knows whether a new tree becomes a sample tree.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;
using Xunit;

namespace Teldevex.Heureka.Mobile.Tests
{
    /// <summary>
    /// The caliper plot of plot 1 in 1201 Granliden: trees, basal area, sample trees and dead wood,
    /// entered by hand in the screens the plot menu opens.
    /// </summary>
    public class ScreensTreeTests
    {
        /// <summary>
        /// Plot 1 of 1201 Granliden, with the project as the treatment unit's screen leaves it (tree
        /// radius 10 m, plant radius 3 m) and a sample-tree draw that picks each tree with chance p1.
        /// </summary>
        internal static ReferenceUnit Plot(Project project, double p1)
        {
            // A new RandomParam replaces the project's draw, and only its P1 is set here.
            RandomParam draw = new RandomParam();
            draw.P1 = p1;
            project.RndParams = draw;
            // These radii are the values the per-hectare figures in both screen test classes are
            // worked from.
            project.PlotRadiusTree = 10;
            project.PlotRadiusPlant = 3;
            return new DBSqlCeRead(project).GetAllReferenceUnits(new Guid("a0000000-0000-4000-8000-000000000001"))[0];
        }

        /// <summary>
        /// A plot header's row as its screen stores it when Right opens the menu below it, after
        /// the keys that fill in its mandatory values.
        /// </summary>
        internal static TableBase Header(Form header, string row, Type menu, params Keys[] keys)
        {
            // The keys go to the handler named after the form's class, since each header screen
            // has its own.
            header.Show();
            Dialogs.Key(header, header.GetType().Name + "_KeyDown", keys);
            // Right opens the menu as a dialog, which is cancelled at once because only its type
            // is checked.
            List<Form> seen = Dialogs.Run(delegate { Dialogs.Key(header, header.GetType().Name + "_KeyDown", Keys.Right); },
                delegate { return DialogResult.Cancel; });
            Assert.IsType(menu, seen[0]);
            // The row is taken from the private field before the form is disposed, so the caller
            // still has it after the screen is gone.
            TableBase stored = (TableBase)Dialogs.Field(header, row);
            header.Dispose();
            return stored;
        }

        private static Guid TreeHeader(Project project, ReferenceUnit ru)
        {
            // Impediment 0 %, the fourth row.
            TableBase rut = Header(new FormReferenceUnitTree(project, ru), "_referenceUnitTree", typeof(FormTreeOrSampleTree),
                Keys.Down, Keys.Down, Keys.Down, Keys.Return, Keys.D0, Keys.Return);
            // This GUID links the header to the tree list and the sample-tree list.
            return new Guid(rut.GetValueByName("ReferenceUnitTreeGUID"));
        }

        [Fact]
        public void Trees_added_with_F1_are_saved_on_Left_and_the_draw_makes_sample_trees()
        {
            Project project = TestEnvironment.OpenInventory();
            ReferenceUnit ru = Plot(project, 1);
            Guid rut = TreeHeader(project, ru);
            FormTreeList list = new FormTreeList(project, ru, rut, "1");
            list.Show();
            List<string> messages = new List<string>();
            List<Form> seen = Dialogs.Run(delegate
            {
                Dialogs.Key(list, "FormTreeList_KeyDown", Keys.F1);  // drawn
                // RndParams is read again at each F1, so changing P1 here affects only the second
                // tree.
                project.RndParams.P1 = 0;
                Dialogs.Key(list, "FormTreeList_KeyDown", Keys.F1);  // not drawn
                Dialogs.Key(list, "FormTreeList_KeyDown", Keys.F2);  // removes tree 2
                Dialogs.Key(list, "FormTreeList_KeyDown", Keys.F2);  // refuses the sample tree
                // Only tree 1 is left, marked (S) as a sample tree.
                Assert.Equal("1 Larch 250 mm (S)", Dialogs.Row(list, "_arrayOfLabels", 3));
                Dialogs.Key(list, "FormTreeList_KeyDown", Keys.Left);
            }, delegate(Form f)
            {
                // Every tree form gets the same keys, so both trees are Larch of 250 mm; any other
                // dialog is answered Yes.
                if (f is FormTree)
                {
                    // Larch of 250 mm; the draw reads the diameter.
                    Dialogs.Key(f, "FormTree_KeyDown", Keys.Down, Keys.Return, Keys.Right, Keys.Right, Keys.Return,
                        Keys.Down, Keys.Return, Keys.D2, Keys.D5, Keys.D0, Keys.Return, Keys.Left);
                    return DialogResult.None;
                }
                // The delete question and the refusal are recorded, but the basal-area form that
                // Left opens last is not.
                if (!(f is FormBasalArea)) messages.Add((string)Dialogs.Field(f, "msgbox_text"));
                return DialogResult.Yes;
            });
            Assert.Equal(new string[] { "Delete selected tree?", "You cant remove a sampletree from here!" }, messages.ToArray());
            Assert.IsType<FormBasalArea>(seen[seen.Count - 1]);
            Assert.False(list.Visible);

            DBSqlCeRead read = new DBSqlCeRead(project);
            // The removed tree is gone. The remaining tree is stored as a sample tree and also has
            // a sample-tree row with TreeId 1.
            Tree tree = Assert.Single(read.GetAllTrees(rut));
            Assert.Equal("1", tree.GetValueByName("IsSampleTree"));
            Assert.Equal("1", tree.GetValueByName("TypeCode"));
            Assert.Equal("1", Assert.Single(read.GetAllSampleTrees(rut)).GetValueByName("TreeId"));
            project.Dispose();
        }

        [Fact]
        public void Leaving_the_tree_list_shows_the_basal_area_per_species()
        {
            Project project = TestEnvironment.OpenInventory();
            ReferenceUnit ru = Plot(project, 0);
            Guid rut = TreeHeader(project, ru);
            // Tallied earlier, as the caliper's trees are stored: two spruces of 200 mm, a pine of 400 mm.
            List<Tree> tally = new List<Tree>();
            foreach (int[] t in new int[][] { new int[] { 21, 200 }, new int[] { 21, 200 }, new int[] { 11, 400 } })
            {
                Tree tree = new Tree(project);
                // The trees are built in code and written straight to the database through
                // DBSqlCeTree, without the tree form.
                tree.CreateNewTree(rut, tally, t[0], t[1], false, 1, 0);
                tally.Add(tree);
            }
            new DBSqlCeTree(project).UpdateDatabase(tally, rut);

            FormTreeList list = new FormTreeList(project, ru, rut, "1");
            list.Show();
            List<string> rows = new List<string>();
            // Left on the list opens FormBasalArea; rows 3 and 4 each hold one species code and
            // its m2/ha.
            Dialogs.Run(delegate { Dialogs.Key(list, "FormTreeList_KeyDown", Keys.Left); }, delegate(Form f)
            {
                // Worked: pi * 0.1 * 0.1 = 0.0314 m2 on pi * 10 * 10 = 314 m2 is 1 m2/ha, so two
                // code-21 trees make 2; a 400 mm tree has four times that area, so code 11 makes 4
                // and is listed first.
                for (int row = 3; row < 5; row++)
                    rows.Add(Dialogs.Row(f, "_arrayDesc", row) + " " + Dialogs.Row(f, "_arrayValues", row));
                return DialogResult.OK;
            });
            // A tree of 200 mm on a plot of radius 10 m is 1 m2/ha.
            Assert.Equal(new string[] { "11 4 m2/ha", "21 2 m2/ha" }, rows.ToArray());
            Assert.False(list.Visible);
            project.Dispose();
        }

        [Fact]
        public void Sample_trees_added_with_F1_are_saved_on_Left_and_removed_with_F2()
        {
            Project project = TestEnvironment.OpenInventory();
            Guid rut = TreeHeader(project, Plot(project, 0));
            FormTreeSampleList list = new FormTreeSampleList(project, rut, "1");
            list.Show();
            Dialogs.Run(delegate
            {
                // F1 opens the sample-tree form as a dialog. Left runs only after that dialog has
                // been handled, and it saves the list.
                Dialogs.Key(list, "FormTreeSampleList_KeyDown", Keys.F1, Keys.Left);
            }, delegate(Form f)
            {
                // Larch of 250 mm, and its height of 180 dm eleven rows below the diameter.
                Dialogs.Key(f, "FormTreeSample_KeyDown", Keys.Down, Keys.Return, Keys.Right, Keys.Right, Keys.Return,
                    Keys.Down, Keys.Return, Keys.D2, Keys.D5, Keys.D0, Keys.Return);
                // Eleven Downs move from the diameter row to the height row.
                for (int row = 0; row < 11; row++) Dialogs.Key(f, "FormTreeSample_KeyDown", Keys.Down);
                Dialogs.Key(f, "FormTreeSample_KeyDown", Keys.Return, Keys.D1, Keys.D8, Keys.D0, Keys.Return, Keys.Left);
                return DialogResult.None;
            });
            Assert.False(list.Visible);
            TreeSample sample = Assert.Single(new DBSqlCeRead(project).GetAllSampleTrees(rut));
            Assert.Equal("1", sample.GetValueByName("TreeId"));
            Assert.Equal("3", sample.GetValueByName("SCode"));
            // Height keeps the typed 180 dm.
            Assert.Equal("180", sample.GetValueByName("Height"));

            // A new list reads the sample back from the database.
            FormTreeSampleList again = new FormTreeSampleList(project, rut, "1");
            again.Show();
            Assert.Equal("1 Larch 250 mm (ÖH)", Dialogs.Row(again, "_arrayOfLabels", 3));
            Dialogs.Run(delegate
            {
                // F2 asks whether to delete and gets Yes; Left then saves the emptied list.
                Dialogs.Key(again, "FormTreeSampleList_KeyDown", Keys.F2, Keys.Left);
            }, delegate { return DialogResult.Yes; });
            Assert.Empty(new DBSqlCeRead(project).GetAllSampleTrees(rut));
            project.Dispose();
        }

        [Fact]
        public void Dead_trees_entered_with_F1_are_saved_on_Left_and_shown_again()
        {
            Project project = TestEnvironment.OpenInventory();
            ReferenceUnit ru = Plot(project, 0);
            // The dead-tree list takes the plot itself rather than a header GUID, and the stored
            // rows are read back by the plot's GUID.
            FormDeadTreeList list = new FormDeadTreeList(project, ru);
            list.Show();
            Dialogs.Run(delegate { Dialogs.Key(list, "FormDeadTreeList_KeyDown", Keys.F1); }, delegate(Form f)
            {
                // The species picker starts at Pine and steps on to Larch; the diameter is typed.
                Dialogs.Key(f, "FormDeadTree_KeyDown", Keys.Down, Keys.Return, Keys.Right, Keys.Right, Keys.Return,
                    Keys.Down, Keys.Return, Keys.D2, Keys.D5, Keys.D0, Keys.Return, Keys.Left);
                return DialogResult.None;
            });
            Assert.Equal("1 Larch 250 mm", Dialogs.Row(list, "_arrayOfLabels", 3));
            // Left saves the list without opening a dialog.
            Dialogs.Key(list, "FormDeadTreeList_KeyDown", Keys.Left);

            TreeDead dead = Assert.Single(new DBSqlCeRead(project).GetAllDeadTrees(new Guid(ru.GetValueByName("ReferenceUnitGUID"))));
            Assert.Equal("13", dead.GetValueByName("SpeciesCode"));
            Assert.Equal("250", dead.GetValueByName("Diameter"));
            // A new list reads the dead tree back from the database and shows the same label.
            FormDeadTreeList again = new FormDeadTreeList(project, ru);
            again.Show();
            Assert.Equal("1 Larch 250 mm", Dialogs.Row(again, "_arrayOfLabels", 3));
            again.Dispose();
            project.Dispose();
        }
    }
}
