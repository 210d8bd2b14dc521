/*
 * Drives the main menu form and the backup form through their private handlers and fields, reached
 * by name through Dialogs, rather than through real input. ShowMain prepares the test settings and
 * shows a fresh FormMain, and each test disposes it at the end. Dialogs.Run records each form that
 * the handlers show and answers it with the given result. This lets menu entries, the exit
 * question and the help viewer be checked without a user.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Xunit;

namespace Teldevex.Heureka.Mobile.Tests
{
    public class FormMainTests
    {
        /// <summary>
        /// Every test but the backup one gets its form here, and TestEnvironment.Settings runs
        /// before the constructor, as it does before FormBackup further down.
        /// </summary>
        private static FormMain ShowMain()
        {
            TestEnvironment.Settings();
            FormMain form = new FormMain();
            form.Show();
            return form;
        }

        [Fact]
        public void Up_and_Down_move_the_selection_within_the_menu()
        {
            FormMain form = ShowMain();
            ClickableLabel[] labels = (ClickableLabel[])Dialogs.Field(form, "_arrayOfLabels");
            Assert.Equal("Open Inventory", labels[3].Text);
            // Up at the top keeps the position at 0 rather than going below it or wrapping round.
            Dialogs.Key(form, "FormMain_KeyDown", Keys.Up);
            Assert.Equal(0, Dialogs.Field(form, "_currentPos"));
            Dialogs.Key(form, "FormMain_KeyDown", Keys.Down);
            Dialogs.Key(form, "FormMain_KeyDown", Keys.Down);
            Dialogs.Key(form, "FormMain_KeyDown", Keys.Down);
            // Three Downs from 0 end at 2, not 3: the position stops there, the labels have
            // scrolled so that labels[3] now reads Backup, and btnDown is disabled.
            Assert.Equal(2, Dialogs.Field(form, "_currentPos"));
            Assert.Equal("Backup", labels[3].Text);
            Assert.False(((PictureButton)Dialogs.Field(form, "btnDown")).Enabled);
            form.Dispose();
        }

        [Fact]
        public void Right_Return_and_OK_open_the_selected_entry()
        {
            FormMain form = ShowMain();
            // Every dialog the keys open is recorded and closed with Cancel, so control returns
            // for the next key. Down selects entry 1, which Right opens as FormSettings. A second
            // Down moves to entry 2, which Return and then the OK button each open as FormBackup,
            // three forms in all.
            List<Form> seen = Dialogs.Run(delegate
            {
                Dialogs.Key(form, "FormMain_KeyDown", Keys.Down);
                Dialogs.Key(form, "FormMain_KeyDown", Keys.Right);
                Dialogs.Key(form, "FormMain_KeyDown", Keys.Down);
                Dialogs.Key(form, "FormMain_KeyDown", Keys.Return);
                Dialogs.Call(form, "btnOk_MouseUp", form, Dialogs.Click());
            }, delegate { return DialogResult.Cancel; });
            Assert.Equal(3, seen.Count);
            Assert.IsType<FormSettings>(seen[0]);
            Assert.IsType<FormBackup>(seen[1]);
            Assert.IsType<FormBackup>(seen[2]);
            form.Dispose();
        }

        [Fact]
        public void Backup_lists_no_storage_card_here_and_disables_the_backup()
        {
            TestEnvironment.Settings();
            Project project = new Project();
            // FormBackup is built on a bare Project with a display width set, without going
            // through FormMain.
            project.DisplayWidth = 240;
            FormBackup backup = new FormBackup(project);
            backup.Show();
            // No backup folder is found on this machine, so the list stays empty and the backup
            // button is off.
            Assert.Empty((List<string>)Dialogs.Field(backup, "_listOfBackupFolders"));
            Assert.False(((PictureButton)Dialogs.Field(backup, "btnBackup")).Enabled);
            backup.Dispose();
            project.Dispose();
        }

        [Fact]
        public void Left_asks_before_closing_and_Yes_closes_the_program()
        {
            FormMain form = ShowMain();
            List<string> questions = new List<string>();
            // Answering No to the question leaves the form open; the exit button asks the same
            // question, and Yes closes it.
            Dialogs.Run(delegate { Dialogs.Key(form, "FormMain_KeyDown", Keys.Left); },
                delegate(Form f) { questions.Add(MessageText(f)); return DialogResult.No; });
            Assert.True(form.Visible);
            Dialogs.Run(delegate { Dialogs.Call(form, "btnExit_MouseUp", form, Dialogs.Click()); },
                delegate(Form f) { questions.Add(MessageText(f)); return DialogResult.Yes; });
            // DoEvents runs the pending messages so the close has taken effect before Visible is
            // checked.
            Application.DoEvents();
            Assert.Equal(new string[] { "Do you want close the application?", "Do you want close the application?" }, questions.ToArray());
            Assert.False(form.Visible);
            form.Dispose();
        }

        [Fact]
        public void Sound_buttons_swap_and_switch_the_GPS_sound()
        {
            FormMain form = ShowMain();
            Project project = (Project)Dialogs.Field(form, "_project");
            // The off button switches the sound on and hides itself in favour of the on button;
            // the on button reverses both.
            Dialogs.Call(form, "btnSoundOff_MouseUp", form, Dialogs.Click());
            Assert.True(project.PlaySoundMainForm);
            Assert.True(((PictureButton)Dialogs.Field(form, "btnSoundOn")).Visible);
            Assert.False(((PictureButton)Dialogs.Field(form, "btnSoundOff")).Visible);
            Dialogs.Call(form, "btnSoundOn_MouseUp", form, Dialogs.Click());
            Assert.False(project.PlaySoundMainForm);
            Assert.True(((PictureButton)Dialogs.Field(form, "btnSoundOff")).Visible);
            form.Dispose();
        }

        [Fact]
        public void COM_port_button_shows_a_button_per_configured_instrument()
        {
            FormMain form = ShowMain();
            Dialogs.Call(form, "btnComMenue_MouseUp", form, Dialogs.Click());
            CommunicationPanel panel = (CommunicationPanel)Dialogs.Field(form, "_comMenue");
            Assert.True(panel.Visible);
            Assert.Same(form, panel.Parent);
            // app.ini configures the caliper and the GPS by default.
            Assert.True(((PictureButton)Dialogs.Field(panel, "btnOpenComPortCaliper")).Visible);
            Assert.True(((PictureButton)Dialogs.Field(panel, "btnOpenComPortGps")).Visible);
            Assert.False(((PictureButton)Dialogs.Field(panel, "btnOpenComPortDME")).Visible);
            Assert.False(((PictureButton)Dialogs.Field(panel, "btnOpenComPortHME")).Visible);
            form.Dispose();
        }

        [Fact]
        public void Help_hands_help_htm_beside_the_program_to_the_help_viewer()
        {
            // Mono's help starts the program that MONO_HELP_VIEWER names with the file; this one
            // writes down what it is given.
            string help = Path.Combine(TestEnvironment.ProgramDir, "help.htm");
            // The viewer is a shell script that writes its arguments into the file named viewed,
            // so the test can read what help handed it.
            string viewer = Path.Combine(TestEnvironment.ProgramDir, "viewer.sh");
            string viewed = Path.Combine(TestEnvironment.ProgramDir, "viewed");
            File.WriteAllText(help, "");
            File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + viewed + "\n");
            // chmod makes the script runnable, and the old viewed file is removed so that a
            // leftover from an earlier run cannot pass the check.
            Process.Start("chmod", "+x " + viewer).WaitForExit();
            File.Delete(viewed);
            System.Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            FormMain form = ShowMain();
            Dialogs.Call(form, "btnHelp_MouseUp", form, Dialogs.Click());
            // The viewer runs in a process of its own, so the file is polled every 100 ms, up to
            // 50 tries or about 5 s, before its trimmed content is compared with the path of
            // help.htm.
            for (int i = 0; i < 50 && !File.Exists(viewed); i++) Thread.Sleep(100);
            Assert.Equal(help, File.ReadAllText(viewed).Trim());
            form.Dispose();
            File.Delete(help);
        }

        /// <summary>
        /// The question of a message box; Mono draws it from the box's own field.
        /// </summary>
        private static string MessageText(Form box)
        {
            return (string)Dialogs.Field(box, "msgbox_text");
        }
    }
}
