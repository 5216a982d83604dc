// The start: keeps the stored prefs beside the program, registers the game's scenes, loads scene 0,
// then plays one command a line from standard input, printing the screen after each.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        EngineHost.KeepPrefs(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Scenes.Register();
        var player = new Player();
        Console.Write(player.Start());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0) Console.Write(player.Run(line));
        }
    }
}
