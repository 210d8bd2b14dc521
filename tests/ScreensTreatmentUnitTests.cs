/*
 * Opens FormTreatmentUnitList and FormTreatmentUnit on the sample inventory and drives them
 * through the private FormTreatmentUnit_KeyDown handler and button handlers found by name.
 * Dialogs.Run answers the forms and message boxes that each step opens. Results are checked in
 * three places: the labels the screens show, the Project's sampling parameters and plot radii, and
 * the rows DBSqlCeRead reads back.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;
using Xunit;

namespace Teldevex.Heureka.Mobile.Tests
{
    /// <summary>
    /// The treatment-unit list and the treatment-unit data, on the sample inventory.
    /// </summary>
    public class ScreensTreatmentUnitTests
    {
        /// <summary>
        /// The unit is read fresh from the database, so a form opened after a save shows the stored
        /// values.
        /// </summary>
        private static FormTreatmentUnit ShowUnit(Project project, int index)
        {
            FormTreatmentUnit form = new FormTreatmentUnit(project, new DBSqlCeRead(project).GetAllTreatmentUnits()[index]);
            form.Show();
            return form;
        }

        /// <summary>
        /// Keys to the list or the unit form: both name their handler FormTreatmentUnit_KeyDown.
        /// </summary>
        private static void Press(Form form, params Keys[] keys)
        {
            Dialogs.Key(form, "FormTreatmentUnit_KeyDown", keys);
        }


        [Fact]
        public void The_list_shows_the_units_and_Return_opens_the_selected_one()
        {
            Project project = TestEnvironment.OpenInventory();
            FormTreatmentUnitList list = new FormTreatmentUnitList(project);
            list.Show();
            // The unit labels start at row 3: 1201 Granliden is there, 1305 Björkbacken is at row
            // 5, and row 6 is hidden, so three units are shown.
            Assert.Equal("1201 Granliden", Dialogs.Row(list, "_arrayOfTreatmentUnitIds", 3));
            Assert.Equal("1305 Björkbacken", Dialogs.Row(list, "_arrayOfTreatmentUnitIds", 5));
            Assert.False(((ClickableLabel[])Dialogs.Field(list, "_arrayOfTreatmentUnitIds"))[6].Visible);

            // Down selects the second unit. Return opens it as a dialog, which is cancelled after
            // its info label is read.
            Press(list, Keys.Down);
            string title = null;
            List<Form> seen = Dialogs.Run(delegate { Press(list, Keys.Return); },
                delegate(Form f) { title = Dialogs.Text(f, "labelInfo"); return DialogResult.Cancel; });
            Assert.IsType<FormTreatmentUnit>(seen[0]);
            Assert.Equal("TU: 1202 Tallmon", title);
            // Opening a unit also records it in the project as the selected unit.
            Assert.Equal("1202 Tallmon", project.SelectedTreatmentUnit);

            // Left closes the list without asking anything.
            Press(list, Keys.Left);
            Assert.False(list.Visible);
            list.Dispose();
            project.Dispose();
        }

        [Fact]
        public void The_add_button_splits_the_selected_unit_once_after_a_Yes()
        {
            Project project = TestEnvironment.OpenInventory();
            FormTreatmentUnitList list = new FormTreatmentUnitList(project);
            list.Show();
            List<string> messages = new List<string>();
            // The handler reads answer at each question, so changing it inside the first delegate
            // affects only the later clicks.
            DialogResult answer = DialogResult.Yes;
            Dialogs.Run(delegate
            {
                // The first click asks whether to split and gets Yes; the confirmation box that
                // follows does not end in "?" and gets OK.
                Dialogs.Call(list, "btnAdd_Click", list, System.EventArgs.Empty);
                // The new part is selected: splitting it again is refused.
                Dialogs.Call(list, "btnAdd_Click", list, System.EventArgs.Empty);
                // Back on the original, No leaves the inventory as it is.
                answer = DialogResult.No;
                Press(list, Keys.Up);
                Dialogs.Call(list, "btnAdd_Click", list, System.EventArgs.Empty);
            }, delegate(Form f)
            {
                messages.Add((string)Dialogs.Field(f, "msgbox_text"));
                // A box whose text ends in "?" is a question and gets the current answer; any
                // other box is a notice and gets OK.
                return messages[messages.Count - 1].EndsWith("?") ? answer : DialogResult.OK;
            });
            Assert.Equal(new string[] { "Do you want to split selected treatmentunit?", "TreatmentUnit: 1201 Granliden 1 created!",
                "Treatmentunit is already split", "Do you want to split selected treatmentunit?" }, messages.ToArray());

            List<TreatmentUnit> units = new DBSqlCeRead(project).GetAllTreatmentUnits();
            // There are the three units plus the one part made by the Yes; the No adds nothing.
            Assert.Equal(4, units.Count);
            // The part keeps its parent's description, points to the parent's GUID and has SplitId
            // 1.
            TreatmentUnit part = units.Find(delegate(TreatmentUnit tu) { return tu.SplitId == 1; });
            Assert.Equal("1201 Granliden", part.Description);
            Assert.Equal("a0000000-0000-4000-8000-000000000001", part.GetValueByName("TreatmentUnitParentGUID"));
            Assert.Equal("12.5", part.GetValueByName("Area"));
            // The part is listed right after its parent, on row 4, with split number 1 in the
            // sub-id column.
            Assert.Equal("1201 Granliden", Dialogs.Row(list, "_arrayOfTreatmentUnitIds", 4));
            Assert.Equal("1", Dialogs.Row(list, "_arrayOfTreatmentUnitSubIds", 4));
            list.Dispose();
            project.Dispose();
        }

        [Fact]
        public void Edited_values_are_saved_pushed_into_the_project_and_shown_again()
        {
            Project project = TestEnvironment.OpenInventory();
            FormTreatmentUnit form = ShowUnit(project, 0);
            // In the sample inventory this unit starts with P1 0.05.
            Assert.Equal(0.05, project.RndParams.P1);
            // Rows: Stand, Area, Rad tree, Rad pl, P1, P2, P3, Mat cl.
            Press(form, Keys.Down, Keys.Down, Keys.Down, Keys.Down);
            // Return opens the number pad on P1, and four Backs remove the four characters of 0.05
            // before 0.2 is typed.
            Press(form, Keys.Return);
            Press(form, Keys.Back, Keys.Back, Keys.Back, Keys.Back, Keys.D0, Keys.OemPeriod, Keys.D2);
            // The selected row is drawn at row 3 of the value labels, so this reads the value
            // being edited.
            Assert.Equal("0.2", Dialogs.Row(form, "_arrayValues", 3));
            Dialogs.Call(form, "btnOk_MouseUp", form, Dialogs.Click());
            Assert.False(((Control)Dialogs.Field(form, "_InputPanelNumeric")).Visible);

            // Three Downs from P1 reach Mat cl.
            Press(form, Keys.Down, Keys.Down, Keys.Down);
            Press(form, Keys.Return);
            // On the picker, Right gives S1, and two Lefts go back past the starting value to G1,
            // so each key moves one choice.
            Press(form, Keys.Right);
            Assert.Equal("S1", Dialogs.Row(form, "_arrayValues", 3));
            Press(form, Keys.Left, Keys.Left);
            Assert.Equal("G1", Dialogs.Row(form, "_arrayValues", 3));
            Dialogs.Call(form, "btnOk_MouseUp", form, Dialogs.Click());

            // Right saves, sets the sampling parameters and the plot radii, then opens the plots.
            List<Form> seen = Dialogs.Run(delegate { Press(form, Keys.Right); },
                delegate { return DialogResult.Cancel; });
            Assert.IsType<FormReferenceUnitList>(seen[0]);
            // P2 and P3 keep the unit's stored values, since only P1 was edited.
            Assert.Equal(0.2, project.RndParams.P1);
            Assert.Equal(1, project.RndParams.P2);
            Assert.Equal(0.0002, project.RndParams.P3);
            Assert.Equal(10, project.PlotRadiusTree);
            Assert.Equal(3, project.PlotRadiusPlant);
            Assert.Equal("0.2", new DBSqlCeRead(project).GetAllTreatmentUnits()[0].GetValueByName("P1"));

            // Left closes after the check, which finds nothing.
            Assert.Empty(Dialogs.Modal(form, delegate { Press(form, Keys.Left); }, delegate { return DialogResult.Cancel; }));
            form.Dispose();
            // The Mat cl choice G1 is stored as MaturityClassCode 5.
            Assert.Equal("5", new DBSqlCeRead(project).GetAllTreatmentUnits()[0].GetValueByName("MaturityClassCode"));

            // Read back from the database, the same four Downs put P1 on row 3, and Mat cl, three
            // rows lower, appears on row 6.
            form = ShowUnit(project, 0);
            Press(form, Keys.Down, Keys.Down, Keys.Down, Keys.Down);
            Assert.Equal("0.2", Dialogs.Row(form, "_arrayValues", 3));
            Assert.Equal("G1", Dialogs.Row(form, "_arrayValues", 6));
            form.Dispose();
            project.Dispose();
        }

        [Fact]
        public void The_control_lists_name_what_is_wrong_and_errors_keep_the_unit_open()
        {
            Project project = TestEnvironment.OpenInventory();
            FormTreatmentUnit form = ShowUnit(project, 0);
            // Two Downs reach Rad tree, whose valid range is 1 to 30; the old value is cleared and
            // 40 is typed.
            Press(form, Keys.Down, Keys.Down);
            Press(form, Keys.Return);
            Press(form, Keys.Back, Keys.Back, Keys.D4, Keys.D0);
            // 40 lies outside 1-30: the row cannot be left by the keys.
            Press(form, Keys.Down);
            Assert.Equal("Rad tree", Dialogs.Row(form, "_arrayDesc", 3));
            Dialogs.Call(form, "btnOk_MouseUp", form, Dialogs.Click());

            List<string> rows = new List<string>();
            // The Control button, Right and Left each open a FormControl with the same range
            // error; because Right and Left are stopped by it, the unit stays open.
            List<Form> seen = Dialogs.Run(delegate
            {
                Dialogs.Call(form, "btnControl_MouseUp", form, Dialogs.Click());
                Press(form, Keys.Right);
                Press(form, Keys.Left);
            }, delegate(Form f) { rows.Add(Dialogs.Row(f, "_arrayValues", 3)); return DialogResult.Cancel; });
            Assert.Equal(3, seen.Count);
            Assert.All(seen, delegate(Form f) { Assert.IsType<FormControl>(f); });
            Assert.Equal(new string[] { "Rad tree: Value out of range", "Rad tree: Value out of range", "Rad tree: Value out of range" }, rows.ToArray());
            Assert.True(form.Visible);
            form.Dispose();

            // The plot's Control button: no caliper trees or dead wood yet.
            TreatmentUnit tu = new DBSqlCeRead(project).GetAllTreatmentUnits()[1];
            ReferenceUnit ru = new DBSqlCeRead(project).GetAllReferenceUnits(new System.Guid(tu.GetValueByName("TreatmentUnitGUID")))[0];
            FormReferenceUnit plot = new FormReferenceUnit(project, ru, tu);
            plot.Show();
            rows.Clear();
            Dialogs.Run(delegate { Dialogs.Call(plot, "btnControl_MouseUp", plot, Dialogs.Click()); },
                delegate(Form f) { rows.Add(Dialogs.Row(f, "_arrayValues", 3)); return DialogResult.Cancel; });
            Assert.Equal(new string[] { "No caliper trees or dead wood registred, OK?" }, rows.ToArray());
            plot.Dispose();
            project.Dispose();
        }

        [Fact]
        public void An_emptied_mandatory_value_is_missing_on_Left_and_Right_until_it_is_entered()
        {
            Project project = TestEnvironment.OpenInventory();
            // Unit 1 has area 8.2, three characters, which the three Backs remove.
            FormTreatmentUnit form = ShowUnit(project, 1);
            // Area 8.2 is cleared on the number pad, which its OK button closes.
            Press(form, Keys.Down, Keys.Return, Keys.Back, Keys.Back, Keys.Back);
            Dialogs.Call(form, "btnOk_MouseUp", form, Dialogs.Click());
            List<string> rows = new List<string>();
            // With Area empty, Left and Right each show the missing value, and neither closes the
            // form.
            List<Form> seen = Dialogs.Run(delegate { Press(form, Keys.Left); Press(form, Keys.Right); },
                delegate(Form f) { rows.Add(Dialogs.Row(f, "_arrayValues", 3)); return DialogResult.Cancel; });
            Assert.All(seen, delegate(Form f) { Assert.IsType<FormControl>(f); });
            Assert.Equal(new string[] { "Area ha: Value missing", "Area ha: Value missing" }, rows.ToArray());
            Assert.True(form.Visible);

            // Return reopens the pad on Area, which is still the selected row, and 9 is typed.
            // After OK, Left opens nothing and the unit is saved with Area 9.
            Press(form, Keys.Return, Keys.D9);
            Dialogs.Call(form, "btnOk_MouseUp", form, Dialogs.Click());
            Assert.Empty(Dialogs.Modal(form, delegate { Press(form, Keys.Left); }, delegate { return DialogResult.Cancel; }));
            form.Dispose();
            Assert.Equal("9", new DBSqlCeRead(project).GetAllTreatmentUnits()[1].GetValueByName("Area"));
            project.Dispose();
        }
    }
}
