/*
 * Drives the regeneration and site-data screens of one plot through their private key handlers and
 * answers the dialogs they open through Dialogs.Run. The results are then read back with
 * DBSqlCeRead. Each case opens the sample inventory, takes plot 1 from ScreensTreeTests.Plot,
 * enters values by key and leaves with Left. It then compares what the database holds and what a
 * newly opened screen shows. PlantHeader is shared by the stem cases, which need a stored
 * regeneration header whose GUID keys the stem lists.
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
    /// The regeneration plot and the site data of plot 1 in 1201 Granliden (plant radius 3 m),
    /// entered by hand in the screens the plot menu opens.
    /// </summary>
    public class ScreensPlantTests
    {
        /// <summary>
        /// Goes through ScreensTreeTests.Header, which presses Right and expects FormMainOrBiPlant,
        /// so the returned row is the one the header screen holds once its menu opens.
        /// </summary>
        private static ReferenceUnitPlant PlantHeader(Project project, ReferenceUnit ru)
        {
            // Impediment 0 %, the fifth row.
            return (ReferenceUnitPlant)ScreensTreeTests.Header(new FormReferenceUnitPlant(project, ru), "_referenceUnitPlant", typeof(FormMainOrBiPlant),
                Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Return, Keys.D0, Keys.Return);
        }

        /// <summary>
        /// The GUID is held as text in the row and parsed here, because both stem lists take it as
        /// their key.
        /// </summary>
        private static Guid Key(ReferenceUnitPlant rup)
        {
            return new Guid(rup.GetValueByName("ReferenceUnitPlantGUID"));
        }

        [Fact]
        public void Regeneration_header_from_the_plot_menu_is_saved_on_Left_unless_no_stems_is_not_OK()
        {
            Project project = TestEnvironment.OpenInventory();
            ReferenceUnit ru = ScreensTreeTests.Plot(project, 0);
            FormPlantTreeDead menu = new FormPlantTreeDead(project, ru);
            menu.Show();
            // questions collects the text of every message box; stayed records whether the header
            // was still shown just before the last Left.
            List<string> questions = new List<string>();
            bool stayed = false;
            // In the plot menu, Down then Right opens the regeneration header as a dialog, which
            // the second delegate then drives.
            List<Form> seen = Dialogs.Run(delegate
            {
                Dialogs.Key(menu, "FormPlantTreeDead_KeyDown", Keys.Down, Keys.Right);
            }, delegate(Form header)
            {
                // Only the first call enters the keys; any later call, made once a question has
                // been recorded, returns None without touching the form.
                if (questions.Count > 0) return DialogResult.None;
                // Regeneration type: the picker starts at Planted and steps on to Sown; impediment 0 %.
                Dialogs.Key(header, "FormReferenceUnitPlant_KeyDown", Keys.Return, Keys.Right, Keys.Return,
                    Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Return, Keys.D0, Keys.Return);
                // The first Left is answered No to the no-stems question and must keep the header
                // open; the second is answered Yes and must close and save it. stayed is read
                // before each Left, so its last value shows the header was still open after the
                // No.
                foreach (DialogResult answer in new DialogResult[] { DialogResult.No, DialogResult.Yes })
                {
                    stayed = header.Visible;
                    Dialogs.Run(delegate { Dialogs.Key(header, "FormReferenceUnitPlant_KeyDown", Keys.Left); },
                        delegate(Form box) { questions.Add((string)Dialogs.Field(box, "msgbox_text")); return answer; });
                }
                return DialogResult.None;
            });
            Assert.IsType<FormReferenceUnitPlant>(seen[0]);
            Assert.True(stayed);
            Assert.False(seen[0].Visible);
            // Both Lefts ask the same question, because no stems are entered between them.
            Assert.Equal(new string[] { "No stems registred, OK?", "No stems registred, OK?" }, questions.ToArray());

            bool exist = false;
            // exist is set by the read. The stored RegenerationType is the value the picker
            // reached.
            ReferenceUnitPlant saved = new DBSqlCeRead(project).GetReferenceUnitPlant(new Guid(ru.GetValueByName("ReferenceUnitGUID")), ref exist);
            Assert.True(exist);
            Assert.Equal("2", saved.GetValueByName("RegenerationType"));
            menu.Dispose();
            project.Dispose();
        }

        [Fact]
        public void Main_stems_entered_with_F1_and_Right_are_saved_on_Left_with_their_number_per_hectare()
        {
            Project project = TestEnvironment.OpenInventory();
            ReferenceUnitPlant rup = PlantHeader(project, ScreensTreeTests.Plot(project, 0));
            FormPlantMainList list = new FormPlantMainList(project, Key(rup), "1", rup);
            list.Show();
            List<string> info = new List<string>();
            Dialogs.Run(delegate { Dialogs.Key(list, "FormPlantMainList_KeyDown", Keys.F1); }, delegate(Form f)
            {
                // Larch of 15 dm; Right stores it and starts the next stem on its open species
                // picker, which steps on to Dwarf Mountain Pine before its height of 8 dm is typed.
                Dialogs.Key(f, "FormPlantMain_KeyDown", Keys.Down, Keys.Return, Keys.Right, Keys.Right, Keys.Return,
                    Keys.Down, Keys.Return, Keys.D1, Keys.D5, Keys.Return, Keys.Right,
                    Keys.Right, Keys.Return, Keys.Down, Keys.Return, Keys.D8, Keys.Return, Keys.Left);
                return DialogResult.None;
            });
            // Here the list labels start at row 2, with each stem's number, species name and
            // height in dm in entry order.
            Assert.Equal("1 Larch 15 dm", Dialogs.Row(list, "_arrayOfLabels", 2));
            Assert.Equal("2 Dwarf Mountain Pine 8 dm", Dialogs.Row(list, "_arrayOfLabels", 3));
            // Left opens an info screen, which is answered OK. Worked number: 2 * 10000 / (pi * 3
            // * 3 = 28.27 m2) is 707.4, shown as 707.
            Dialogs.Run(delegate { Dialogs.Key(list, "FormPlantMainList_KeyDown", Keys.Left); }, delegate(Form f)
            {
                info.Add(((Label)Dialogs.Field(f, "labelInfo")).Text + " " + Dialogs.Row(f, "_arrayValues", 3));
                return DialogResult.OK;
            });
            // Two stems on a plot of radius 3 m.
            Assert.Equal(new string[] { "Main Stems/ha 707" }, info.ToArray());
            Assert.False(list.Visible);

            // The stems come back in entry order: the first keeps code 13 for the Larch entered
            // first, and both keep the typed heights in dm.
            List<PlantMain> stems = new DBSqlCeRead(project).GetAllMainPlants(Key(rup));
            Assert.Equal(2, stems.Count);
            Assert.Equal("13", stems[0].GetValueByName("SpeciesCode"));
            Assert.Equal("15", stems[0].GetValueByName("Height"));
            Assert.Equal("8", stems[1].GetValueByName("Height"));
            project.Dispose();
        }

        [Fact]
        public void Groups_of_other_stems_entered_with_F1_are_saved_on_Left_and_shown_again()
        {
            Project project = TestEnvironment.OpenInventory();
            ReferenceUnitPlant rup = PlantHeader(project, ScreensTreeTests.Plot(project, 0));
            FormPlantBiList list = new FormPlantBiList(project, Key(rup), "1");
            list.Show();
            Dialogs.Run(delegate { Dialogs.Key(list, "FormPlantBiList_KeyDown", Keys.F1); }, delegate(Form f)
            {
                // Dwarf Mountain Pine, 4 dm, 3 stems.
                Dialogs.Key(f, "FormPlantBi_KeyDown", Keys.Down, Keys.Return, Keys.Right, Keys.Return,
                    Keys.Down, Keys.Return, Keys.D4, Keys.Return, Keys.Down, Keys.Return, Keys.D3, Keys.Return, Keys.Left);
                return DialogResult.None;
            });
            // Left is sent without Dialogs.Run, because leaving this list opens no dialog; the
            // list must still close and save.
            Dialogs.Key(list, "FormPlantBiList_KeyDown", Keys.Left);
            Assert.False(list.Visible);

            // The group is stored as one row that carries a stem count of 3, not as three rows.
            PlantBi group = Assert.Single(new DBSqlCeRead(project).GetAllBiPlants(Key(rup)));
            Assert.Equal("12", group.GetValueByName("SpeciesCode"));
            Assert.Equal("3", group.GetValueByName("Stems"));
            // A new list reads the group back from the database, and its label adds the stem count
            // in brackets.
            FormPlantBiList again = new FormPlantBiList(project, Key(rup), "1");
            again.Show();
            Assert.Equal("1 Dwarf Mountain Pine 4 dm (3)", Dialogs.Row(again, "_arrayOfLabels", 3));
            again.Dispose();
            project.Dispose();
        }

        [Fact]
        public void Site_data_from_the_plot_menu_is_saved_on_Left_and_shown_again()
        {
            Project project = TestEnvironment.OpenInventory();
            ReferenceUnit ru = ScreensTreeTests.Plot(project, 0);
            FormPlantTreeDead menu = new FormPlantTreeDead(project, ru);
            menu.Show();
            List<Form> seen = Dialogs.Run(delegate
            {
                // Two Downs from the top select the site-data line of the plot menu, and Right
                // opens it.
                Dialogs.Key(menu, "FormPlantTreeDead_KeyDown", Keys.Down, Keys.Down, Keys.Right);
            }, delegate(Form f)
            {
                // Peat: No steps on to Yes; lateral water 2 is typed.
                Dialogs.Key(f, "FormReferenceUnitSiteData_KeyDown", Keys.Return, Keys.Right, Keys.Return,
                    Keys.Down, Keys.Down, Keys.Return, Keys.D2, Keys.Return, Keys.Left);
                return DialogResult.None;
            });
            Assert.IsType<FormReferenceUnitSiteData>(seen[0]);

            // Peat is stored as "1" after its picker moved from No to Yes, and LaterW keeps the
            // typed 2.
            ReferenceUnitSiteData site = new DBSqlCeRead(project).GetReferenceUnitSiteData(new Guid(ru.GetValueByName("ReferenceUnitGUID")));
            Assert.Equal("1", site.GetValueByName("Peat"));
            Assert.Equal("2", site.GetValueByName("LaterW"));
            FormReferenceUnitSiteData again = new FormReferenceUnitSiteData(project, ru);
            again.Show();
            // The reopened screen reads the stored row and shows Peat as Yes on row 3.
            Assert.Equal("Yes", Dialogs.Row(again, "_arrayValues", 3));
            again.Dispose();
            menu.Dispose();
            project.Dispose();
        }
    }
}
