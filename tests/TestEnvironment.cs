using System.Collections.Generic;
using System.IO;
using System.Text;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Files;
using Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory;
using Mono.Data.Sqlite;

namespace Teldevex.Heureka.Mobile.Tests
{
    /// <summary>
    /// The files the program finds beside itself: app.ini, as the program writes it, with the
    /// keys a test sets, and the sample inventory built from the shipped Inventory.sql.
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
    
        /// <summary>
        /// Folder that app.ini's DatabasePath points at; it holds Sample/Inventory.sdf.
        /// </summary>
        public static string DatabasePath
        {
            get { return Path.Combine(ProgramDir, "databases") + "/"; }
        }

        /// <summary>
        /// Builds a fresh sample inventory from Inventory.sql, points app.ini at it and opens it as
        /// FormOpen does: returns a project with the database set and its column descriptions loaded.
        /// </summary>
        public static Project OpenInventory(params string[] keyValues)
        {
            string dir = Path.Combine(DatabasePath, "Sample");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "Inventory.sdf");
            File.Delete(file);
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + file))
            {
                conn.Open();
                SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(ProgramDir, "Inventory.sql")), conn);
                cmd.ExecuteNonQuery();
            }
            List<string> settings = new List<string>(keyValues);
            settings.Add("DatabasePath");
            settings.Add(DatabasePath);
            Settings(settings.ToArray());

            Project project = new Project();
            project.DisplayWidth = 240;
            project.DisplayHeight = 320;
            project.DatabaseDir = "Sample";
            project.DatabaseFile = "Inventory.sdf";
            project.SelectedArea = "Sample";
            Dialogs.CallStatic(typeof(FormOpen), "loadInventory", project);
            return project;
        }
    }
}
