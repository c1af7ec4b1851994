/*
 * The player: plays the host's part of the engine. It registers the scenes, loads "main" (or
 * "guide"), and reads one command a line, running frames of 1/30 s:
 *   wait S | tap X Y | click NAME | drag NAME X1 X2 | back | focus false|true | screen
 * With the arguments `framework TEXT` it runs FrameworkBridge's short example instead.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>Where a press on a UI object lands on the screen: the top-left corner, where the pause button sits.</summary>
    static readonly Vector2 UIPress = new Vector2(0, UnityEngine.Screen.height - 1);

    public static int Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "framework")
        {
            Framework(args.Length > 1 ? args[1] : "");
            return 0;
        }
        Start(args.Length > 0 && args[0] == "guide" ? "guide" : "main");
        bool quit = false;
        Application.quitting += () => quit = true;
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            var reply = Command(line);
            if (reply != null) Console.WriteLine(reply);
        }
        PlayerPrefs.Save();
        return 0;
    }

    public static void Start(string scene)
    {
        Engine.RegisterScene("main", MainScene.Build);
        Engine.RegisterScene("guide", GuideScene.Build);
        Engine.Load(scene);
        Engine.Step();
    }

    static void Framework(string text)
    {
        FrameworkBridge.initializeDelegate();
        FrameworkBridge.GameLoadedHandler loaded = (data, error) =>
            Console.WriteLine(error != null ? "load failed: " + error : "loaded: " + data);
        FrameworkBridge.loadGame(loaded);
        FrameworkBridge.saveGame(text, (success, error) => Console.WriteLine("saved: " + success + (error != null ? " " + error : "")));
        FrameworkBridge.loadGame(loaded);
    }

    /// <summary>Runs one typed command; returns what to print, or null.</summary>
    public static string Command(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return null;
        try
        {
            switch (w[0])
            {
                case "wait": Engine.Run(Number(w[1])); return null;
                case "tap": Press(new Vector2(Number(w[1]), Number(w[2])), null, null); return null;
                case "click":
                    var button = Find<Button>(w[1], out string error);
                    if (button == null) return error;
                    Press(UIPress, button.gameObject, button.onClick.Invoke);
                    return null;
                case "drag": return Drag(w[1], Number(w[2]), Number(w[3]));
                case "back":
                    Engine.KeyDown(KeyCode.Escape); Engine.Step();
                    Engine.KeyUp(KeyCode.Escape); Engine.Step();
                    return null;
                case "focus": Engine.Focus(bool.Parse(w[1])); Engine.Step(); return null;
                case "screen": return Show();
                default: return "unknown command: " + w[0];
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return "bad command: " + line;
        }
    }

    static float Number(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

    /// <summary>A press of one frame and its release on the next; `onPress` runs within the press's frame.</summary>
    static void Press(Vector2 position, GameObject ui, Action onPress)
    {
        Engine.Press(position, ui, onPress);
        Engine.Step();
        Engine.Release();
        Engine.Step();
    }

    static string Drag(string name, float x1, float x2)
    {
        var target = Find<RectTransform>(name, out string error);
        if (target == null) return error;
        float y = UnityEngine.Screen.height / 2f;
        Engine.Press(new Vector2(x1, y), target.gameObject);
        Engine.Step();
        const int moves = 6;
        for (int i = 1; i <= moves; i++)
        {
            Engine.Move(new Vector2(x1 + (x2 - x1) * i / moves, y));
            Engine.Step();
        }
        Engine.Release();
        Engine.Run(1);
        return null;
    }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    /// <summary>The one active component of a type on the object NAME, or whose path ends in NAME.</summary>
    static T Find<T>(string name, out string error) where T : Component
    {
        var found = UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.name == name || PathOf(c.transform).EndsWith("/" + name)).ToList();
        error = found.Count == 0 ? "nothing active named " + name
            : found.Count > 1 ? "several named " + name + ": " + string.Join(", ", found.Select(c => PathOf(c.transform))) : null;
        return found.Count == 1 ? found[0] : null;
    }

    /// <summary>What is shown: each active object under the canvas with its text, and the meteors and planet on the screen.</summary>
    public static string Show()
    {
        var sb = new System.Text.StringBuilder();
        foreach (var canvas in UnityEngine.Object.FindObjectsOfType<Canvas>()) List(canvas.transform, 0, sb);
        var cam = UnityEngine.Object.FindObjectOfType<Camera>();
        foreach (var col in UnityEngine.Object.FindObjectsOfType<SphereCollider>())
        {
            var layer = col.gameObject.layer == MainScene.MeteorLayer ? "meteor" : col.gameObject.layer == MainScene.PlanetLayer ? "planet" : null;
            if (layer == null || cam == null) continue;
            var v = cam.WorldToViewportPoint(col.transform.position);
            sb.AppendLine(layer + " " + col.name + " at " + (int)(v.x * UnityEngine.Screen.width) + " " + (int)(v.y * UnityEngine.Screen.height));
        }
        return sb.ToString().TrimEnd();
    }

    static void List(Transform t, int depth, System.Text.StringBuilder sb)
    {
        var text = t.GetComponent<Text>();
        sb.Append(new string(' ', depth * 2)).Append(t.name);
        if (text != null && text.text != "") sb.Append(": ").Append(text.text);
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) List(t.GetChild(i), depth + 1, sb);
    }
}
