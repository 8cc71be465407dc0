// Stand-in for the game that hosts the plug-in: only the members that src/ calls, and the state a host sets up.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

public static class Version
{
    public static string m_major, m_minor, m_patch;
}

public class Inventory
{
    public List<string> m_inventory = new();
}

public class Skills
{
    public Dictionary<string, float> m_levels = new();

    public void Clear()
    {
        foreach (string skill in m_levels.Keys.ToList()) m_levels[skill] = 0;
    }
}

public class Player
{
    public Inventory m_inventory = new();
    public List<string> m_tombstone = new();
    readonly Skills m_skills = new();

    public Skills GetSkills() => m_skills;

    // The game's own death handling: what is still in the inventory drops into the tombstone.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnDeath()
    {
        m_tombstone.AddRange(m_inventory.m_inventory);
        m_inventory.m_inventory.Clear();
    }
}

public class PlayerProfile
{
    public static List<string> m_savedProfiles = new();
    public string m_playerName;

    public string GetName() => m_playerName;

    public static void RemoveProfile(string name) => m_savedProfiles.Remove(name);
}

public class Game
{
    public static Game instance;
    public PlayerProfile m_playerProfile;
    public bool m_loggedOut;

    public PlayerProfile GetPlayerProfile() => m_playerProfile;

    public void Logout() => m_loggedOut = true;
}

public class ZNet
{
    public static ZNet instance;
    public int m_players;
    public bool m_isServer;
    public string m_worldName;

    public int GetNrOfPlayers() => m_players;

    public bool IsServer() => m_isServer;

    public string GetWorldName() => m_worldName;
}

public static class World
{
    public static List<string> m_savedWorlds = new();

    public static void RemoveWorld(string name) => m_savedWorlds.Remove(name);
}
