// The start: does the engine's part (boot, frames, input) and reads the player's commands from standard input.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Boots the engine with the assembly that holds ApplicationSession and runs one frame before
    /// the first command is read; the loop stops at end of input or once the engine reports it has
    /// quit.
    /// </summary>
    public static void Main()
    {
        EngineLoop.Boot(typeof(ApplicationSession).Assembly);
        EngineLoop.RunFrame();
        string line;
        while (!EngineLoop.HasQuit && (line = Console.ReadLine()) != null)
        {
            // The line splits into at most three words, so the third keeps any spaces: "option
            // Name two words" gives the value "two words".
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                Run(words[0], words.Length > 1 ? words[1] : null, words.Length > 2 ? words[2] : null);
            }
            catch (Exception e)
            {
                // A failing command only prints its message after "!", and the next line is still
                // read.
                Console.WriteLine($"! {e.Message}");
            }
        }
        EngineLoop.Quit();
    }

    private static void Run(string command, string argument, string value)
    {
        switch (command)
        {
            case "wait":
                // Parsed with the invariant culture, so "0.5" reads the same on every machine;
                // "wait" alone passes 0.
                EngineLoop.Run(float.Parse(argument ?? "0", System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "show":
                // With a path, only that object is shown; Find throws if it is missing or
                // inactive.
                var roots = argument == null ? EngineLoop.Roots() : new[] { Find(argument) };
                foreach (var root in roots) Show(root, 0);
                break;
            case "click":
                Send<IPointerClickHandler>(argument, h => h.OnPointerClick(new PointerEventData(null)));
                break;
            case "down":
                Send<IPointerDownHandler>(argument, h => h.OnPointerDown(new PointerEventData(null)));
                break;
            case "up":
                // The simulated left button is released before the handlers run, so code that
                // polls Input sees it up.
                Input.ReleaseMouseButton(0);
                Send<IPointerUpHandler>(argument, h => h.OnPointerUp(new PointerEventData(null)));
                break;
            case "back":
                Input.PressKey(KeyCode.Escape);
                // The frame lets code that polls the key see the Escape press.
                EngineLoop.RunFrame();
                break;
            case "option":
                Option(argument, value);
                break;
            case "quit":
                EngineLoop.Quit();
                break;
            default:
                Console.WriteLine($"! unknown command {command}");
                break;
        }
    }

    private static GameObject Find(string path) =>
        GameObject.Find(path) ?? throw new ArgumentException($"no active object at {path}");

    /// <summary>
    /// Hands the pointer event to every handler on the object, then runs a frame so that it takes effect. An object
    /// whose colliders are all disabled is not hit, as the engine's raycast does not hit it.
    /// </summary>
    private static void Send<T>(string path, Action<T> send)
    {
        var target = Find(path);
        var colliders = target.GetComponents<Collider>();
        // An object with no colliders at all still receives the event; only one whose colliders
        // are all disabled is refused.
        if (colliders.Length > 0 && !colliders.Any(c => c.enabled)) throw new ArgumentException($"nothing to hit at {path}");
        // Every component implementing T gets the event, in component order, before the single
        // frame runs.
        foreach (var handler in target.GetComponents<T>()) send(handler);
        EngineLoop.RunFrame();
    }

    /// <summary>The active objects under the root, one a line, with their texts and whether their buttons work.</summary>
    private static void Show(GameObject go, int depth)
    {
        // Skipping an inactive object also skips its whole subtree.
        if (!go.activeInHierarchy) return;
        var line = new string(' ', depth * 2) + go.name;
        foreach (var text in go.GetComponents<Text>()) line += $" \"{text.text}\"";
        foreach (var text in go.GetComponents<TMPro.TMP_Text>()) line += $" \"{text.text}\"";
        foreach (var selectable in go.GetComponents<Selectable>())
            line += $" [{selectable.GetType().Name}{(selectable is Toggle toggle && toggle.isOn ? " on" : "")}{(selectable.IsInteractable() ? "" : " off")}]";
        Console.WriteLine(line);
        foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
    }

    /// <summary>The debug panel's work: a property of SROptions is read or set, a method is run.</summary>
    private static void Option(string name, string value)
    {
        var options = SROptions.Current;
        // A null name looks up "", which matches no property or method, so it ends in the error
        // that lists the options.
        var property = typeof(SROptions).GetProperty(name ?? "");
        if (property != null)
        {
            if (value != null)
                property.SetValue(options, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value));
            Console.WriteLine($"{name} = {property.GetValue(options)}");
        }
        else
        {
            // Only public parameterless instance methods can be run; the error lists all public
            // properties and declared parameterless methods, leaving out property accessors
            // through IsSpecialName.
            var method = typeof(SROptions).GetMethod(name ?? "", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null)
                ?? throw new ArgumentException($"no option {name}; options: " + string.Join(", ",
                    typeof(SROptions).GetProperties().Select(p => p.Name).Concat(typeof(SROptions).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(m => !m.IsSpecialName && m.GetParameters().Length == 0).Select(m => m.Name))));
            method.Invoke(options, null);
        }
        // The frame runs after reading, setting or invoking, so the next "show" reflects the
        // change.
        EngineLoop.RunFrame();
    }
}
