/*
 * Every test goes through Die, which puts a config file in a fresh folder, sets the game version,
 * runs the plug-in's Awake, resets the game's static state and then calls OnDeath. The assertions
 * then read what that death left behind: the tombstone, skill levels, logout flag and saved
 * profiles and worlds. xUnit builds a new instance for each test and disposes it afterwards, so
 * Dispose removes this test's patches before the next Awake adds its own.
 */
using System;
using System.IO;
using BepInEx;
using HarmonyLib;
using Telretia.IronManMode;
using Xunit;

// One class: the patches and the game's instances are process-wide, so these tests must not run in parallel.
public class IronManTests : IDisposable
{
    /// <summary>
    /// Later tests append keys after this text, and those keys land in this same section because
    /// they follow its header; IronMan + "IronManLite = true" sets IronManLite under
    /// IronManMode.IronMan.
    /// </summary>
    const string IronMan = "[IronManMode.IronMan]\nIronMan = true\n";
    readonly Player player = new();

    // Writes the user's config (none when null), loads the plug-in as BepInEx does, sets the scene and lets the player die.
    void Die(string config, string version = "0.148.7", int players = 1, bool game = true)
    {
        // A new temporary folder on each call means no config file written by an earlier test is
        // read back.
        Paths.ConfigPath = Directory.CreateTempSubdirectory().FullName;
        if (config != null) File.WriteAllText(Path.Combine(Paths.ConfigPath, "IronManMode.cfg"), config);
        // The count of 3 keeps any suffix in the patch part: "0.148.6@x" gives "0", "148" and
        // "6@x". A version with fewer than two dots makes the next line throw.
        string[] parts = version.Split('.', 3);
        (Version.m_major, Version.m_minor, Version.m_patch) = (parts[0], parts[1], parts[2]);
        new IronManModePlugin().Awake();
        // These lists are process-wide and earlier tests remove entries from them, so each call
        // replaces them.
        PlayerProfile.m_savedProfiles = new() { "Ragnar" };
        World.m_savedWorlds = new() { "Midgard" };
        Game.instance = game ? new Game { m_playerProfile = new PlayerProfile { m_playerName = "Ragnar" } } : null;
        ZNet.instance = new ZNet { m_players = players, m_isServer = true, m_worldName = "Midgard" };
        player.m_inventory.m_inventory.AddRange(new[] { "Sword", "Wood" });
        player.GetSkills().m_levels["Swords"] = 25;
        player.OnDeath();
    }

    /// <summary>
    /// Without this, every test's Awake would add its patches on top of those left by earlier
    /// tests.
    /// </summary>
    public void Dispose() => new Harmony(IronManModePlugin.GUID).UnpatchAll(IronManModePlugin.GUID);

    [Fact]
    public void WithoutConfigFile_WritesSettingsOff_AndDeathIsTheGamesOwn()
    {
        Die(null);
        string file = File.ReadAllText(Path.Combine(Paths.ConfigPath, "IronManMode.cfg"));
        // The leading newline makes each match start at the beginning of a line, so only a key
        // with exactly that name counts.
        foreach (string key in new[] { "IgnoreVersionCheck", "IronMan", "IronManLite", "WorldBreaker" })
            Assert.Contains($"\n{key} = False", file);
        Assert.Equal(new[] { "Sword", "Wood" }, player.m_tombstone);
        Assert.Equal(new[] { "Ragnar" }, PlayerProfile.m_savedProfiles);
    }

    [Fact]
    public void IronMan_LosesItems_LogsOut_DeletesCharacter_KeepsWorld()
    {
        Die(IronMan);
        Assert.Empty(player.m_tombstone);
        Assert.True(Game.instance.m_loggedOut);
        Assert.Empty(PlayerProfile.m_savedProfiles);
        Assert.Equal(new[] { "Midgard" }, World.m_savedWorlds);
    }

    [Fact]
    public void IronManLite_LosesItems_ResetsSkills_KeepsCharacter()
    {
        Die(IronMan + "IronManLite = true");
        Assert.Empty(player.m_tombstone);
        Assert.Equal(0, player.GetSkills().m_levels["Swords"]);
        Assert.False(Game.instance.m_loggedOut);
        Assert.Equal(new[] { "Ragnar" }, PlayerProfile.m_savedProfiles);
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void WorldBreaker_DeletesWorld_OnlyForServerWithOnePlayer(int players, bool worldKept)
    {
        Die(IronMan + "WorldBreaker = true", players: players);
        // With one player the world is removed; with two it stays.
        Assert.Equal(worldKept, World.m_savedWorlds.Contains("Midgard"));
    }

    [Theory]
    [InlineData("0.148.6@x", false, true)]
    [InlineData("0.148.8", false, false)]
    [InlineData("0.148.8", true, true)]
    public void VersionCheck_PatchesOnlyListedVersions_UnlessIgnored(string version, bool ignore, bool patched)
    {
        Die($"[IronManMode.General]\nIgnoreVersionCheck = {ignore}\n" + IronMan, version);
        // An empty tombstone means the patch ran; otherwise the game's own OnDeath leaves Sword
        // and Wood in it.
        Assert.Equal(patched, player.m_tombstone.Count == 0);
    }

    [Fact]
    public void IronMan_WithoutGame_DoesNotThrow_AndItemsAreStillGone()
    {
        // With no Game instance there is nothing to log out, so only the lost items are checked,
        // and the test fails if the patch throws.
        Die(IronMan, game: false);
        Assert.Empty(player.m_tombstone);
    }
}
