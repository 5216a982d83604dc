using System;
using System.Globalization;
using System.Linq;
using TMPro;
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
    }

    protected static GameObject Head => Player.Head();

    protected static int Number(Transform element) =>
        int.Parse((element.Find("block/CountText") ?? element.Find("ball/CountText")).GetComponent<TextMeshPro>().text);

    /// <summary>The nearest ring element ahead of the head with this tag.</summary>
    protected static Transform Next(string tag, Func<Transform, int> order = null) => GameObject.Find("Rings").transform.Cast<Transform>()
        .Where(e => e.position.z > Head.transform.position.z + 2 && (e.CompareTag(tag) || e.Cast<Transform>().Any(c => c.CompareTag(tag))))
        .OrderBy(e => e.position.z).ThenBy(e => order?.Invoke(e) ?? 0).FirstOrDefault();

    /// <summary>Drags the head onto the element's angle, then runs until it is about to touch it.</summary>
    protected void RunInto(Transform element)
    {
        Steer(element);
        Pass(element.position.z - 4);
    }

    protected void Steer(Transform element)
    {
        bool spiral = Scene == GameConstans.SPIRAL_MODE;
        float turn = element.eulerAngles.z - Head.transform.eulerAngles.z;
        Player.Run("drag " + (turn * (spiral ? -3 : 3)).ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>Runs until the head is 2 past z, or gone.</summary>
    protected static void Pass(float z)
    {
        for (int i = 0; i < 300 && Head != null && Head.transform.position.z < z + 2; i++) EngineHost.Step();
    }

    /// <summary>Runs into the biggest block of each ring ahead until the snake dies.</summary>
    protected void Crash()
    {
        for (int i = 0; i < 40 && TheGame.Instance.CurrentState == GameState.Playing; i++)
        {
            var block = Head == null ? null : Next(Tags.Block, e => -Number(e));
            if (block == null) EngineHost.Step(10);
            else { RunInto(block); Pass(block.position.z); }
        }
        EngineHost.Step();
    }
}
