// The host's typed commands: each drives the engine stand-in's input and frames, then prints the
// screen of the last frame.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the game from text: the constructor resets the engine with a prefs path, sends its log
/// lines into a buffer, registers the scenes, loads scene 0 and runs ten frames. Execute turns each
/// typed line into mouse, key, finger, tilt or screen-size input and runs frames so the game sees
/// each press and each release on separate frames. Most commands return the log gathered since the
/// last Flush and then the Screen dump. Done stops every frame loop once quit is set or the engine
/// asks to quit.
/// </summary>
public class Host
{
    /// <summary>
    /// Holds engine log lines until Flush drains them, so each reply carries only what its own
    /// command caused.
    /// </summary>
    readonly StringBuilder output = new StringBuilder();
    bool quit;

    public bool Done => quit || Engine.QuitRequested;

    public Host(string prefsPath, bool onPC = true)
    {
        Engine.Reset(prefsPath);
        Engine.Log = line => output.AppendLine(line);
        Scenes.Register(onPC);
        Engine.LoadScene(0);
        Frames(10);
    }

    /// <summary>
    /// Rounds seconds to whole frames and never returns fewer than one: at a frame time of 0.02 s,
    /// 0.5 s gives 25 frames, and 0.004 s rounds to 0 and is raised to 1.
    /// </summary>
    public static int ToFrames(float seconds) => Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));

    public void Frames(int count)
    {
        // Stops early once Done turns true; a count of zero or less runs nothing.
        for (int i = 0; i < count && !Done; i++) Engine.Frame();
    }

    // What the engine printed since the last call.
    public string Flush()
    {
        string text = output.ToString();
        output.Clear();
        return text;
    }

    /// <summary>
    /// Invariant culture makes "1.5" parse the same under any locale; a malformed number throws.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// The pointer goes down for one frame here, and Release lifts it on the next, so a click spans
    /// two frames.
    /// </summary>
    void Press(Vector2 point)
    {
        Engine.Mouse(point);
        Frames(1);
    }

    void Release()
    {
        Engine.Mouse(null);
        Frames(1);
    }

    /// <summary>
    /// Key names match KeyCode ignoring case, so "space" works; an unknown name throws.
    /// </summary>
    void Hold(string key, bool down) => Engine.Hold((KeyCode)Enum.Parse(typeof(KeyCode), key, true), down);

    public string Execute(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        // Keeps the text after the command with its inner spaces, so click can match labels that
        // have several words.
        string rest = line.Trim().Substring(w[0].Length).Trim();
        switch (w[0])
        {
            case "screen": break;
            case "click":
                // Only an enabled Button or RepeatButton whose text equals rest exactly, case
                // included, can be clicked, and the first one in screen order is used.
                ScreenItem button = Engine.Screen.FirstOrDefault(i => (i.Kind == "Button" || i.Kind == "RepeatButton") && i.Enabled && i.Text == rest);
                if (button == null) return Flush() + $"no enabled button \"{rest}\" on the screen\n";
                // Presses the rect's centre: x 100, y 40, 80 wide and 20 high gives (140, 50).
                Press(new Vector2(button.Rect.x + button.Rect.width / 2, button.Rect.y + button.Rect.height / 2));
                Release();
                break;
            case "clickat": Press(new Vector2(F(w[1]), F(w[2]))); Release(); break;
            case "press": Hold(w[1], true); Frames(1); Hold(w[1], false); Frames(1); break;
            case "hold": Hold(w[1], true); Frames(ToFrames(F(w[2]))); Hold(w[1], false); Frames(1); break;
            case "down": Hold(w[1], true); Frames(1); break;
            case "up": Hold(w[1], false); Frames(1); break;
            case "wait": Frames(ToFrames(F(w[1]))); break;
            case "drag":
                Vector2 from = new Vector2(F(w[1]), F(w[2])), to = new Vector2(F(w[3]), F(w[4]));
                Press(from);
                // Ten steps, each one frame, a tenth of the way each: from (0,0) to (100,50), step
                // 3 is at (30,15) and step 10 ends exactly on the target.
                for (int i = 1; i <= 10; i++)
                {
                    Engine.Mouse(from + new Vector2((to.x - from.x) * i / 10, (to.y - from.y) * i / 10));
                    Frames(1);
                }
                Release();
                break;
            case "touch":
                // One finger a triple of X Y SECONDS, all held at once.
                int longest = 0;
                // Reads the words in threes from w[1] and drops an incomplete trailing triple;
                // with no triples, longest stays 0 and no frame runs.
                for (int i = 1; i + 2 < w.Length; i += 3)
                {
                    int frames = ToFrames(F(w[i + 2]));
                    Engine.Finger(new Vector2(F(w[i]), F(w[i + 1])), frames);
                    longest = Math.Max(longest, frames);
                }
                Frames(longest);
                break;
            case "tilt": Engine.Tilt = new Vector3(F(w[1]), 0, 0); Frames(1); break;
            // Fractional sizes are truncated, and the one frame lets the game see the new size.
            case "size": UnityEngine.Screen.width = (int)F(w[1]); UnityEngine.Screen.height = (int)F(w[2]); Frames(1); break;
            // Runs no frame and prints no screen, only every stored key = value pair.
            case "prefs": return Flush() + string.Join("", PlayerPrefs.All.Select(kv => $"{kv.Key} = {kv.Value}\n"));
            // Returns with no screen; Done now stops Frames and the caller's read loop.
            case "quit": quit = true; return Flush();
            default: return Flush() + $"unknown command \"{w[0]}\"\n";
        }
        return Flush() + Screen();
    }

    public string Screen()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine($"--- scene {SceneManager.GetActiveScene().buildIndex}, {Time.time:F2} s ---");
        foreach (ScreenItem i in Engine.Screen)
        {
            // CRLF breaks in an item's text become " | " so each item stays on one line.
            s.Append($"{i.Kind,-12} \"{i.Text.Replace("\r\n", " | ")}\" {i.Rect}");
            if (!i.Enabled) s.Append(" disabled");
            // A colour is printed only when it differs from opaque white.
            if (i.Color.r != 1 || i.Color.g != 1 || i.Color.b != 1 || i.Color.a != 1) s.Append(" " + i.Color);
            s.AppendLine();
        }
        // An instantiated player carries the "(Clone)" suffix; when none exists, the rider lines
        // are left out.
        GameObject player = GameObject.Find("PlayerPfb(Clone)");
        if (player)
        {
            PlayerScript ps = player.GetComponent<PlayerScript>();
            Animator anim = player.transform.Find("SaltoObj/TurnObj/NewSkateboard3").GetComponent<Animator>();
            SoundScript sound = player.transform.Find("Sounds").GetComponent<SoundScript>();
            s.Append($"[rider] at {player.transform.position} heading {player.transform.eulerAngles.y:F0} speed {ps.Speed:F1} grounded {ps.Grounded} state {anim.CurrentState}");
            // The balance meter's needle, -1 to 1, while the meter is shown.
            GameObject needle = GameObject.Find("BalanceFront");
            // Maps the needle's local y angle to a balance value: 0° gives 180/90 - 2 = 0, 90°
            // gives 270/90 - 2 = 1, 270° gives 450 % 360 / 90 - 2 = -1. With no needle, this only
            // ends the rider line.
            s.AppendLine(needle ? $" balance {(needle.transform.localEulerAngles.y + 180) % 360 / 90 - 2:F2}" : "");
            s.AppendLine($"[sound] rolling {(sound.DriveSource.isPlaying ? "playing" : "paused")} volume {sound.DriveSource.volume:F2}, slide {(sound.SlideSource.isPlaying ? "playing" : "stopped")}");
        }
        return s.ToString();
    }
}
