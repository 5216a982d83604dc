// Plays the game from text commands, as a player's finger, clicks and keys would, and draws the
// screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Lean.Touch;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game frame by frame through EngineHost as a player would, and reports each result as
/// a text screen. Start waits out the loading scene. Run turns one command into a button invoke, a
/// LeanTouch press-move-release, a key press or a wait, then steps frames so the game can react.
/// Screen renders what is visible, including the nearest ring while a snake head is active.
/// </summary>
public class Player
{
    /// <summary>Loads scene 0 and lets it run until it hands over, returning the screens on the way.</summary>
    public string Start()
    {
        var shown = new StringBuilder();
        SceneManager.LoadScene(0);
        string last = string.Empty;
        // Stops once the active build index is above 0, when the loading scene has handed over, or
        // after 599 frames if it never does.
        for (int frame = 1; frame < 600 && SceneManager.GetActiveScene().buildIndex <= 0; frame++)
        {
            // Every tenth frame appends the screen captured on the frame before, so the output
            // samples the loading progress; frame 10 adds the screen taken on frame 9.
            if (frame % 10 == 0) shown.Append(last);
            last = Screen();
            EngineHost.Step();
        }
        shown.Append(last);
        // One more step lets the newly active scene run a frame before its screen is taken.
        EngineHost.Step();
        return shown.Append(Screen()).ToString();
    }

    /// <summary>One command: click NAME, drag DX [FRAMES], tap, key KEY or wait SECONDS.</summary>
    public string Run(string line)
    {
        // Repeated spaces are harmless; an empty line leaves no words, FirstOrDefault gives null,
        // and the switch falls to the help text.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words.FirstOrDefault())
        {
            case "click":
                // Matches by exact name only among buttons Buttons reports visible; with
                // duplicates the first in EngineHost.World order wins.
                var button = Buttons().FirstOrDefault(b => b.name == arg);
                if (button == null) return "no button " + arg + " on screen\n";
                int scene = SceneManager.GetActiveScene().buildIndex;
                button.onClick.Invoke();
                EngineHost.Step();
                // Each scene the click opens runs a frame before the next command, as before a player's next touch.
                while (SceneManager.GetActiveScene().buildIndex != scene)
                {
                    scene = SceneManager.GetActiveScene().buildIndex;
                    EngineHost.Step();
                }
                break;
            case "drag":
                LeanTouch.Press();
                // FRAMES defaults to 1, and a non-number there or in DX makes Parse throw. For
                // "drag 2.5 4" the finger moves with x 2.5 and y 0 on each of four stepped frames
                // before release.
                for (int i = words.Length > 2 ? int.Parse(words[2]) : 1; i > 0; i--)
                {
                    LeanTouch.Move(new Vector2(float.Parse(arg, CultureInfo.InvariantCulture), 0));
                    EngineHost.Step();
                }
                LeanTouch.Release();
                break;
            case "tap":
                LeanTouch.Press();
                LeanTouch.Move(Vector2.zero);
                EngineHost.Step();
                LeanTouch.Release();
                EngineHost.Step(2);
                break;
            case "key":
                // Key names match KeyCode ignoring case, so "space" works; an unknown name makes
                // Enum.Parse throw.
                Input.PressKey(Enum.Parse<KeyCode>(arg, true));
                EngineHost.Step();
                break;
            case "wait":
                EngineHost.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            default:
                return "commands: click NAME, drag DX [FRAMES], tap, key KEY, wait SECONDS\n";
        }
        return Screen();
    }

    /// <summary>Buttons a player can see: active, and not inside a bar scaled shut.</summary>
    public static Button[] Buttons() => EngineHost.World.Where(g => g.activeInHierarchy && Open(g.transform))
        .Select(g => g.GetComponent<Button>()).Where(b => b != null).ToArray();

    /// <summary>
    /// A transform is open only if it and every ancestor have a positive y scale, and the walk ends
    /// true above the root, so a button under a bar scaled to y 0 drops out while still active.
    /// </summary>
    static bool Open(Transform t) => t == null || (t.localScale.y > 0 && Open(t.parent));

    public static GameObject Head() => EngineHost.World.FirstOrDefault(g => g.CompareTag(Tags.SnakeHead) && g.activeInHierarchy);

    public string Screen()
    {
        var s = new StringBuilder();
        var scene = SceneManager.GetActiveScene();
        var mode = (GameMode)GamePlayerPrefs.GetInt(GameConstans.KEY_CURRENT_MODE);
        s.AppendLine($"== {scene.name} | mode {mode} | state {TheGame.Instance.CurrentState}");
        foreach (var text in EngineHost.World.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<TextMeshProUGUI>()).Where(t => t != null))
            s.AppendLine($"   {text.name}: {text.text}");
        var slider = EngineHost.World.Select(g => g.GetComponent<Slider>()).FirstOrDefault(x => x != null && x.gameObject.activeInHierarchy);
        if (slider != null) s.AppendLine($"   loading {slider.value}/{slider.maxValue}");
        s.AppendLine("   buttons: " + string.Join(" ", Buttons().Select(b => "[" + b.name + "]")));
        var head = Head();
        if (head == null) return s.ToString();
        var count = head.transform.Find("CountText").GetComponent<TextMeshPro>();
        float z = head.transform.position.z;
        s.AppendLine($"   snake: {count.text} balls, z {z:F1}, angle {head.transform.eulerAngles.z:F1}");
        var rings = GameObject.Find("Rings");
        // Elements up to one unit behind the head still count, so a ring the head is passing stays
        // listed; the rest are sorted by z.
        var ahead = rings.transform.Cast<Transform>().Where(e => e.position.z > z - 1).OrderBy(e => e.position.z).ToList();
        if (ahead.Count == 0) return s.ToString();
        float ringZ = ahead[0].position.z;
        var elements = ahead.Where(e => e.position.z == ringZ).OrderBy(e => e.eulerAngles.z).Select(e =>
        {
            // Ring elements keep their tag and number on their first child; an element without
            // children, such as SpeedUp, carries them itself.
            var body = e.childCount > 0 ? e.GetChild(0) : e;
            var number = body.Find("CountText")?.GetComponent<TextMeshPro>();
            return $"{body.tag} {e.eulerAngles.z:F1}" + (number != null ? $" ({number.text})" : string.Empty);
        });
        // With the head at z 10 and the ring at 14.5 this prints 4.5 ahead; while the head passes
        // a ring the value goes negative but stays above -1.
        s.AppendLine($"   next ring at z {ringZ:F1} ({ringZ - z:F1} ahead): " + string.Join(", ", elements));
        return s.ToString();
    }
}
