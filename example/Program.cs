// The start: plays Unity's part for the game. It builds the scene (src/MainScene.cs), runs the
// frame loop and reads commands from standard input, one a line, delivering clicks as Unity's
// event system would:
//   call Type[#i] Method [args]   calls Method of the i-th active component of that type
//   list Type                     those components, numbered, with their object's path
//   mouse X Y                     sets Input.mousePosition
//   wait S                        runs S seconds of frames
//   show                          prints every active Text as path: text
// Logged errors are printed as they happen.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        // Climbs parent directories until one holds data/Resources/ItemInfo.txt. If none does, it
        // stops at the filesystem root.
        string dir = Directory.GetCurrentDirectory();
        while (!File.Exists(Path.Combine(dir, "data", "Resources", "ItemInfo.txt")) && Path.GetDirectoryName(dir) != null)
            dir = Path.GetDirectoryName(dir);
        Application.dataPath = Path.Combine(dir, "data");
        Application.logMessageReceived += (message, stack, type) =>
        {
            // Only errors and exceptions are echoed. The stack trace goes on its own line and is
            // left off when it is empty.
            if (type == LogType.Error || type == LogType.Exception) Console.WriteLine("error: " + message + (stack == "" ? "" : "\n" + stack));
        };
        MainScene.Build();
        // One frame runs before "ready", so the scene's start-up code has finished when the first
        // command arrives.
        Host.Frame();
        Console.WriteLine("ready");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Lines starting with # are skipped as comments.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            // Reflection wraps a thrown exception, so the inner message is shown when there is
            // one. A missing argument word also ends here, as an index error.
            try { Run(words); }
            catch (Exception e) { Console.WriteLine("? " + (e.InnerException ?? e).Message); }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "call":
                Call(Find(words[1]), words[2], words.Skip(3).ToArray());
                // One frame follows the call so its effects are visible to the next command.
                Host.Frame();
                break;
            case "list":
                var all = Components(words[1]);
                for (int i = 0; i < all.Length; i++) Console.WriteLine("#" + i + " " + PathOf(all[i].transform));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Host.Frame();
                break;
            case "wait":
                Host.Run(float.Parse(words[1]));
                break;
            case "show":
                foreach (var t in Host.Behaviours.OfType<Text>().Where(t => t.isActiveAndEnabled && t.text != ""))
                    Console.WriteLine(PathOf(t.transform) + ": " + t.text);
                break;
            default:
                Console.WriteLine("? commands: call, list, mouse, wait, show");
                break;
        }
    }

    static MonoBehaviour[] Components(string typeName) =>
        Host.Behaviours.Where(b => b.gameObject.activeInHierarchy && Named(b.GetType(), typeName)).ToArray();

    static bool Named(Type t, string name)
    {
        // Matches the type or any base class by simple name, so a base class name also lists every
        // subclass.
        for (; t != null; t = t.BaseType) if (t.Name == name) return true;
        return false;
    }

    static MonoBehaviour Find(string spec)
    {
        string[] parts = spec.Split('#');
        var all = Components(parts[0]);
        // Without #i the first match is taken. list numbers components the same way, since both go
        // through Components.
        int index = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        if (index >= all.Length) throw new Exception("no active " + spec);
        return all[index];
    }

    static void Call(MonoBehaviour target, string name, string[] args)
    {
        // Picks the first method of that name whose parameters past the given words are all
        // optional. Among overloads, GetMethods order decides.
        MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(x => x.Name == name && x.GetParameters().Length >= args.Length
                                 && x.GetParameters().Skip(args.Length).All(p => p.IsOptional));
        if (m == null) throw new Exception("no method " + name + " with " + args.Length + " arguments");
        var ps = m.GetParameters();
        // Parameters beyond the given words take their declared defaults.
        object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        object result = m.Invoke(target, values);
        if (m.ReturnType != typeof(void)) Console.WriteLine(result);
    }

    static object Convert(string arg, Type type)
    {
        if (type == typeof(PointerEventData))
        {
            string[] xy = arg.Split(',');
            // "x,y" becomes the delta of a new pointer event.
            return new PointerEventData(null) { delta = new Vector2(float.Parse(xy[0]), float.Parse(xy[1])) };
        }
        if (type.IsEnum) return Enum.Parse(type, arg);
        return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
