/*
 * Entry point that creates the config file, binds the settings, and applies every Harmony patch in
 * this assembly unless the game version fails the check. Awake is the only place patches are
 * applied, so the early return leaves the game unpatched while the settings stay bound and
 * editable.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using Telretia.IronManMode.Config;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Telretia.IronManMode
{
    [BepInPlugin(GUID, MODNAME, VERSION)]
    [BepInProcess("valheim.exe")]
    [BepInProcess("valheim_server.exe")]
    public class IronManModePlugin : BaseUnityPlugin
    {
        public const string MODNAME = "IronManMode";
        public const string AUTHOR = "Telretia";
        public const string GUID = "com." + AUTHOR + "." + MODNAME;
        public const string VERSION = "1.0.0";

        internal static ManualLogSource log;
        internal readonly Harmony harmony = new Harmony(GUID);
        internal readonly Assembly assembly = Assembly.GetExecutingAssembly();
        internal static BepInEx.Configuration.ConfigFile IronManModeConfig;

        public readonly string modFolder;

        public IronManModePlugin()
        {
            // Captured in the constructor so the static Log helper works before Awake runs.
            log = Logger;

            modFolder = Path.GetDirectoryName(assembly.Location);
        }

        public void Awake()
        {
            // The second argument asks BepInEx to save the file on creation, so a missing file is
            // written with the defaults; Init must come after this line because it binds against
            // this object.
            IronManModeConfig = new BepInEx.Configuration.ConfigFile(Path.Combine(Paths.ConfigPath, "IronManMode.cfg"), true);
            IronManModeConfig.SaveOnConfigSet = true;
            Configurator.Init();
            if (!Configurator.IronManModeConfig.IgnoreVersionCheck.Value)
            {
                string CurrentVersion = $"{Version.m_major}.{Version.m_minor}.{Version.m_patch}";
                if (CurrentVersion.Contains("@"))
                {
                    // Reversing, cutting after the first at sign, and reversing back keeps the
                    // text before the last at sign, e.g. 0.148.7@x becomes 0.148.7.
                    CurrentVersion = new string(CurrentVersion.Reverse().ToArray());
                    CurrentVersion = CurrentVersion.Substring(CurrentVersion.IndexOf("@") + 1);
                    CurrentVersion = new string(CurrentVersion.Reverse().ToArray());
                }
                Log("Game Version: " + CurrentVersion, LogLevel.Debug);
                if (Array.IndexOf(new string[]{
                    "0.146.11",
                    "0.147.3",
                    "0.148.6",
                    "0.148.7"
                },
                CurrentVersion) == -1)
                {
                    Log("Mod " + MODNAME + " disabled, incompatible game version " + CurrentVersion, LogLevel.Error);
                    return;
                }
            }
            log.Log(LogLevel.Message, "Iron Man Mode initiated:");
            harmony.PatchAll(assembly);
        }
        public static void Log(object data, LogLevel level)
        {
            log.Log(level, data);
        }
    }
}
