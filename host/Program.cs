/*
 * Drives the game from typed text. Main picks a save folder and a start scene, and Boot.Start
 * resets Engine, builds prefabs, stages and scene registrations in that order, loads the scene and
 * runs one frame. Each input line then goes to Boot.Command, which fakes input or calls the UI and
 * GameManager, advances frames, and returns an empty string on success or a message to print. The
 * screen command reports the active scene, enabled texts, usable buttons and OnGUI output. During
 * a run it also adds open panels, the menu phase, positions and the active cop count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: boots the "splash" scene (or the one named), then runs the frame loop between typed commands (one a line).
public static class Boot
{
    static readonly string[] buttons = { "Submit", "Cancel", "Handbrake" };

    public static void Start(string dataPath, string scene = "splash")
    {
        // Prefabs and Stages are created before LoadScene because the scene builders read their
        // static fields.
        Engine.Reset(dataPath);
        Prefabs.Create();
        Stages.Create();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    public static string Command(string line)
    {
        // Splitting ignores runs of spaces. arg is the second word, or empty when there is none.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        string arg = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "frames":
                // A missing or non-integer count returns the usage text and runs no frames.
                if (!int.TryParse(arg, out int n)) return "usage: frames N";
                Engine.Frames(n);
                return "";
            case "wait":
                // Parsing uses the invariant culture, so 0.5 reads the same under any locale.
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) return "usage: wait SECONDS";
                Engine.RunSeconds(s);
                return "";
            case "press":
            case "hold":
            case "release":
                // The case-insensitive match returns the canonical spelling, so "press submit"
                // sets Submit.
                string b = Array.Find(buttons, x => x.Equals(arg, StringComparison.OrdinalIgnoreCase));
                if (b == null) return "unknown button '" + arg + "' (Submit, Cancel, Handbrake)";
                // hold and release change the button without running a frame. press sets the
                // button, runs a frame, clears it and runs another, so the game sees one frame
                // down and then one frame up.
                Input.SetButton(b, w[0] != "release");
                if (w[0] == "press")
                {
                    Engine.Frame();
                    Input.SetButton(b, false);
                    Engine.Frame();
                }
                return "";
            case "key":
                // key always taps, using the same two-frame pattern as press, and the name match
                // ignores case.
                if (!Enum.TryParse(arg, true, out KeyCode k)) return "unknown key '" + arg + "'";
                Input.SetKey(k, true);
                Engine.Frame();
                Input.SetKey(k, false);
                Engine.Frame();
                return "";
            case "touch":
                return Touch(arg, w.Length > 2 ? w[2] : null);
            case "click":
                return Click(arg);
            case "resize":
                // resize reads w[1] and w[2] directly, and both must parse as integers.
                if (w.Length < 3 || !int.TryParse(w[1], out int width) || !int.TryParse(w[2], out int height)) return "usage: resize W H";
                UnityEngine.Screen.SetResolution(width, height, true);
                Engine.Frame();
                return "";
            case "focus":
                if (arg != "off" && arg != "on") return "usage: focus off|on";
                Engine.ApplicationFocus(arg == "on");
                Engine.Frame();
                return "";
            case "video":
                if (GameManager.Instance == null) return "no run to reward";
                GameManager.Instance.OpenRewardPanel();
                Engine.Frame();
                return "";
            case "screen":
                return ScreenText();
            case "quit":
                // Main checks this flag before reading the next line, so quit ends the loop.
                Engine.quitRequested = true;
                return "";
            default:
                return "unknown command '" + w[0] + "' (frames, wait, press, hold, release, key, touch, click, resize, focus, video, screen, quit)";
        }
    }

    // A side of the screen, or a touch at screen point X Y (origin bottom-left).
    static string Touch(string side, string y)
    {
        // For example, at 800 x 600 the left touch lands at (200, 300) and the right at (600,
        // 300).
        Vector2 left = new Vector2(UnityEngine.Screen.width * 0.25f, UnityEngine.Screen.height * 0.5f);
        Vector2 right = new Vector2(UnityEngine.Screen.width * 0.75f, UnityEngine.Screen.height * 0.5f);
        switch (side)
        {
            case "left": Input.SetTouches(left); break;
            case "right": Input.SetTouches(right); break;
            case "both": Input.SetTouches(left, right); break;
            case "none": Input.SetTouches(); break;
            default:
                // Any other first word is read as X, with the next word as Y: "touch 100 200"
                // places one touch at (100, 200).
                if (y == null || !float.TryParse(side, NumberStyles.Float, CultureInfo.InvariantCulture, out float px)
                    || !float.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out float py)) return "usage: touch left|right|both|none|X Y";
                Input.SetTouches(new Vector2(px, py));
                break;
        }
        return "";
    }

    static string Click(string name)
    {
        foreach (GameObject go in Engine.SceneObjects())
        {
            // The first object in SceneObjects order that has this name, is active in the
            // hierarchy and has an enabled Button wins. Its onClick is invoked directly, then one
            // frame runs.
            Button b = go.name == name && go.activeInHierarchy ? go.GetComponent<Button>() : null;
            if (b != null && b.enabled)
            {
                b.onClick.Invoke();
                Engine.Frame();
                return "";
            }
        }
        return "no active button named '" + name + "'";
    }

    static string ScreenText()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("scene: ").Append(SceneManager.GetActiveScene().name).Append('\n');
        List<string> buttons = new List<string>();
        foreach (GameObject go in Engine.SceneObjects())
        {
            if (!go.activeInHierarchy) continue;
            Button b = go.GetComponent<Button>();
            if (b != null && b.enabled) buttons.Add(go.name);
            foreach (Text t in go.GetComponents<Text>())
            {
                // Newlines become " | " so each text stays on a single output line.
                if (t.enabled) sb.Append("  ").Append(go.name).Append(": ").Append((t.text ?? "").Replace("\n", " | ")).Append('\n');
            }
        }
        sb.Append("buttons: ").Append(string.Join(" ", buttons)).Append('\n');
        List<string> gui = Engine.RunOnGUI();
        if (gui.Count > 0) sb.Append("gui: ").Append(string.Join(" | ", gui).Replace("\n", " | ")).Append('\n');
        GameManager gm = GameManager.Instance;
        if (gm != null)
        {
            List<string> panels = new List<string>();
            foreach (FieldInfo f in typeof(GameManager).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                // Panels are found by reflection: any GameObject field whose name ends in Menu,
                // such as mainMenu or pauseMenu set by GameScene, is listed while it is active.
                GameObject p = f.FieldType == typeof(GameObject) && f.Name.EndsWith("Menu") ? (GameObject)f.GetValue(gm) : null;
                if (p != null && p.activeInHierarchy) panels.Add(f.Name);
            }
            sb.Append("panels: ").Append(string.Join(", ", panels)).Append('\n');
            sb.Append("phase: ").Append(gm.menuPhase).Append('\n');
            if (gm.player != null) sb.Append(Position("player", gm.player.position));
            GameObject ghost = GameObject.Find("GhostCar");
            // The threshold skips the ghost while it is parked at y -999.
            if (ghost != null && ghost.transform.position.y > -100f) sb.Append(Position("ghost", ghost.transform.position));
            sb.Append("cops: ").Append(gm.activeEnemies.FindAll(c => c != null && c.activeInHierarchy).Count).Append('\n');
        }
        // The trailing newline is dropped because Main's WriteLine adds one.
        return sb.ToString().TrimEnd('\n');
    }

    static string Position(string name, Vector3 v)
    {
        return string.Format(CultureInfo.InvariantCulture, "{0}: {1:F1} {2:F1} {3:F1}\n", name, v.x, v.y, v.z);
    }
}

static class Program
{
    static void Main(string[] args)
    {
        // When the save environment variable is empty or unset, a folder name relative to the
        // working directory is used. GetFullPath makes the path absolute before Engine.Reset
        // receives it.
        string save = Environment.GetEnvironmentVariable("PAKO_SAVE");
        if (string.IsNullOrEmpty(save)) save = "pako-save";
        Boot.Start(Path.GetFullPath(save), args.Length > 0 ? args[0] : "splash");
        string line;
        // The loop stops when quit is requested or input ends, at which point ReadLine returns
        // null.
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            string output = Boot.Command(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
    }
}
