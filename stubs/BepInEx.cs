// Stand-in for BepInEx, the mod loader that hosts the plug-in: only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// The arguments are dropped here, whereas BepInEx keeps them as the attribute's GUID, Name
        /// and Version properties.
        /// </summary>
        public BepInPlugin(string guid, string name, string version) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInProcess : Attribute
    {
        public BepInProcess(string processName) { }
    }

    public abstract class BaseUnityPlugin
    {
        protected Logging.ManualLogSource Logger { get; }

        protected BaseUnityPlugin() { Logger = new Logging.ManualLogSource(GetType().Name); }
    }

    public static class Paths
    {
        public static string ConfigPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "BepInEx", "config");
    }
}

namespace BepInEx.Logging
{
    public enum LogLevel { Error, Message, Debug }

    public class ManualLogSource
    {
        readonly string source;

        public ManualLogSource(string source) { this.source = source; }

        /// <summary>
        /// Writes straight to the console, whereas BepInEx hands each message to its registered log
        /// listeners.
        /// </summary>
        public void Log(LogLevel level, object data) => Console.WriteLine($"[{level}: {source}] {data}");
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        readonly string path;
        readonly Dictionary<(string, string), string> fileValues = new();
        readonly List<(string Section, string Key, string Description, Func<object> Value)> entries = new();

        public bool SaveOnConfigSet { get; set; }

        public ConfigFile(string path, bool saveOnInit)
        {
            this.path = path;
            if (!File.Exists(path))
            {
                if (saveOnInit) Save();
                return;
            }
            string section = "";
            foreach (string line in File.ReadAllLines(path).Select(l => l.Trim()))
            {
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]")) section = line[1..^1];
                else if (!line.StartsWith("#") && equals > 0) fileValues[(section, line[..equals].Trim())] = line[(equals + 1)..].Trim();
            }
        }

        /// <summary>
        /// Each call adds a new entry even for a section and key already bound, whereas BepInEx
        /// returns the entry it already holds for a repeated key.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var entry = new ConfigEntry<T>(this) { value = defaultValue };
            if (fileValues.TryGetValue((section, key), out string text))
            {
                try { entry.value = (T)Convert.ChangeType(text, typeof(T)); }
                catch (FormatException) { }
            }
            entries.Add((section, key, description, () => entry.Value));
            if (SaveOnConfigSet) Save();
            return entry;
        }

        internal void Save()
        {
            var text = new StringBuilder();
            foreach (var section in entries.GroupBy(e => e.Section))
            {
                text.AppendLine($"[{section.Key}]").AppendLine();
                foreach (var e in section) text.AppendLine($"# {e.Description}").AppendLine($"{e.Key} = {e.Value()}").AppendLine();
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text.ToString());
        }
    }

    public class ConfigEntry<T>
    {
        readonly ConfigFile file;
        internal T value;

        internal ConfigEntry(ConfigFile file) { this.file = file; }

        public T Value
        {
            get => value;
            set
            {
                this.value = value;
                if (file.SaveOnConfigSet) file.Save();
            }
        }
    }
}
