/*
 * Harmony patches on the player's death handler that erase progress when IronMan is on. The prefix
 * empties the inventory's item list before the original runs; the postfix then either clears
 * skills (IronManLite) or logs out and deletes the profile, and with WorldBreaker also deletes the
 * world when this process hosts the only player.
 */
using BepInEx.Logging;
using HarmonyLib;
using Telretia.IronManMode;
using Telretia.IronManMode.Config;
using System;

namespace Telretia.IronManMode.Patches
{
    [HarmonyPatch]
    public static class IronMan
    {
        [HarmonyPrefix]
        [HarmonyPatch(typeof(Player), "OnDeath")]
        public static bool P_OnDeath(Player __instance)
        {
            // Returning true below lets the original death handler still run, and failures here
            // are only logged.
            if (__instance != null && Configurator.IronManModeConfig.IronMan.Value)
            {
                try
                {
                    if (__instance.m_inventory.m_inventory != null)
                    {
                        __instance.m_inventory.m_inventory.Clear();
                    }
                }
                catch (Exception ex)
                {
                    IronManModePlugin.Log(ex.Message, LogLevel.Error);
                    IronManModePlugin.Log(ex.StackTrace, LogLevel.Error);
                }
            }
            return true;
        }

        [HarmonyPostfix]
        [HarmonyPatch(typeof(Player), "OnDeath")]
        public static void P_OnDeath(ref Player __instance)
        {
            if (__instance != null && Configurator.IronManModeConfig.IronMan.Value)
            {
                try
                {
                    // Lite mode keeps the character and profile; only skills are cleared.
                    if (Configurator.IronManModeConfig.IronManLite.Value)
                    {
                        __instance.GetSkills().Clear();
                    }
                    else
                    {
                        Game.instance.Logout();
                        PlayerProfile.RemoveProfile(Game.instance.GetPlayerProfile().GetName());
                        // The world is deleted only when this process is the server and the player
                        // count is one, so a world with other connected players is left alone.
                        if (Configurator.IronManModeConfig.WorldBreaker.Value && ZNet.instance.GetNrOfPlayers() == 1 && ZNet.instance.IsServer())
                        {
                            IronManModePlugin.Log(ZNet.instance.GetWorldName(), LogLevel.Error);
                            World.RemoveWorld(ZNet.instance.GetWorldName());
                        }
                    }
                }
                catch (Exception ex)
                {
                    IronManModePlugin.Log(ex.Message, LogLevel.Error);
                    IronManModePlugin.Log(ex.StackTrace, LogLevel.Error);
                }
            }
        }
    }
}
