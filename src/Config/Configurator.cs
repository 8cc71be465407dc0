/*
 * Declares the mod's four on/off settings and binds each to the plugin's config file under a
 * section and key, all defaulting to false. The entries stay null until Init runs, so Init must
 * follow creation of the plugin's ConfigFile; the death patches then read them through Value.
 */
using System;

namespace Telretia.IronManMode.Config
{
    class Configurator
    {
        /// <summary>
        /// Shared static holders read by the plugin and the death patches; IronManLite and
        /// WorldBreaker only take effect when IronMan is also true.
        /// </summary>
        internal class IronManModeConfig
        {
            public static BepInEx.Configuration.ConfigEntry<bool> IronMan;
            public static BepInEx.Configuration.ConfigEntry<bool> IronManLite;
            public static BepInEx.Configuration.ConfigEntry<bool> WorldBreaker;
            public static BepInEx.Configuration.ConfigEntry<bool> IgnoreVersionCheck;
        }

        public static void Init()
        {
            Configurator.IronManModeConfig.IgnoreVersionCheck = IronManModePlugin.IronManModeConfig.Bind<bool>("IronManMode.General", "IgnoreVersionCheck", false, "Enable/Disable Version Check on load. (Off by default)");
            Configurator.IronManModeConfig.IronMan = IronManModePlugin.IronManModeConfig.Bind<bool>("IronManMode.IronMan", "IronMan", false, "Enable/Disable Iron Man Mode: Lose all items & Delete Character on Death (Off by default)");
            Configurator.IronManModeConfig.IronManLite = IronManModePlugin.IronManModeConfig.Bind<bool>("IronManMode.IronMan", "IronManLite", false, "Enable/Disable Iron Man Lite Mode: Lose all items, stats reset to 0 on Character Death. Use in conjunction with Iron Man Mode above (Off by default)");
            Configurator.IronManModeConfig.WorldBreaker = IronManModePlugin.IronManModeConfig.Bind<bool>("IronManMode.IronMan", "WorldBreaker", false, "Enable/Disable WorldBreaker mode: On death, destroys world as well.");
        }
    }
}
