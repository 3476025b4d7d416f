// The host's part (Unity's player and inspector): builds the scene, runs the player loop, and turns each line of standard
// input into a UI event. `dotnet run --project example -- brarodex` runs the BRARODEX library's example instead.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the scene from standard input. It builds the scene around the loopback game server and
/// runs the InitializeOnLoad methods, then reads one command per line until input ends or
/// Application.quitting fires. A command either runs the player loop (wait), feeds the Input stub
/// (key, axis), prints the visible hierarchy (screen), or opens an object's inspector and can click
/// one of its buttons (inspect). Any other command calls a public method, or sets a public
/// property, on a component found by reflection, as a UnityEvent would. After every command except
/// wait and screen, PlayerLoop.Run(0.1f) is called so the effects play out before the next line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The explicit parses already pass InvariantCulture, but the interpolated numbers in Dump
        // (alpha, slider value, colour) use the current culture. Setting it keeps "0.5" from
        // printing as "0,5" on other locales.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Contains("brarodex"))
        {
            BrarodexExample.Run();
            return;
        }

        Application.companyName = "BramedexGameDeveloper";
        bool quit = false;
        // The handler only sets the flag. The loop tests it before reading the next line, so lines
        // after a quit are never read.
        Application.quitting += () => quit = true;
        // The using declaration closes the server's listener when Main returns. Accounts live in
        // server-users.json beside the program, so they outlast a run.
        using var server = new Backend.GameServer(System.IO.Path.Combine(AppContext.BaseDirectory, "server-users.json"));
        Console.WriteLine($"game server stand-in on {server.Address}");
        GameScene.Build(server.Address);
        PlayerLoop.RunInitializeOnLoadMethods(typeof(SROptions).Assembly);
        PlayerLoop.Run(0.2f);

        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // The split stops at three words, so the third keeps its spaces: "Title text Hello
            // there" gives ["Title", "text", "Hello there"].
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without being echoed and without
            // running the loop.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                // Expects a number as the second word. Like screen, it uses continue and so skips
                // the extra 0.1 run below.
                case "wait":
                    PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    continue;
                case "key":
                    // Matching ignores case, so "key escape" presses KeyCode.Escape. An unknown
                    // name only prints a message, and the loop still runs afterwards.
                    if (Enum.TryParse(words[1], true, out KeyCode key)) Input.PressKey(key);
                    else Console.WriteLine($"no key '{words[1]}'");
                    break;
                case "axis":
                    Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "screen":
                    Console.Write(Screen());
                    continue;
                case "inspect":
                    // The optional third word names the inspector button to click, and may contain
                    // spaces.
                    Inspect(words[1], words.Length > 2 ? words[2] : null);
                    break;
                default:
                    // The first word is an object name, the second a member and the third its one
                    // argument: "Volume value 0.5" sets the slider's value property.
                    Call(words[0], words.Length > 1 ? words[1] : null, words.Length > 2 ? words[2] : null);
                    break;
            }
            PlayerLoop.Run(0.1f);
        }
        Console.WriteLine(quit ? "Application.Quit: the game ends" : "end of input");
    }

    /// <summary>
    /// GameObject.Find only sees objects that are active in the hierarchy, so inactive targets are
    /// reported as missing.
    /// </summary>
    private static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (!found) Console.WriteLine($"no active object '{name}'");
        return found;
    }

    /// <summary>What a UnityEvent does: calls a public method of a component of the object, or sets a property.</summary>
    private static void Call(string objectName, string member, string argument)
    {
        GameObject target = Find(objectName);
        // An object named without a member is found and then left alone, with no message.
        if (!target || member == null) return;
        Selectable selectable = target.GetComponent<Selectable>();
        // A non-interactable Selectable blocks every member of every component on the object, as a
        // greyed-out control ignores clicks.
        if (selectable && !selectable.interactable)
        {
            Console.WriteLine($"'{objectName}' is not interactable");
            return;
        }
        // Components are tried in the order they were added, and the first one with a match wins.
        // A component with neither a method nor a property falls through to the next.
        foreach (Component component in target.GetComponents<Component>())
        {
            Type type = component.GetType();
            // Methods are matched only by name and parameter count. With two overloads of the same
            // count, the first one GetMethods returns is used.
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == member && m.GetParameters().Length == (argument == null ? 0 : 1));
            PropertyInfo property = type.GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
            try
            {
                if (method != null)
                {
                    // Static methods are invoked without a target. Convert runs inside this try,
                    // but only TargetInvocationException is caught, so a value it cannot parse
                    // throws out of Call.
                    method.Invoke(method.IsStatic ? null : component, argument == null ? null : new[] { Convert(argument, method.GetParameters()[0].ParameterType) });
                    return;
                }
                // On one component a method wins over a property of the same name, and a property
                // is only set when an argument is given.
                if (property?.SetMethod != null && argument != null)
                {
                    property.SetValue(component, Convert(argument, property.PropertyType));
                    return;
                }
            }
            catch (TargetInvocationException e)
            {
                // Logs the exception thrown inside the invoked member rather than the reflection
                // wrapper, then stops without trying other components.
                Debug.LogException(e.InnerException);
                return;
            }
        }
        Console.WriteLine($"'{objectName}' has no public method or property '{member}'" + (argument == null ? "" : " taking one value"));
    }

    /// <summary>
    /// Picks the conversion by target type, in order: strings pass through, enums parse ignoring
    /// case, primitives use ChangeType with the invariant culture ("0.5" to 0.5f), and anything
    /// else needs a constructor taking one string.
    /// </summary>
    private static object Convert(string value, Type type)
    {
        if (type == typeof(string)) return value;
        if (type.IsEnum) return Enum.Parse(type, value, true);
        if (type.IsPrimitive) return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        return Activator.CreateInstance(type, value);
    }

    private static void Inspect(string objectName, string button)
    {
        GameObject target = Find(objectName);
        if (!target) return;
        // Only MonoBehaviours are inspected. The loop stops after the first inspector whose output
        // shows the click, so one command clicks at most one button.
        foreach (MonoBehaviour component in target.GetComponents<Component>().OfType<MonoBehaviour>())
        {
            string drawn = InspectorWindow.Show(button, component);
            Console.Write(drawn);
            if (drawn.Contains("clicked [")) break;
        }
    }

    /// <summary>What a player would see: each active object with its text, sprite, alpha, state and the selection.</summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        // FindObjectsOfType defaults to active objects, and keeping only parentless ones gives
        // each root once; Dump then walks down from there.
        foreach (GameObject root in Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.transform.parent == null))
            Dump(root, 0, text);
        return text.ToString();
    }

    /// <summary>Writes the object if it or an active child shows something.</summary>
    private static bool Dump(GameObject go, int depth, StringBuilder text)
    {
        // An inactive object and its whole subtree are left out.
        if (!go.activeInHierarchy) return false;
        var line = new StringBuilder();
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                // Newlines are escaped so each object stays on one line, and disabled text
                // components are left out.
                case TMP_Text t when t.enabled: line.Append($" \"{t.text?.Replace("\n", "\\n")}\""); break;
                case Image i: line.Append($" [image {(i.sprite ? i.sprite.name : "none")}, {i.color}]"); break;
                case SpriteRenderer r: line.Append($" [sprite {(r.sprite ? r.sprite.name : "none")}, alpha {r.color.a:0.##}]"); break;
                case Slider s: line.Append($" [value {s.value:0.##}]"); break;
                case AudioSource a when a.isPlaying: line.Append($" [playing {a.clip?.name}]"); break;
            }
            // Runs for every component, apart from the switch, so a non-interactable Slider shows
            // both its value and the marker.
            if (c is Selectable sel && !sel.interactable) line.Append(" (not interactable)");
        }
        if (EventSystem.current && EventSystem.current.currentSelectedGameObject == go) line.Append(" <selected>");
        var children = new StringBuilder();
        bool shows = line.Length > 0;
        foreach (Transform child in go.transform) shows |= Dump(child.gameObject, depth + 1, children);
        // An object with nothing of its own is still written when a descendant shows something, so
        // the path stays visible. A bare root "Canvas" with a child "Title" showing "Hi" prints
        // "Canvas", then "  Title "Hi"", indented two spaces per depth.
        if (shows) text.Append(new string(' ', depth * 2)).Append(go.name).Append(line).AppendLine().Append(children);
        return shows;
    }
}
