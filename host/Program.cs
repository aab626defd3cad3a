// The start: plays the Unity player's part. Builds the scene, runs frames and reads typed commands from standard input.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Takes the first argument as the scene to start in, or TitleScene when there is none. It then
    /// reads one command per line until input ends, a bare quit line arrives or
    /// PlayerLoop.QuitRequested is set. Each command's result or error is printed on its own line,
    /// and the exit code is always 0.
    /// </summary>
    public static int Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "TitleScene");
        string line;
        // QuitRequested is tested before ReadLine, so once a command has asked to quit, no further
        // line is read.
        while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit") break;
            if (line.Length == 0) continue;
            // Methods run through reflection in Call throw a TargetInvocationException that wraps
            // the real one, so the inner exception's message is printed when there is one.
            try { Console.WriteLine(Command(line)); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
        // Quit is called here only when no command has already requested it, so it is called at
        // most once from this loop.
        if (!PlayerLoop.QuitRequested) PlayerLoop.Quit();
        return 0;
    }

    /// <summary>Registers the scenes, points the data folder and loads the first scene.</summary>
    public static void Start(string scene)
    {
        // GAME_DATA_DIR wins when it is set; otherwise the folder is "data" resolved against the
        // current working directory.
        PlayerLoop.UseDataFolder(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? System.IO.Path.GetFullPath("data"));
        Scenes.Register();
        SceneManager.LoadScene(scene);
        // One frame runs right after the load, so the scene has been stepped once before the first
        // command is read.
        PlayerLoop.Frame();
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Command(string line)
    {
        // The line splits at its first space into the command and the rest, which keeps any
        // further spaces. For example, "call WorldMap.Show 2" gives command "call" and rest
        // "WorldMap.Show 2". Command words are matched case-sensitively.
        var parts = line.Split(new[] { ' ' }, 2);
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            // The seconds are parsed with the invariant culture, so "wait 1.5" always uses a dot
            // as the decimal point.
            case "wait": PlayerLoop.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); return "ok";
            // Every key press and release is followed by exactly one frame, so game code sees the
            // key state change within that frame.
            case "key": InputFeed.Press(Key(rest)); PlayerLoop.Frame(); return "ok";
            case "up": InputFeed.Release(Key(rest)); PlayerLoop.Frame(); return "ok";
            case "tap":
                var go = Find(rest);
                var button = go.GetComponent<Button>();
                var trigger = go.GetComponent<EventTrigger>();
                // A Button takes priority over an EventTrigger on the same object, and the
                // activeInHierarchy check applies only to the EventTrigger path.
                if (button != null) button.Press();
                else if (trigger != null && go.activeInHierarchy)
                {
                    // A touch on an element wired through an EventTrigger: down, up, click.
                    var touch = new PointerEventData(null);
                    trigger.OnPointerDown(touch);
                    trigger.OnPointerUp(touch);
                    trigger.OnPointerClick(touch);
                }
                else return "no button on " + rest;
                // A frame always runs after a successful tap, whichever path handled it.
                PlayerLoop.Frame();
                return "ok";
            case "call": return Call(rest);
            case "show": return Show(rest);
            default: return "unknown command: " + parts[0];
        }
    }

    /// <summary>
    /// Key names are matched case-insensitively, so "key space" and "key Space" both give
    /// KeyCode.Space. An unknown name throws, and Main prints that as an error line.
    /// </summary>
    static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

    /// <summary>
    /// Keeps only objects whose scene is valid, so inactive scene objects stay in the list while
    /// objects that belong to no scene are dropped.
    /// </summary>
    static GameObject[] All() => Resources.FindObjectsOfTypeAll<GameObject>().Where(g => g.scene.IsValid()).ToArray();

    /// <summary>The object named NAME, active first; else the object holding a component of that type name.</summary>
    public static GameObject Find(string name)
    {
        var all = All();
        // A match by object name always wins over a match by component type name, even when the
        // named object is inactive and a component holder is active. Within each kind of match,
        // active objects come first, and OrderBy is stable, so ties keep All() order. Null
        // components are skipped so the type-name check never dereferences them.
        var go = all.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault()
            ?? all.Where(g => g.GetComponents<Component>().Any(c => c != null && c.GetType().Name == name))
                  .OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (go == null) throw new Exception("no object " + name);
        return go;
    }

    static string Call(string rest)
    {
        // The target is everything before the first space and the arguments are the
        // space-separated words after it. Because of this, a string argument can never contain a
        // space.
        int space = rest.IndexOf(' ');
        string target = space < 0 ? rest : rest.Substring(0, space);
        string[] args = space < 0 ? new string[0] : rest.Substring(space + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int dot = target.LastIndexOf('.');
        // The split is at the last dot, so in "a.b.Close" the object is "a.b" and the method is
        // "Close". A target without a dot gives -1 here, and Substring then throws.
        string name = target.Substring(0, dot), method = target.Substring(dot + 1);
        var go = Find(name);
        // A component whose type name equals the looked-up name is tried first; the other
        // components follow in GetComponents order.
        foreach (var c in go.GetComponents<Component>().OrderBy(c => c.GetType().Name == name ? 0 : 1))
        {
            var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Count(p => !p.IsOptional) <= args.Length && x.GetParameters().Length >= args.Length);
            if (m == null) continue;
            var ps = m.GetParameters();
            // Parameters beyond the given arguments take their declared default values.
            var values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            var result = m.Invoke(c, values);
            PlayerLoop.Frame();
            // A non-null return value is printed through its ToString, so a method returning 3
            // yields "ok: 3".
            return result == null ? "ok" : "ok: " + result;
        }
        return "no method " + method + " on " + name;
    }

    static object Convert(string arg, Type type)
    {
        // The type checks run in this order. Strings pass through unchanged, enums parse
        // case-insensitively, and GameObject or Component parameters are found by name through
        // Find. Anything else goes through ChangeType with the invariant culture, so "0.5" becomes
        // 0.5f for a float parameter.
        if (type == typeof(string)) return arg;
        if (type.IsEnum) return Enum.Parse(type, arg, true);
        if (type == typeof(GameObject)) return Find(arg);
        if (typeof(Component).IsAssignableFrom(type)) return Find(arg).GetComponent(type);
        return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>The active objects under NAME (the whole scene by default) with their texts.</summary>
    public static string Show(string name)
    {
        var sb = new StringBuilder();
        // With no name given, every active root of every loaded scene is listed. With a name, only
        // the object Find returns is listed, and if that object is inactive the output is just the
        // scene line.
        var roots = name.Length > 0 ? new[] { Find(name) } : All().Where(g => g.transform.parent == null && g.activeInHierarchy).ToArray();
        sb.Append("scene: ").Append(SceneManager.GetActiveScene().name);
        foreach (var r in roots) Show(r.transform, 0, sb);
        return sb.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy) return;
        // Each object takes one line, indented two spaces per depth. For example, a child text
        // reads `  goldText: "100"`, an input field adds [input "..."] and a button adds [button].
        sb.Append('\n').Append(' ', depth * 2).Append(t.name);
        var text = t.GetComponent<Text>();
        // Newlines inside a text are written as \n so each object stays on a single output line.
        if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(": \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        var input = t.GetComponent<InputField>();
        if (input != null) sb.Append(" [input \"").Append(input.text).Append("\"]");
        if (t.GetComponent<Button>() != null) sb.Append(" [button]");
        // An inactive child returns at the top of this method, so nothing below it is printed
        // either.
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, sb);
    }
}
