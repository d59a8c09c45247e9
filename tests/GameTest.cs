using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's world is static: every test runs alone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh game through the start's own setup, with a fresh save folder.</summary>
public abstract class GameTest : IDisposable
{
    protected StringWriter screen = new StringWriter();
    protected string save = Path.Combine(Path.GetTempPath(), "td-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        Start();
    }

    protected void Start()
    {
        Player.Out = screen;
        Program.Start(save);
    }

    /// <summary>No script threw on the way.</summary>
    public void Dispose()
    {
        Assert.Empty(Player.errors);
    }

    protected static GameObject Obj(string name, int n = 1) { return Player.Active(name, n); }
    protected static string Text(string name) { return Obj(name).GetComponent<tk2dTextMesh>().text; }
    protected static string Sprite(string name) { return Obj(name).GetComponent<tk2dSprite>().spriteName; }
    protected static void Tap(params string[] names) { foreach (string name in names) Assert.True(Player.Tap(name), name); }
    protected static GamePlayManager Manager { get { return GameObject.FindGameObjectWithTag("Manager").GetComponent<GamePlayManager>(); } }

    /// <summary>From the level map into the battle of an unlocked level with that owned hero picked.</summary>
    protected static void Battle(int level, bool hard = false, int hero = 1)
    {
        if (hard) Tap("btnSwitch");
        if (level > SelectMapController.levelUnlock) SelectMapController.levelUnlock = level;
        if (level > SelectMapController.levelUnlockHard) SelectMapController.levelUnlockHard = level;
        Player.Frame();
        Tap("Stage" + level, "btnNext", "Hero" + hero, "btnPlay");
        Assert.Equal("GamePlay", Player.scene);
    }
}
