using System.Collections.Generic;
using System.IO;
using System.Text;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Files;

namespace Teldevex.Heureka.Mobile.Tests
{
    /// <summary>
    /// The files the program finds beside itself: app.ini, as the program writes it, with the
    /// keys a test sets.
    /// </summary>
    static class TestEnvironment
    {
        public static string ProgramDir
        {
            get { return Path.GetDirectoryName(typeof(Project).Assembly.Location); }
        }

        /// <summary>
        /// Lets IniFile write its default app.ini, then sets each key/value pair given.
        /// </summary>
        public static void Settings(params string[] keyValues)
        {
            string ini = Path.Combine(ProgramDir, "app.ini");
            File.Delete(ini);
            new IniFile().GetValue("DatabasePath");
            Encoding enc = Encoding.GetEncoding(1252);
            List<string> lines = new List<string>(File.ReadAllLines(ini, enc));
            for (int k = 0; k < keyValues.Length; k += 2)
            {
                int i = lines.FindIndex(delegate(string l) { return l.StartsWith(keyValues[k] + "="); });
                if (i < 0) lines.Add(keyValues[k] + "=" + keyValues[k + 1]);
                else lines[i] = keyValues[k] + "=" + keyValues[k + 1];
            }
            File.WriteAllLines(ini, lines.ToArray(), enc);
        }
    }
}
