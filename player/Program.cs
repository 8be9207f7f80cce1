// The start: loads the first scene, OpenAni, and reads the player's commands from standard input,
// one a line (tap NAME, touch, drag DX DY, back, wait SECONDS, show, quit). After each command it runs one
// second of frames and prints the screen. It holds no game logic. NAME is a handler as "Script.Method",
// "Object.Method" (the object's name) or a unique "Method", or the name of a button object; touch
// taps the screen itself, on no button.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    static readonly Assembly Game = typeof(OpenAni).Assembly;

    public static int Main(string[] args)
    {
        string save = "save";
        int seed = 1;
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--save") save = args[i + 1];
            if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
        }
        LocalServices.Start();
        Host.Boot(save, Game, seed);
        Host.LoadFirstScene("OpenAni");
        Host.Run(1);
        Console.WriteLine(Screen());
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit") { Console.WriteLine("(quit)"); return 0; }
            string error = Command(line);
            if (error != null) Console.WriteLine(error);
            if (!Host.QuitRequested) Console.WriteLine(Screen());
        }
        Console.WriteLine(Host.QuitRequested ? "(the game has quit)" : "(end of input)");
        return 0;
    }

    /// <summary>Runs one command and one second of frames; an error message or null.</summary>
    public static string Command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string error = null;
        switch (words[0])
        {
            case "tap":
                if (words.Length < 2) return "usage: tap NAME";
                error = Tap(words[1]);
                break;
            case "drag":
                if (words.Length < 3) return "usage: drag DX DY";
                Drag(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "touch":
                Input.PressMouse(Input.mousePosition);
                Host.Frame();
                Input.ReleaseMouse();
                break;
            case "back":
                Input.PressKey(KeyCode.Escape);
                Host.Frame();
                Input.ReleaseKey(KeyCode.Escape);
                break;
            case "wait":
                Host.Run(words.Length > 1 ? float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) : 1);
                return null;
            case "show":
                return null;
            default:
                return "unknown command: " + words[0] + " (tap NAME, touch, drag DX DY, back, wait SECONDS, show, quit)";
        }
        Host.Run(1);
        return error;
    }

    /// <summary>Presses and releases the mouse and calls the handler, as a wired button would.</summary>
    static string Tap(string name)
    {
        var all = Handlers();
        var found = all.Where(h => !h.Key.StartsWith("@") && (h.Key == name || h.Key.EndsWith("." + name))).ToList();
        if (found.Count == 0) found = all.Where(h => h.Key == "@" + name).ToList();
        if (found.Count == 0)
        {
            // A button object of that name: clicked as the engine would (an inactive or locked one does nothing).
            var button = Host.AllObjects().Where(g => g.activeInHierarchy && g.name == name).Select(g => g.GetComponent<UnityEngine.UI.Button>()).FirstOrDefault(b => b != null);
            if (button == null) return "nothing to tap: " + name;
            found.Add(new KeyValuePair<string, Action>(name, () => button.OnPointerClick(null)));
        }
        if (found.Select(h => h.Key).Distinct().Count() > 1)
            return "which one? " + string.Join(", ", found.Select(h => h.Key).Distinct());
        KeyValuePair<string, Action> handler = found.Last();
        Vector3 at = Input.mousePosition;
        Input.PressMouse(at, true);
        Host.Frame();
        Input.ReleaseMouse();
        try { handler.Value(); }
        catch (Exception x) { Exception e = x is TargetInvocationException ? x.InnerException : x; Host.Errors.Add(e); Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + e.StackTrace.Split(new[] { "\n" }, StringSplitOptions.None)[0]); }
        Host.Frame();
        return null;
    }

    static void Drag(float dx, float dy)
    {
        Vector3 from = Input.mousePosition;
        Input.PressMouse(from);
        Host.Frame();
        const int steps = 5;
        for (int i = 1; i <= steps; i++)
        {
            Input.MoveMouse(from + new Vector3(dx * i / steps, dy * i / steps, 0));
            Host.Frame();
        }
        Input.ReleaseMouse();
        Host.Frame();
    }

    /// <summary>The public parameterless void methods of the active scripts, as "Script.Method".</summary>
    public static List<KeyValuePair<string, Action>> Handlers(bool onlyButtons = false)
    {
        var list = new List<KeyValuePair<string, Action>>();
        foreach (MonoBehaviour mb in Host.Behaviours())
        {
            if (mb.GetType().Assembly != Game) continue;
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.GetParameters().Length != 0 || m.ReturnType != typeof(void) || m.DeclaringType.Assembly != Game || m.IsSpecialName) continue;
                if (onlyButtons && !m.Name.StartsWith("OnClick", StringComparison.OrdinalIgnoreCase)) continue;
                list.Add(new KeyValuePair<string, Action>(mb.GetType().Name + "." + m.Name, () => m.Invoke(mb, null)));
                // "@Object.Method": tapped only by its whole name.
                if (!onlyButtons) list.Add(new KeyValuePair<string, Action>("@" + mb.gameObject.name + "." + m.Name, () => m.Invoke(mb, null)));
            }
        }
        return list;
    }

    /// <summary>The scene's name, the active texts and buttons, the music and the handlers that can be tapped.</summary>
    public static string Screen()
    {
        var s = new System.Text.StringBuilder();
        s.AppendLine("=== scene " + Host.SceneName + "  (t=" + Time.unscaledTime.ToString("0.0") + "s)");
        foreach (GameObject go in Host.AllObjects())
        {
            if (!go.activeInHierarchy) continue;
            var text = go.GetComponent<UnityEngine.UI.Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) s.AppendLine("  [" + go.name + "] " + text.text.Replace("\n", " / "));
        }
        var buttons = Host.AllObjects().Where(g => g.activeInHierarchy && g.GetComponent<UnityEngine.UI.Button>() != null).Select(g =>
        {
            var image = g.GetComponent<UnityEngine.UI.Image>();
            bool gray = image != null && image.material != null && image.material.shader != null && image.material.shader.name == "Hidden/Gray";
            return g.name + (gray ? " (grayed)" : "");
        }).ToList();
        if (buttons.Count > 0) s.AppendLine("  buttons: " + string.Join(", ", buttons));
        AudioSource music = BGMPlayer.GetAudioSource();
        if (music != null && music.clip != null) s.AppendLine("  music: " + music.clip.name + (music.isPlaying ? " (playing)" : " (stopped)"));
        var taps = Handlers(true).Select(h => h.Key).Distinct().ToList();
        if (taps.Count > 0) s.AppendLine("  tap: " + string.Join(", ", taps));
        return s.ToString().TrimEnd();
    }
}
