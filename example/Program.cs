// The start: does the engine's part that scene files would do (Scenes.cs builds each scene's
// objects and wires their fields), loads "SelectLevel" and hands standard input to the player.
using System;
using UnityEngine;

public static class Program
{
    /// <summary>A fresh game with its save in saveFolder, on the level map; reads no input.</summary>
    public static void Start(string saveFolder)
    {
        Player.Reset(typeof(GamePlayManager).Assembly);
        Application.persistentDataPath = saveFolder;
        Player.RegisterScene("SelectLevel", Scenes.SelectLevel);
        Player.RegisterScene("GamePlay", Scenes.GamePlay);
        Player.RegisterScene("Upgrade", Scenes.Upgrade);
        Player.Build(Scenes.Kept);
        Application.LoadLevel("SelectLevel");
        Player.Frame();
        Player.Frame();
    }

    /// <summary>The save folder is the first argument, else SAVE_DIR, else "save" in the working directory.</summary>
    static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SAVE_DIR") ?? "save");
        Player.Command("help");
        string line;
        while ((line = Console.ReadLine()) != null && Player.Command(line)) { }
    }
}
