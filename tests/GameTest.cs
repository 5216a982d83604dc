using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a fresh world holding the example's scenes, as the start registers them.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly Player Player = new Player();

    protected GameTest()
    {
        EngineHost.Reset();
        TheGame.Instance.CurrentState = GameState.WaitForStart;
        UnityEngine.Random.InitState(11);
        Scenes.Register();
    }

    public void Dispose() => EngineHost.Reset();

    protected static bool Logged(string text) => Debug.Logs.Any(l => l.Contains(text));

    protected static void Click(string button) => Player.Buttons().First(b => b.name == button).onClick.Invoke();

    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>From the loading scene into a mode's scene, as Play does.</summary>
    protected void OpenMode(GameMode mode)
    {
        Player.Start();
        GamePlayerPrefs.SetInt(GameConstans.KEY_CURRENT_MODE, (int)mode);
        Player.Run("click PlayButton");
        EngineHost.Step(2);
    }
}
