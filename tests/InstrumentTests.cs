using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Xunit;

namespace Teldevex.Heureka.Mobile.Tests
{
    /// <summary>
    /// Plays the four instruments: each test starts a socat pty pair, opens one end through the
    /// device class of a real Project, writes records to the other end (the peer) and checks what
    /// the device class hands the screen through its callback.
    /// </summary>
    public class InstrumentTests : IDisposable
    {
        private Pty _pty = new Pty();
        private string _port;
        private Project _project;
        private AutoResetEvent _called = new AutoResetEvent(false);

        public InstrumentTests()
        {
            TestEnvironment.Settings();
            _project = new Project();
            _port = _pty.Port;
        }

        public void Dispose()
        {
            _project.Dispose();
            _pty.Dispose();
        }

        private void Play(string record)
        {
            _pty.Play(record);
        }

        /// <summary>
        /// A record that does not start with a caliper code and a diameter throws in the caliper's
        /// DataReceived handler, and, as with the real port, the exception ends the program: the
        /// caliper is opened in a process of its own, which the record ends.
        /// </summary>
        [Fact]
        public void A_bad_caliper_record_ends_the_program()
        {
            string script = _port + ".cs";
            File.WriteAllText(script, "var project = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Project();\n"
                + "System.Console.WriteLine(\"open\" + project.CaliperUnit.OpenComPort(\"" + _port + "\"));\n"
                + "System.Threading.Thread.Sleep(20000);\n");
            ProcessStartInfo info = new ProcessStartInfo("csharp", "-r:" + typeof(Project).Assembly.Location + " " + script);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            Process caliper = Process.Start(info);
            try
            {
                Assert.Equal("open", caliper.StandardOutput.ReadLine());
                Play("A153\r\n");
                Assert.True(caliper.WaitForExit(10000));
                Assert.NotEqual(0, caliper.ExitCode);
                Assert.Contains("FormatException", caliper.StandardError.ReadToEnd());
            }
            finally
            {
                if (!caliper.HasExited) caliper.Kill();
            }
        }

        [Fact]
        public void Dme_block_with_a_zero_distance_is_dropped()
        {
            DMETree dme = null;
            _project.DMEUnit.UpdateDmeTreeCallback = delegate(DMETree d) { dme = d; _called.Set(); };
            _project.SelectedTreeDiameter = 0;
            Assert.Equal("", _project.DMEUnit.OpenComPort(_port));

            Play("1 0000        \r\n2 0500        \r\n3 0413        \r\n");
            Assert.False(_called.WaitOne(500));
            // The next block is the first to arrive.
            Play("1 0608        \r\n2 0500        \r\n3 0413        \r\n");
            Assert.True(_called.WaitOne(5000));
            Assert.Equal(608, dme.DistA);
        }

        [Fact]
        public void Hme_answer_to_poll_gives_height_or_error_code()
        {
            HMETree hme = null;
            _project.HMEUnit.UpdateHmeTreeCallback = delegate(HMETree h) { hme = h; _called.Set(); };
            Assert.Equal("", _project.HMEUnit.OpenComPort(_port));
            FileStream fromProgram = new FileStream(_port + "-peer", FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            byte[] poll = new byte[3];
            IAsyncResult read = fromProgram.BeginRead(poll, 0, 3, null, null);

            _project.HMEUnit.StartSendingData();

            Assert.True(read.AsyncWaitHandle.WaitOne(5000));
            Assert.Equal("g\r\n", Encoding.ASCII.GetString(poll, 0, fromProgram.EndRead(read)));
            fromProgram.Close();

            Play("31..00+00012345 51....+0000+000 \r\n");
            Assert.True(_called.WaitOne(5000));
            Assert.Equal(12345d, hme.Height);

            Play("@E203\r\n");
            Assert.True(_called.WaitOne(5000));
            Assert.Equal("@E203", hme.ErrorCode);
            Assert.Equal(0d, hme.Height);
        }

        [Fact]
        public void Gga_gives_Sweref_and_RT90()
        {
            List<GPSPos> positions = null;
            _project.GpsUnit.UpdateGpsPosCallback = delegate(List<GPSPos> l) { positions = l; _called.Set(); };
            Assert.Equal("", _project.GpsUnit.OpenComPort(_port));

            // Fix quality 0: no position.
            Play("$GPGGA,120002.00,5920.1234,N,01803.5678,E,0,00,99.9,,M,,M,,*69\r\n");
            Assert.False(_called.WaitOne(500));

            // A sentence split over two reads gives one position after the second.
            Play("$GPGGA,120003.00,5920.12");
            Assert.False(_called.WaitOne(300));
            Play("34,N,01803.5678,E,1,08,0.9,12.3,M,24.0,M,,*57\r\n");
            Assert.True(_called.WaitOne(5000));
            Assert.Single(positions);
            Assert.Equal(6581396.79, positions[0].SWEREF99_Latitude, 2);
            Assert.Equal(674021.17, positions[0].SWEREF99_Longitude, 2);
            Assert.Equal(6581569.20, positions[0].RT90_Latitude, 2);
            Assert.Equal(1628289.67, positions[0].RT90_Longitude, 2);
        }
    }
}
