/*
 * Runs the inventory screens against simulated instruments. The constructor opens the sample
 * inventory with the caliper, DME, GPS and HME ports set to one end of four Pty pairs and picks
 * plot 1 of Granliden; Dispose releases the project and the pairs. Each test opens the ports it
 * needs through the COM-port panel, shows a screen, and plays instrument records into the peer
 * ends. WaitFor then pumps the message loop until the screen's private list or label changes.
 * Leaving a screen saves its data, which is read back through DBSqlCeRead and compared column by
 * column.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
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
    /// The screens' jobs through the instruments: the sample inventory with the four ports on
    /// socat pairs, a port opened with its button in the COM-port panel, records played to the
    /// peer, and what the screen shows and saves.
    /// </summary>
    public class InstrumentScreenTests : IDisposable
    {
        /// <summary>
        /// Treatment unit of the sample inventory whose plots are read; the GPS test also opens its
        /// plot list by this GUID.
        /// </summary>
        private static readonly Guid Granliden = new Guid("a0000000-0000-4000-8000-000000000001");
        // SWEREF 99 N 7088626.25 E 758379.53; the second fix lies a little north-east of it.
        private const string Fix = "$GPGGA,120001.00,6349.7520,N,02015.3000,E,1,07,1.1,45.0,M,24.0,M,,*53\r\n";
        private const string Fix2 = "$GPGGA,120002.00,6349.7524,N,02015.3004,E,1,07,1.1,45.0,M,24.0,M,,*53\r\n";
        /// <summary>
        /// One DME block has three lines, whose readings become DistA, DistB and DistC in that
        /// order.
        /// </summary>
        private const string DmeBlock = "1 0608        \r\n2 0500        \r\n3 0413        \r\n";

        private Pty _caliper = new Pty();
        private Pty _dme = new Pty();
        private Pty _gps = new Pty();
        private Pty _hme = new Pty();
        private Project _project;
        // Plot 1 of 1201 Granliden, target N 7087100 E 757200 (SWEREF 99).
        private ReferenceUnit _plot;

        public InstrumentScreenTests()
        {
            // Settings are handed as name and value pairs: each instrument port names one pty end,
            // followed by the laser timer interval.
            _project = TestEnvironment.OpenInventory("ComPort_Caliper", _caliper.Port, "ComPort_DME", _dme.Port,
                "ComPort_GPS", _gps.Port, "ComPort_HME", _hme.Port, "LaserTimerInterval", "10000");
            // Takes the first reference unit of the treatment unit, which serves as the plot for
            // the tree list, dead wood and site data screens.
            _plot = new DBSqlCeRead(_project).GetAllReferenceUnits(Granliden)[0];
        }

        public void Dispose()
        {
            _project.Dispose();
            _caliper.Dispose();
            _dme.Dispose();
            _gps.Dispose();
            _hme.Dispose();
        }

        /// <summary>
        /// Opens a port with its button in the COM-port panel; a failure would show a message box.
        /// </summary>
        private void Connect(string button)
        {
            // Each call builds a new panel. Run must record no form, since a message box here
            // would mean the port did not open, and OK would close it.
            CommunicationPanel panel = new CommunicationPanel(_project);
            Assert.Empty(Dialogs.Run(delegate { Dialogs.Call(panel, button, panel, Dialogs.Click()); },
                delegate { return DialogResult.OK; }));
            panel.Dispose();
        }

        /// <summary>
        /// The device callbacks Invoke onto this thread: runs its messages until done, at most 5 s.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            // Polls up to 250 times with a 20 ms sleep, about 5 s in all. It runs the message loop
            // on each pass so the Invoked callbacks can update the form, and the final assert
            // reports a timeout.
            for (int i = 0; i < 250 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        private static string Values(TableBase row, params string[] columns)
        {
            List<string> values = new List<string>();
            // Reads each named column through GetValueByName and joins the values with single
            // spaces, so that a row compares as one string.
            foreach (string c in columns) values.Add(row.GetValueByName(c));
            return string.Join(" ", values.ToArray());
        }

        /// <summary>
        /// The tree list of a new caliper plot, with the caliper connected and a first record in.
        /// </summary>
        private FormTreeList TreeListWith(string record, Guid ruTree, out List<Tree> trees)
        {
            // The caliper is connected before the form is shown, and the first record must produce
            // exactly one tree before the list is handed back through trees.
            Connect("btnOpenComPortCaliper_MouseUp");
            FormTreeList form = new FormTreeList(_project, _plot, ruTree, "1");
            form.Show();
            List<Tree> list = (List<Tree>)Dialogs.Field(form, "_listOfTrees");
            _caliper.Play(record);
            WaitFor(delegate { return list.Count == 1; });
            trees = list;
            return form;
        }

        private static void CloseTreeList(FormTreeList form)
        {
            // Left saves the list, then shows the basal area.
            Dialogs.Run(delegate { Dialogs.Key(form, "FormTreeList_KeyDown", Keys.Left); }, delegate { return DialogResult.OK; });
            form.Dispose();
        }

        [Fact]
        public void Caliper_records_add_trees_to_the_tree_list_that_are_saved_on_close()
        {
            Guid ruTree = Guid.NewGuid();
            List<Tree> trees;
            // The record's leading digit selects the species code and the remaining digits give
            // the diameter: 2153 gives species 21 and 153 mm, and 7045 gives species 97 and 45 mm,
            // shown as tree 2.
            FormTreeList form = TreeListWith("2153\r\n", ruTree, out trees);
            _caliper.Play("7045\r\n");
            WaitFor(delegate { return trees.Count == 2; });
            Assert.Equal("2 Other broadl. 45 mm", Dialogs.Row(form, "_arrayOfLabels", 3));
            CloseTreeList(form);

            // The saved rows come back in tree order, each with TypeCode 1.
            List<Tree> saved = new DBSqlCeRead(_project).GetAllTrees(ruTree);
            Assert.Equal(2, saved.Count);
            Assert.Equal("1 21 153 1", Values(saved[0], "TreeId", "SpeciesCode", "Diameter", "TypeCode"));
            Assert.Equal("2 97 45 1", Values(saved[1], "TreeId", "SpeciesCode", "Diameter", "TypeCode"));
        }

        [Fact]
        public void Dme_blocks_position_the_selected_tree_once_logging_is_started()
        {
            // The DME is connected here and the caliper inside TreeListWith, so the tree to
            // position exists before logging starts.
            Connect("btnOpenComPortDME_MouseUp");
            Guid ruTree = Guid.NewGuid();
            List<Tree> trees;
            FormTreeList form = TreeListWith("1300\r\n", ruTree, out trees);
            // After this click, each block played adds one reading to _listOfDmeTree.
            Dialogs.Call(form, "btnStartLogDME_MouseUp", form, Dialogs.Click());
            List<DMETree> readings = (List<DMETree>)Dialogs.Field(form, "_listOfDmeTree");
            // The third block lies 6 cm farther from each point than the first two.
            for (int i = 1; i <= 3; i++)
            {
                // Averages traced: DistA is (608+608+614)/3 = 610, DistB is (500+500+506)/3 = 502,
                // and DistC is (413+413+419)/3 = 415.
                _dme.Play(i < 3 ? DmeBlock : "1 0614        \r\n2 0506        \r\n3 0419        \r\n");
                WaitFor(delegate { return readings.Count == i; });
            }
            // The distances are averaged and the position is worked out from the averages.
            Assert.Equal("610 502 415 37 3.03 4.08 5.08", Values(trees[0], "DistA", "DistB", "DistC", "Angle", "XCoordinate", "YCoordinate", "Distance"));
            CloseTreeList(form);

            Tree saved = new DBSqlCeRead(_project).GetAllTrees(ruTree)[0];
            // The stored tree carries the same values as the one in the list.
            Assert.Equal("610 502 415 37 3.03 4.08 5.08", Values(saved, "DistA", "DistB", "DistC", "Angle", "XCoordinate", "YCoordinate", "Distance"));
        }

        [Fact]
        public void Laser_screen_logs_heights_to_its_file_and_reads_them_again()
        {
            Connect("btnOpenComPortHME_MouseUp");
            // The selected treatment unit, plot and tree match the log file name
            // Sample_1201-1_1.txt. The file is deleted first so that only this run's lines are
            // counted.
            _project.SelectedTreatmentUnit = "1201";
            _project.SelectedReferenceUnit = "1";
            _project.SelectedTreeId = "1";
            string log = TestEnvironment.DatabasePath + "Sample_1201-1_1.txt";
            File.Delete(log);
            FormTreeLaser form = new FormTreeLaser(_project, new Tree(_project));
            form.Show();
            List<HMETree> rows = (List<HMETree>)Dialogs.Field(form, "_listOfHmePos");
            // Logging is started before the first answer is played; the height line adds one row
            // and the error line a second.
            Dialogs.Call(form, "btnGpsLogStart_MouseUp", form, Dialogs.Click());
            _hme.Play("31..00+00012345 51....+0000+000 \r\n");
            WaitFor(delegate { return rows.Count == 1; });
            _hme.Play("@E203\r\n");
            WaitFor(delegate { return rows.Count == 2; });
            // Left closes the screen, after which the file holds one line per row, with field 6 of
            // the first line holding the height.
            Dialogs.Key(form, "FormTreeLaser_KeyDown", Keys.Left);
            form.Dispose();

            string[] lines = File.ReadAllLines(log);
            Assert.Equal(2, lines.Length);
            Assert.Equal("12345", lines[0].Split(';')[6]);
            Assert.EndsWith(";0;0;0;0;0;0;0;10000;@E203", lines[1]);
            // A new form on the same selection fills _listOfHmePos without being shown, giving
            // back both the height and the error code.
            form = new FormTreeLaser(_project, new Tree(_project));
            rows = (List<HMETree>)Dialogs.Field(form, "_listOfHmePos");
            Assert.Equal(12345d, rows[0].Height);
            Assert.Equal("@E203", rows[1].ErrorCode);
            form.Dispose();
        }

        [Fact]
        public void Caliper_records_add_sample_trees_that_are_saved_on_close()
        {
            Connect("btnOpenComPortCaliper_MouseUp");
            Guid ruTree = Guid.NewGuid();
            FormTreeSampleList form = new FormTreeSampleList(_project, ruTree, "1");
            form.Show();
            List<TreeSample> trees = (List<TreeSample>)Dialogs.Field(form, "_listOfSampleTrees");
            // 3222 gives species 30 and diameter 222, saved with Checked 1 and TypeCode 1.
            _caliper.Play("3222\r\n");
            WaitFor(delegate { return trees.Count == 1; });
            // The list's check wants the heights, which only manual entry gives; closing saves.
            form.Close();
            form.Dispose();

            List<TreeSample> saved = new DBSqlCeRead(_project).GetAllSampleTrees(ruTree);
            Assert.Single(saved);
            Assert.Equal("30 222 1 1", Values(saved[0], "SpeciesCode", "Diameter", "Checked", "TypeCode"));
        }

        [Fact]
        public void Caliper_records_add_dead_wood_that_is_saved_on_close()
        {
            Connect("btnOpenComPortCaliper_MouseUp");
            FormDeadTreeList form = new FormDeadTreeList(_project, _plot);
            form.Show();
            List<TreeDead> trees = (List<TreeDead>)Dialogs.Field(form, "_listOfDeadTrees");
            // 4180 gives dead wood tree 1 of species 41 with diameter 180.
            _caliper.Play("4180\r\n");
            WaitFor(delegate { return trees.Count == 1; });
            // Left saves the list under the plot's ReferenceUnitGUID, which is used below to read
            // it back.
            Dialogs.Key(form, "FormDeadTreeList_KeyDown", Keys.Left);
            form.Dispose();

            List<TreeDead> saved = new DBSqlCeRead(_project).GetAllDeadTrees(new Guid(_plot.GetValueByName("ReferenceUnitGUID")));
            Assert.Single(saved);
            Assert.Equal("1 41 180", Values(saved[0], "TreeId", "SpeciesCode", "Diameter"));
        }

        [Fact]
        public void Gps_fixes_give_distance_and_bearing_to_the_selected_plot()
        {
            Connect("btnOpenComPortGps_MouseUp");
            FormReferenceUnitList form = new FormReferenceUnitList(_project, Granliden, "1201 Granliden", null);
            form.Show();
            List<List<GPSPos>> fixes = (List<List<GPSPos>>)Dialogs.Field(form, "_listOfGpsPosAcc");
            // The last three fixes are averaged.
            for (int i = 1; i <= 3; i++)
            {
                // Each fix adds one entry to _listOfGpsPosAcc; all three are the same fix, so
                // their average is that fix.
                _gps.Play(Fix);
                WaitFor(delegate { return fixes.Count == i; });
            }
            Label dist = (Label)Dialogs.Field(form, "lblGpsDist");
            // Traced from the fix at N 7088626.25 E 758379.53 to the target at N 7087100 E 757200:
            // 1526.25 m south and 1179.53 m west, a distance of about 1929 m on a bearing of about
            // 218 degrees from north.
            WaitFor(delegate { return dist.Text == "1929 m"; });
            Assert.Equal("218 º", ((Label)Dialogs.Field(form, "lblGpsDirection")).Text);
            form.Dispose();
        }

        [Fact]
        public void Gps_log_in_site_data_averages_the_fixes_into_the_plot_position()
        {
            Connect("btnOpenComPortGps_MouseUp");
            FormReferenceUnitSiteData form = new FormReferenceUnitSiteData(_project, _plot);
            form.Show();
            Label count = (Label)Dialogs.Field(form, "lblGpsCount");
            // lblGpsCount counts the fixes logged since the start button was pressed.
            Dialogs.Call(form, "btnGpsLogStart_MouseUp", form, Dialogs.Click());
            _gps.Play(Fix);
            WaitFor(delegate { return count.Text == "1"; });
            _gps.Play(Fix2);
            WaitFor(delegate { return count.Text == "2"; });
            // Stopping the log writes the average of the two fixes into the plot's GPSCordNorth
            // and GPSCordEast, a little north-east of the first fix.
            Dialogs.Call(form, "btnGpsLogStop_MouseUp", form, Dialogs.Click());
            Assert.Equal("7088626.6 758379.7", Values(_plot, "GPSCordNorth", "GPSCordEast"));
            form.Dispose();
        }
    }
}
