using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Files;
using Xunit;

namespace Teldevex.Heureka.Mobile.Tests
{
    public class ScreensSettingsTests
    {
        /// <summary>
        /// FormSettings and the species order dialog take their keys in FormBase's handler.
        /// </summary>
        private static void Press(Form form, params Keys[] keys)
        {
            MethodInfo handler = typeof(FormBase).GetMethod("FormBase_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (Keys key in keys) handler.Invoke(form, new object[] { form, new KeyEventArgs(key) });
        }

        /// <summary>
        /// Opens Settings from the main menu, as a dialog, and runs the steps on it once.
        /// </summary>
        private static void Edit(FormMain main, Action<Form> steps)
        {
            bool done = false;
            List<Form> seen = Dialogs.Run(delegate { Dialogs.Key(main, "FormMain_KeyDown", Keys.Right); }, delegate(Form settings)
            {
                if (!done) steps(settings);
                done = true;
                return DialogResult.None;
            });
            Assert.IsType<FormSettings>(seen[0]);
            Assert.False(seen[0].Visible);
        }

        [Fact]
        public void Settings_are_written_to_app_ini_on_Left_and_read_by_the_project()
        {
            TestEnvironment.Settings();
            FormMain main = new FormMain();
            main.Show();
            Dialogs.Key(main, "FormMain_KeyDown", Keys.Down);
            Edit(main, delegate(Form settings)
            {
                // Row 4, SpeciesOrder: Return opens the ordered list, where Dwarf Mountain Pine moves up.
                Press(settings, Keys.Down, Keys.Down, Keys.Down);
                List<Form> seen = Dialogs.Run(delegate { Press(settings, Keys.Return); }, delegate(Form f)
                {
                    Press(f, Keys.Down);
                    Dialogs.Call(f, "btnMoveUp_MouseUp", f, Dialogs.Click());
                    Press(f, Keys.Left);
                    return DialogResult.None;
                });
                Assert.IsType<InputPanelOrderedList>(seen[0]);
                // Row 5, PosTexNumberOfValues: 3 becomes 5 on the pad.
                Press(settings, Keys.Down, Keys.Return, Keys.Back, Keys.D5, Keys.Left);
            });
            Assert.StartsWith("{12,11,13,", new IniFile().GetValue("SpeciesOrder"));
            Project project = new Project();
            Assert.Equal(5, project.PosTexNumberOfValues);

            // Row 10, CaliperCode1: the picker steps from Pine to the next species in that order.
            Edit(main, delegate(Form settings)
            {
                Press(settings, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down);
                Press(settings, Keys.Return, Keys.Right, Keys.Left);
            });
            Assert.Equal(13, project.GetTreeCodeFromCaliperCode(1));
            main.Dispose();
            project.Dispose();
        }
    }
}
