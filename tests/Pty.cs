using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Teldevex.Heureka.Mobile.Tests
{
    /// <summary>
    /// An instrument to play: a socat pty pair in a fresh temporary folder. The program opens Port;
    /// Play writes a record to the other end (the peer), as the instrument sends it.
    /// </summary>
    sealed class Pty : IDisposable
    {
        private string _dir;
        private Process _socat;
        private FileStream _peer;

        public readonly string Port;

        public Pty()
        {
            _dir = Path.Combine(Path.GetTempPath(), "instruments-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            Port = Path.Combine(_dir, "COM8");
            ProcessStartInfo info = new ProcessStartInfo("socat",
                "pty,raw,echo=0,link=" + Port + " pty,raw,echo=0,link=" + Port + "-peer");
            info.UseShellExecute = false;
            _socat = Process.Start(info);
            for (int i = 0; i < 50 && !(File.Exists(Port) && File.Exists(Port + "-peer")); i++)
            {
                Thread.Sleep(100);
            }
            _peer = new FileStream(Port + "-peer", FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        }

        public void Play(string record)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(record);
            _peer.Write(bytes, 0, bytes.Length);
            _peer.Flush();
        }

        public void Dispose()
        {
            _peer.Close();
            _socat.Kill();
            _socat.WaitForExit();
            Directory.Delete(_dir, true);
        }
    }
}
