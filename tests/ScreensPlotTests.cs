/*
 * Drives the plot screens of the sample inventory as a user would: each test opens its own project
 * through TestEnvironment.OpenInventory, shows a form, calls its private key and mouse handlers
 * through Dialogs, and answers the modal forms those handlers open from the timer in Dialogs.Run.
 * What a screen saved is checked by reading the database again through DBSqlCeRead, or by opening
 * a fresh form on the same plot. Each test disposes its project and forms at the end. Dialogs.Run
 * only answers forms that open after it starts, so the screen under test is never answered itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;
using Xunit;

namespace Teldevex.Heureka.Mobile.Tests
{
    /// <summary>
    /// The plot list, moving a plot, the plot map, the plot data and the caliper-plot
    /// header, on the sample inventory's first unit "1201 Granliden" (plots 1-4).
    /// </summary>
    public class ScreensPlotTests
    {
        /// <summary>
        /// Key of the unit the tests work on; Plot reads its plots by it and ShowPlots opens its
        /// list with it.
        /// </summary>
        private static readonly Guid Granliden = new Guid("a0000000-0000-4000-8000-000000000001");

        /// <summary>
        /// Reads the unit from the database on every call, so it reflects anything saved earlier in
        /// the same test.
        /// </summary>
        private static TreatmentUnit Unit(Project project, Guid tuGuid)
        {
            return new DBSqlCeRead(project).GetTreatmentUnit(tuGuid);
        }

        /// <summary>
        /// A fresh read on each call, so a later call sees values a form has saved since; index 0
        /// is plot 1 in these tests.
        /// </summary>
        private static ReferenceUnit Plot(Project project, int index)
        {
            return new DBSqlCeRead(project).GetAllReferenceUnits(Granliden)[index];
        }

        /// <summary>
        /// The plot list as FormTreatmentUnit opens it, after setting the unit's tree plot radius.
        /// </summary>
        private static FormReferenceUnitList ShowPlots(Project project, Guid tuGuid)
        {
            project.PlotRadiusTree = 10;
            FormReferenceUnitList list = new FormReferenceUnitList(project, tuGuid, "1201 Granliden", Unit(project, tuGuid));
            // Show, not ShowDialog, keeps control in the test. Because the list is already open
            // when Dialogs.Run starts, Run's timer skips it and answers only the forms its
            // handlers open.
            list.Show();
            return list;
        }

        [Fact]
        public void The_plot_list_shows_distance_and_bearing_and_opens_the_selected_plot()
        {
            Project project = TestEnvironment.OpenInventory();
            FormReferenceUnitList list = ShowPlots(project, Granliden);
            // Plot rows run from slot 3 to slot 6, so plots 1 to 4 fill them in order.
            Assert.Equal("1", Dialogs.Row(list, "_arrayOfLabels", 3));
            Assert.Equal("4", Dialogs.Row(list, "_arrayOfLabels", 6));

            // Plot 1 lies at SWEREF 99 N 7087100 E 757200: three fixes 30 m south and 40 m west.
            GPSPos fix = new GPSPos();
            // Worked numbers: the plot is 30 m north and 40 m east of the fix, so the distance is
            // sqrt(30² + 40²) = 50 m. The bearing from north is atan(40 / 30) = 53.1°, shown as
            // "53 º".
            fix.SWEREF99_Latitude = 7087070;
            fix.SWEREF99_Longitude = 757160;
            // The three fixes are identical, so the labels depend only on this one position,
            // however the list combines them.
            for (int i = 0; i < 3; i++)
                Dialogs.Call(list, "CollectGpsPos", new List<GPSPos>(new GPSPos[] { fix }));
            Assert.Equal("50 m", Dialogs.Text(list, "lblGpsDist"));
            Assert.Equal("53 º", Dialogs.Text(list, "lblGpsDirection"));

            // Down moves the selection from plot 1 to plot 2, which is why the opened form's title
            // and SelectedReferenceUnit both name plot 2.
            Dialogs.Key(list, "FormReferenceUnitList_KeyDown", Keys.Down);
            string title = null;
            // Return opens FormReferenceUnit modally. The answer reads its title and cancels it,
            // which ends ShowDialog so the key handler and Run can return.
            List<Form> seen = Dialogs.Run(delegate { Dialogs.Key(list, "FormReferenceUnitList_KeyDown", Keys.Return); },
                delegate(Form f) { title = Dialogs.Text(f, "labelInfo"); return DialogResult.Cancel; });
            Assert.IsType<FormReferenceUnit>(seen[0]);
            Assert.Equal("Plotdata Plot: 2", title);
            Assert.Equal("2", project.SelectedReferenceUnit);

            // After Left the list is checked to be hidden. It is then disposed so it no longer
            // sits in Application.OpenForms when the next list opens.
            Dialogs.Key(list, "FormReferenceUnitList_KeyDown", Keys.Left);
            Assert.False(list.Visible);
            list.Dispose();

            // A new part has no plots: the fixes and Return find no plot and open nothing.
            List<TreatmentUnit> units = new DBSqlCeRead(project).GetAllTreatmentUnits();
            // The new part inherits from the first unit and is written to the database, so
            // ShowPlots can read it back by its GUID; it starts with no plots.
            TreatmentUnit part = new TreatmentUnit(project);
            part.CreateNewTreatmentUnitInherit(units[0], ref part, units);
            new DBSqlCeTreatmentUnit(project).UpdateDatabase(part);
            list = ShowPlots(project, new Guid(part.GetValueByName("TreatmentUnitGUID")));
            for (int i = 0; i < 3; i++)
                Dialogs.Call(list, "CollectGpsPos", new List<GPSPos>(new GPSPos[] { fix }));
            // An empty result means no modal form opened at all.
            Assert.Empty(Dialogs.Run(delegate { Dialogs.Key(list, "FormReferenceUnitList_KeyDown", Keys.Return); },
                delegate(Form f) { return DialogResult.Cancel; }));
            list.Dispose();
            project.Dispose();
        }

        [Fact]
        public void A_plot_moves_to_another_part_of_its_unit()
        {
            Project project = TestEnvironment.OpenInventory();
            FormTreatmentUnitList units = new FormTreatmentUnitList(project);
            units.Show();
            // Adding a part asks a question that is answered Yes. The new part is then taken as
            // the second unit in the database, the "1201 Granliden-1" named in the move message.
            Dialogs.Run(delegate { Dialogs.Call(units, "btnAdd_Click", units, EventArgs.Empty); },
                delegate(Form f) { return DialogResult.Yes; });
            units.Dispose();
            Guid part = new Guid(new DBSqlCeRead(project).GetAllTreatmentUnits()[1].GetValueByName("TreatmentUnitGUID"));

            FormReferenceUnitList list = ShowPlots(project, Granliden);
            List<string> messages = new List<string>();
            HashSet<Form> seenMove = new HashSet<Form>();
            // The answer delegate reads this variable each time it runs, so reassigning it before
            // the second move changes the keys that move dialog gets.
            Keys[] keys = { Keys.Return };
            // Message boxes have their text recorded and are closed with OK. Each FormMovePlot is
            // driven exactly once, on a timer of its own, so its key handler can open a message
            // box that Run's timer still answers.
            Func<Form, DialogResult> answer = delegate(Form f)
            {
                if (!(f is FormMovePlot))
                {
                    messages.Add((string)Dialogs.Field(f, "msgbox_text"));
                    return DialogResult.OK;
                }
                // The parts of "1201 Granliden": the unit itself, then part 1.
                if (seenMove.Add(f))
                    Dialogs.Drive(f, delegate { Dialogs.Key(f, "FormMovePlot_KeyDown", keys); });
                // None leaves FormMovePlot open until its own keys close it.
                return DialogResult.None;
            };
            // The first entry in the move dialog is the unit itself, so Return alone gives the
            // "same" message. The second run's Down, Return picks part 1.
            Dialogs.Run(delegate { Dialogs.Call(list, "btnMove_MouseUp", list, Dialogs.Click()); }, answer);
            keys = new Keys[] { Keys.Down, Keys.Return };
            Dialogs.Run(delegate { Dialogs.Call(list, "btnMove_MouseUp", list, Dialogs.Click()); }, answer);
            Assert.Equal(new string[] { "Target treatmentunit and source treatmentunit are the same", "Plot assigned to: 1201 Granliden-1" },
                messages.ToArray());

            // With plot 1 moved away, slot 3 shows plot 2 and the unit keeps three of its four
            // plots.
            Assert.Equal("2", Dialogs.Row(list, "_arrayOfLabels", 3));
            Assert.Equal(3, new DBSqlCeRead(project).GetAllReferenceUnits(Granliden).Count);
            ReferenceUnit moved = new DBSqlCeRead(project).GetAllReferenceUnits(part)[0];
            // The moved plot keeps number 1 and records its original number and original unit.
            Assert.Equal("1", moved.GetValueByName("PlotNr"));
            Assert.Equal(1, moved.PlotNrOriginal);
            Assert.Equal(Granliden.ToString(), moved.GetValueByName("TreatmentUnitoriginalGuid"));
            list.Dispose();

            list = ShowPlots(project, part);
            Assert.Equal("1", Dialogs.Row(list, "_arrayOfLabels", 3));
            // The part holds only the moved plot, so the second plot row is hidden.
            Assert.False(((ClickableLabel[])Dialogs.Field(list, "_arrayOfLabels"))[4].Visible);
            list.Dispose();
            project.Dispose();
        }

        [Fact]
        public void The_plot_map_shows_only_with_a_DME_port_and_names_the_tapped_tree()
        {
            Project project = TestEnvironment.OpenInventory();
            FormReferenceUnitList list = ShowPlots(project, Granliden);
            // With no DME port set, the plot map button stays hidden.
            Assert.False(((Control)Dialogs.Field(list, "brnPlotMap")).Visible);
            list.Dispose();
            project.Dispose();

            // Reopens the inventory with a DME port setting, under which the map button is shown.
            project = TestEnvironment.OpenInventory("ComPort_DME", "COM7");
            // Two positioned trees on plot 1, as the DME leaves them.
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + TestEnvironment.DatabasePath + "Sample/Inventory.sdf"))
            {
                conn.Open();
                // One caliper-plot header row for plot 1, with two trees that have angle, distance
                // and x/y coordinates; the map uses these.
                new SqliteCommand("INSERT INTO ReferenceUnitTree (ReferenceUnitTreeGUID, ReferenceUnitGUID) VALUES " +
                    "('c0000000-0000-4000-8000-000000000101', 'b0000000-0000-4000-8000-000000000101'); " +
                    "INSERT INTO Tree (TreeGUID, ReferenceUnitTreeGUID, TreeId, SpeciesCode, Diameter, IsSampleTree, Angle, Distance, XCoordinate, YCoordinate) VALUES " +
                    "('d0000000-0000-4000-8000-000000000001', 'c0000000-0000-4000-8000-000000000101', 1, 11, 250, 0, 45, 5.0, 3.5, 3.5), " +
                    "('d0000000-0000-4000-8000-000000000002', 'c0000000-0000-4000-8000-000000000101', 2, 21, 120, 1, 270, 4.0, -4, 0);", conn).ExecuteNonQuery();
            }
            list = ShowPlots(project, Granliden);
            Assert.True(((Control)Dialogs.Field(list, "brnPlotMap")).Visible);
            string[] labels = null;
            // 240 px for 20 m gives 12 px per metre, so -4 m lies 48 px left of the centre at 120.
            // The tap at (70, 118) falls 2 px from tree 2, far from tree 1 at (3.5, 3.5) m.
            List<Form> seen = Dialogs.Run(delegate { Dialogs.Call(list, "brnPlotMap_MouseUp", list, Dialogs.Click()); }, delegate(Form f)
            {
                // 240 px for 20 m: tree 2 at (-4, 0) m is drawn at (72, 120).
                Dialogs.Call(f, "picMap_MouseDown", f, new MouseEventArgs(MouseButtons.Left, 1, 70, 118, 0));
                labels = new string[] { Dialogs.Text(f, "labelInfo"), Dialogs.Text(f, "lblTreeId"), Dialogs.Text(f, "labelPosition") };
                return DialogResult.Cancel;
            });
            Assert.IsType<FormPlotMap>(seen[0]);
            // The labels carry tree 2's stored values: diameter 120, distance 4.0 and angle 270.
            // This shows the tap picked tree 2.
            Assert.Equal(new string[] { "Plot: 1", "Id: 2, Spruce/120 mm", "Pos: 4 m, 270 º" }, labels);
            list.Dispose();
            project.Dispose();
        }

        [Fact]
        public void Plot_data_is_saved_on_Right_and_Left_and_shown_again()
        {
            Project project = TestEnvironment.OpenInventory();
            FormReferenceUnit form = new FormReferenceUnit(project, Plot(project, 0), Unit(project, Granliden));
            form.Show();
            // Rows: Plot no, T north, T east, GPS N, GPS E, Climate.
            Dialogs.Key(form, "FormReferenceUnit_KeyDown", Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down);
            // Return opens the numeric pad on the Climate row and D3 types 3; btnOk accepts it.
            // After five Downs the Climate row is the one read at slot 3.
            Dialogs.Key(form, "FormReferenceUnit_KeyDown", Keys.Return, Keys.D3);
            Dialogs.Call(form, "btnOk_MouseUp", form, Dialogs.Click());
            Assert.Equal("3", Dialogs.Row(form, "_arrayValues", 3));

            string[] menu = null;
            // Right saves the plot and opens the plot menu; the database read after the menu
            // closes shows ClimateCode 3 stored.
            List<Form> seen = Dialogs.Run(delegate { Dialogs.Key(form, "FormReferenceUnit_KeyDown", Keys.Right); }, delegate(Form f)
            {
                menu = new string[] { Dialogs.Text(f, "labelInfo"), Dialogs.Row(f, "_arrayOfLabels", 3), Dialogs.Row(f, "_arrayOfLabels", 4), Dialogs.Row(f, "_arrayOfLabels", 5) };
                return DialogResult.Cancel;
            });
            Assert.IsType<FormPlantTreeDead>(seen[0]);
            Assert.Equal(new string[] { "Select: ", "Caliper Plot", "Regeneration Plot", "Site Data" }, menu);
            Assert.Equal("3", Plot(project, 0).GetValueByName("ClimateCode"));

            // Left is pressed while the form runs under ShowDialog, as the program shows it; Modal
            // re-shows the form for this. The empty result means no question or message opened on
            // the way out.
            Assert.Empty(Dialogs.Modal(form, delegate { Dialogs.Key(form, "FormReferenceUnit_KeyDown", Keys.Left); },
                delegate { return DialogResult.Cancel; }));
            form.Dispose();

            // A fresh form on a fresh read of plot 1 shows the saved value in the same slot.
            form = new FormReferenceUnit(project, Plot(project, 0), Unit(project, Granliden));
            form.Show();
            Dialogs.Key(form, "FormReferenceUnit_KeyDown", Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down);
            Assert.Equal("3", Dialogs.Row(form, "_arrayValues", 3));
            form.Dispose();
            project.Dispose();
        }

        [Fact]
        public void The_caliper_plot_header_opens_from_the_plot_menu_is_saved_and_shown_again()
        {
            Project project = TestEnvironment.OpenInventory();
            ReferenceUnit plot = Plot(project, 0);
            FormPlantTreeDead menu = new FormPlantTreeDead(project, plot);
            menu.Show();
            string title = null;
            // Return on the menu's first entry opens the caliper-plot header for plot 1.
            List<Form> seen = Dialogs.Run(delegate { Dialogs.Key(menu, "FormPlantTreeDead_KeyDown", Keys.Return); },
                delegate(Form f) { title = Dialogs.Text(f, "labelInfo"); return DialogResult.Cancel; });
            Assert.IsType<FormReferenceUnitTree>(seen[0]);
            Assert.Equal("Plotdata Caliper Plot: 1", title);
            Dialogs.Key(menu, "FormPlantTreeDead_KeyDown", Keys.Left);
            Assert.False(menu.Visible);

            FormReferenceUnitTree form = new FormReferenceUnitTree(project, plot);
            form.Show();
            // Rows: Even-aged (a choice), Thinned, Cleaned, Imped %; Return opens and closes a panel.
            Dialogs.Key(form, "FormReferenceUnitTree_KeyDown", Keys.Return, Keys.Right, Keys.Return,
                Keys.Down, Keys.Return, Keys.D1, Keys.D2, Keys.Return);
            // These slots differ from the ones read on the freshly opened form at the end of the
            // test.
            Assert.Equal(new string[] { "Uneven", "12" }, new string[] { Dialogs.Row(form, "_arrayValues", 2), Dialogs.Row(form, "_arrayValues", 3) });
            // Two more Downs reach the Imped % row, where 0 is entered on the pad.
            Dialogs.Key(form, "FormReferenceUnitTree_KeyDown", Keys.Down, Keys.Down, Keys.Return, Keys.D0, Keys.Return);

            // Right from the header opens FormTreeOrSampleTree.
            seen = Dialogs.Run(delegate { Dialogs.Key(form, "FormReferenceUnitTree_KeyDown", Keys.Right); },
                delegate(Form f) { title = Dialogs.Text(f, "labelInfo"); return DialogResult.Cancel; });
            Assert.IsType<FormTreeOrSampleTree>(seen[0]);
            Assert.Equal("Select: 1", title);

            List<string> questions = new List<string>();
            // With no caliper trees or dead wood on the plot, Left asks for confirmation.
            // Answering Yes lets the header be saved and the form close.
            Dialogs.Modal(form, delegate { Dialogs.Key(form, "FormReferenceUnitTree_KeyDown", Keys.Left); },
                delegate(Form f) { questions.Add((string)Dialogs.Field(f, "msgbox_text")); return DialogResult.Yes; });
            Assert.Equal(new string[] { "No caliper trees or dead wood registred, OK?" }, questions.ToArray());
            form.Dispose();

            bool exist = false;
            // exist comes back true only when a header row for the plot was found.
            ReferenceUnitTree header = new DBSqlCeRead(project).GetReferenceUnitTree(new Guid(plot.GetValueByName("ReferenceUnitGUID")), ref exist);
            Assert.True(exist);
            // The choice shown as "Uneven" is stored as code "2".
            Assert.Equal("2", header.GetValueByName("EvenAgedCode"));
            Assert.Equal("12", header.GetValueByName("LastThinning"));

            form = new FormReferenceUnitTree(project, plot);
            form.Show();
            Assert.Equal(new string[] { "Uneven", "12" }, new string[] { Dialogs.Row(form, "_arrayValues", 3), Dialogs.Row(form, "_arrayValues", 4) });
            form.Dispose();
            menu.Dispose();
            project.Dispose();
        }

        /// <summary>
        /// The site-position and treatment-history editors: a tapped row is the one edited, and the
        /// OK, up and close buttons answer as Enter, Up and Left do.
        /// </summary>
        [Fact]
        public void The_site_position_and_treatment_history_editors_edit_the_tapped_row_and_answer_their_buttons()
        {
            Project project = TestEnvironment.OpenInventory();
            Guid plot = new Guid(Plot(project, 0).GetValueByName("ReferenceUnitGUID"));
            SitePosition position = new SitePosition(project);
            position.CreateNewSitePosition(plot, new List<SitePosition>());
            TreatmentHistory history = new TreatmentHistory(project);
            history.CreateNewTreatmentHistory(plot, new List<TreatmentHistory>());
            // Both editors go through the same steps; rows holds each editor's first and second
            // row descriptions.
            Form[] forms = { new FormSitePosition(project, position), new FormTreatmentHistory(project, history) };
            string[][] rows = { new string[] { "Pos type", "Pos no" }, new string[] { "Treatmt", "No" } };
            for (int i = 0; i < forms.Length; i++)
            {
                Form form = forms[i];
                form.Show();
                // Tapping slot 4 through the label's protected OnClick selects that row for
                // editing. After that, slot 3 shows its description and the typed 4.
                Dialogs.Call(((ClickableLabel[])Dialogs.Field(form, "_arrayValues"))[4], "OnClick", EventArgs.Empty);
                Dialogs.Key(form, form.GetType().Name + "_KeyDown", Keys.D4);
                Assert.Equal(new string[] { rows[i][0], "4" }, new string[] { Dialogs.Row(form, "_arrayDesc", 3), Dialogs.Row(form, "_arrayValues", 3) });
                // btnOk's mouse-up closes the numeric pad, as Enter does.
                Dialogs.Call(Dialogs.Field(form, "btnOk"), "OnMouseUp", Dialogs.Click());
                Assert.False(((Control)Dialogs.Field(form, "_InputPanelNumeric")).Visible);
                // Up moves to the row above, so slot 3 then shows the other description.
                Dialogs.Call(Dialogs.Field(form, "btnUp"), "OnMouseUp", Dialogs.Click());
                Assert.Equal(rows[i][1], Dialogs.Row(form, "_arrayDesc", 3));
                // The close button disposes the form, as Left does.
                Dialogs.Call(Dialogs.Field(form, "btnClose"), "OnMouseUp", Dialogs.Click());
                Assert.True(form.IsDisposed);
            }
            // The typed 4 reaches the SitePosition and TreatmentHistory objects the forms were
            // given.
            Assert.Equal("4", position.GetValueByName("PositionTypeCode"));
            Assert.Equal("4", history.GetValueByName("TreatmentTypeCode"));
            project.Dispose();
        }
    }
}
