// The host's part, as BepInEx and the game play it: loads the plug-in, sets the scene and lets the player die.
// Usage: [game version] [players connected] [server|client]; defaults: 0.148.7 1 server.
using System;
using System.Linq;
using Telretia.IronManMode;

string[] version = (args.Length > 0 ? args[0] : "0.148.7").Split('.', 3);
(Version.m_major, Version.m_minor, Version.m_patch) = (version[0], version[1], version[2]);
new IronManModePlugin().Awake();

PlayerProfile.m_savedProfiles.Add("Ragnar");
World.m_savedWorlds.Add("Midgard");
Game.instance = new Game { m_playerProfile = new PlayerProfile { m_playerName = "Ragnar" } };
ZNet.instance = new ZNet { m_players = args.Length > 1 ? int.Parse(args[1]) : 1, m_isServer = args.Length < 3 || args[2] == "server", m_worldName = "Midgard" };
var player = new Player();
player.m_inventory.m_inventory.AddRange(new[] { "Sword", "Shield", "Wood" });
player.GetSkills().m_levels["Swords"] = 25;
player.GetSkills().m_levels["Run"] = 10;

player.OnDeath();
Console.WriteLine($"Tombstone: {string.Join(", ", player.m_tombstone)}");
Console.WriteLine($"Skills: {string.Join(", ", player.GetSkills().m_levels.Select(s => $"{s.Key} {s.Value}"))}");
Console.WriteLine($"Logged out: {Game.instance.m_loggedOut}");
Console.WriteLine($"Saved characters: {string.Join(", ", PlayerProfile.m_savedProfiles)}");
Console.WriteLine($"Saved worlds: {string.Join(", ", World.m_savedWorlds)}");
