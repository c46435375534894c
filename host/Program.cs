/*
 * Works as a console host: Main boots the runtime on a chosen platform, then reads commands one
 * line at a time and answers each with the text Run returns, or with an error message, so a
 * failing command does not end the loop. Boot resets the runtime, registers prefabs and scenes the
 * first time, and loads room_start. Most commands act on an object found by name and then call
 * Settle, which runs one runtime step so the reply follows the command's effects; Show and Inspect
 * print the state as text.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The start: does the engine's part and takes typed commands, one a line.</summary>
public static class Game
{
    static void Main(string[] args)
    {
        // The word after --platform must name a RuntimePlatform member, e.g. "--platform Android";
        // without the flag the runtime poses as a Linux player.
        int platform = Array.IndexOf(args, "--platform");
        Boot(platform >= 0 ? Enum.Parse<RuntimePlatform>(args[platform + 1]) : RuntimePlatform.LinuxPlayer);
        Console.WriteLine("room_start loaded. Commands: load, wait, click, type, pick, key, hold, stick, join, pause, show, inspect");
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Console.WriteLine(Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>Starts over: no objects, preferences or room; then room_start.</summary>
    public static void Boot(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        Runtime.Reset();
        Application.platform = platform;
        // Registration runs only while no scene is registered, so a repeated Boot reuses the
        // prefabs and scenes of the first.
        if (!SceneManager.scenes.Any())
        {
            Prefabs.Register(Path.Combine(AppContext.BaseDirectory, "Resources", "GameSetting.json"));
            Scenes.Register();
        }
        Run("load room_start");
    }

    /// <summary>The N-th (from 1) active object of that name holding a T.</summary>
    public static T Find<T>(string name, int n = 1) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.name == name).ElementAtOrDefault(n - 1)
        ?? throw new ArgumentException("no active " + name + " with " + typeof(T).Name);

    static string Settle(string done)
    {
        Runtime.Step();
        return done;
    }

    public static string Run(string line)
    {
        // Runs of spaces count as one, and a blank line gives no words, so FirstOrDefault is null
        // and the reply is empty.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture, so "0.5" parses the same under any locale.
        float Number(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        switch (a.FirstOrDefault())
        {
            case null: return string.Empty;
            case "load":
                SceneManager.LoadScene(a[1]);
                // A load runs two steps in all: this one and the one in Settle.
                Runtime.Step();
                return Settle("loaded " + a[1]);
            case "wait":
                Runtime.Run(Number(1));
                return "waited " + a[1] + " s";
            case "click":
                // An optional third word picks among same-named active buttons, counting from 1:
                // "click Play 2" presses the second.
                Find<Button>(a[1], a.Length > 2 ? int.Parse(a[2]) : 1).onClick.Invoke();
                return Settle("clicked " + a[1]);
            case "type":
                // Everything after the field name becomes its text, rejoined with single spaces.
                Find<InputField>(a[1]).text = string.Join(" ", a.Skip(2));
                return Settle("typed into " + a[1]);
            case "pick":
                Find<Dropdown>(a[1]).value = int.Parse(a[2]);
                return Settle("picked " + a[2] + " on " + a[1]);
            case "key":
                Input.Press(Enum.Parse<KeyCode>(a[1]));
                return Settle("pressed " + a[1]);
            case "hold":
                // mousex and mousey set the mouse position, and any other name is held at that
                // value. Nothing steps here, so the input takes effect on the next command that
                // runs the runtime.
                if (a[1] == "mousex") Input.mousePosition.x = Number(2);
                else if (a[1] == "mousey") Input.mousePosition.y = Number(2);
                else Input.Hold(a[1], Number(2));
                return "holding " + a[1] + " at " + a[2];
            case "stick":
                UltimateJoystick stick = Find<UltimateJoystick>(a[1]);
                // With x and y the stick is touched at that axis; with fewer words it is let go.
                if (a.Length > 3) stick.Touch(Number(2), Number(3));
                else stick.Release();
                return a.Length > 3 ? "touching " + a[1] : "let go of " + a[1];
            case "join":
                PhotonNetwork.JoinRemotePlayer(a[1]);
                return a[1] + " joined the room";
            case "pause":
                Runtime.Broadcast("OnApplicationPause", true);
                return Settle("paused");
            case "show": return Show();
            case "inspect": return Inspect(Find<Transform>(a[1]).gameObject);
            default: return "unknown command " + a[0];
        }
    }

    /// <summary>
    /// Joins names from the root down, e.g. Canvas/Score.
    /// </summary>
    static string PathOf(Transform t) => t.parent is null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;

    static string Show()
    {
        StringBuilder text = new StringBuilder();
        foreach (Text label in UnityEngine.Object.FindObjectsOfType<Text>()) text.AppendLine(PathOf(label.transform) + ": " + label.text);
        foreach (var tagged in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.tag != "Untagged").GroupBy(t => t.tag))
            text.AppendLine("#" + tagged.Key + ": " + tagged.Count());
        return text.ToString().TrimEnd();
    }

    /// <summary>
    /// Component is matched before UnityEngine.Object, and string before IEnumerable, because the
    /// later type also covers the earlier one. A collection shows only its size, e.g. "[5]" for
    /// five rank labels.
    /// </summary>
    static string Describe(object value) => value switch
    {
        null => "null",
        Component part => part == null ? "null" : part.gameObject.name,
        UnityEngine.Object obj => obj == null ? "null" : obj.name,
        string s => s,
        IEnumerable items => "[" + items.Cast<object>().Count() + "]",
        _ => value.ToString()
    };

    static string Inspect(GameObject obj)
    {
        // Children are listed depth first, with two more spaces per level. Then come the public
        // instance fields declared by MonoBehaviour subclasses, so fields of MonoBehaviour itself
        // and of its bases are left out.
        StringBuilder text = new StringBuilder(obj.name + " at " + obj.transform.position);
        void Children(Transform parent, string indent)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                text.Append("\n" + indent + "child " + parent.GetChild(i).gameObject.name + " at " + parent.GetChild(i).position);
                Children(parent.GetChild(i), indent + "  ");
            }
        }
        Children(obj.transform, "  ");
        foreach (MonoBehaviour behaviour in obj.GetComponents<MonoBehaviour>())
            foreach (FieldInfo field in behaviour.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType.IsSubclassOf(typeof(MonoBehaviour))))
                text.Append("\n  " + behaviour.GetType().Name + "." + field.Name + " = " + Describe(field.GetValue(behaviour)));
        return text.ToString();
    }
}
