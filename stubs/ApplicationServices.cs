// Stand-in for the CAD host's application services (Autodesk.AutoCAD.ApplicationServices): system
// variables in a table with a changed event, a user profile kept in a small file, one document.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public delegate void SystemVariableChangedEventHandler(object sender, SystemVariableChangedEventArgs e);

    /// <summary>
    /// These arguments carry no data here, whereas AutoCAD's arguments name the variable that
    /// changed.
    /// </summary>
    public class SystemVariableChangedEventArgs : EventArgs { }

    public static class Application
    {
        /// <summary>
        /// The table starts empty, so any variable, such as the view direction, must be set through
        /// SetSystemVariable before it is read. In AutoCAD the host's variables already exist.
        /// </summary>
        private static readonly Dictionary<string, object> variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public static event SystemVariableChangedEventHandler SystemVariableChanged;
        public static UserConfigurationManager UserConfigurationManager { get; } = new UserConfigurationManager();
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static object GetSystemVariable(string name)
        {
            object value;
            if (!variables.TryGetValue(name, out value)) throw new ArgumentException("unknown system variable " + name);
            return value;
        }

        public static void SetSystemVariable(string name, object value)
        {
            // Any name and value are accepted here, read-only variables included, whereas AutoCAD
            // rejects writes to read-only variables.
            variables[name] = value;
            SystemVariableChanged?.Invoke(null, new SystemVariableChangedEventArgs());
        }

        public static DialogResult ShowModalDialog(Form form) => form.ShowDialog();
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; } = new Document();
    }

    public class Document
    {
        public Document() { Editor = new Editor(Database); }
        public Database Database { get; } = new Database();
        public Editor Editor { get; }
    }

    public interface IConfigurationSection
    {
        IConfigurationSection OpenSubsection(string name);
        object ReadProperty(string name, object defaultValue);
        void WriteProperty(string name, object value);
    }

    /// <summary>The profile is a text file of "section/name=value" lines at ProfilePath.</summary>
    public class UserConfigurationManager
    {
        public string ProfilePath { get; set; } = "conics-profile.txt";

        public IConfigurationSection OpenCurrentProfile()
        {
            var values = new SortedDictionary<string, string>(StringComparer.Ordinal);
            if (File.Exists(ProfilePath))
                foreach (string line in File.ReadAllLines(ProfilePath).Where(l => l.Length > 0))
                {
                    int split = line.IndexOf('=');
                    if (split < 0) throw new FormatException("unreadable profile line: " + line);
                    values[line.Substring(0, split)] = line.Substring(split + 1);
                }
            return new ProfileSection(ProfilePath, values, "");
        }

        private sealed class ProfileSection : IConfigurationSection
        {
            private readonly string path;
            private readonly SortedDictionary<string, string> values;
            private readonly string prefix;

            public ProfileSection(string path, SortedDictionary<string, string> values, string prefix)
            {
                this.path = path;
                this.values = values;
                this.prefix = prefix;
            }

            public IConfigurationSection OpenSubsection(string name) => new ProfileSection(path, values, prefix + name + "/");

            public object ReadProperty(string name, object defaultValue)
            {
                string value;
                return values.TryGetValue(prefix + name, out value) ? value : defaultValue;
            }

            public void WriteProperty(string name, object value)
            {
                values[prefix + name] = Convert.ToString(value, CultureInfo.InvariantCulture);
                File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
            }
        }
    }
}
