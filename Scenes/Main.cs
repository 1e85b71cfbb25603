/*
 * Runs the game headless from a text script. Main picks the script source, Start fills
 * Engine.Scenes with each builder and opens the first scene, and Run reads one line at a time
 * until the input ends or a quit is requested. Command turns each line into input for
 * Engine.Frame. Target looks up a named active object, and Set and Show drive and read its UI
 * components. Every reported result, such as an unknown command or a missing object, is written to
 * standard output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scene builders, opens LogoState and runs the command script read from
/// a file or standard input, until its end or Application.Quit.
/// </summary>
public static class Program
{
    /// <summary>
    /// The first argument, if given, is a script file; with no arguments, commands come from
    /// standard input.
    /// </summary>
    public static void Main(string[] args)
    {
        using TextReader commands = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        Start();
        Run(commands);
    }

    /// <summary>Registers every scene's builder and opens the first scene.</summary>
    public static void Start(string firstScene = "LogoState")
    {
        Engine.Scenes["LogoState"] = LogoState.Create;
        Engine.Scenes["LoadingState"] = LoadingState.Create;
        Engine.Scenes["MenuState"] = MenuState.Create;
        Engine.Scenes["GameState"] = GameState.Create;
        Engine.Scenes["GameState_Tetris"] = GameState_Tetris.Create;
        Engine.Scenes["GameState_Pac"] = GameState_Pac.Create;
        Engine.Scenes["GameState_Invasions"] = GameState_Invasions.Create;
        // Builders are registered before the switch, so the first scene, and any scene it moves
        // to, can be found by name.
        Engine.SwitchScene(firstScene);
    }

    /// <summary>Runs the commands until their end or Application.Quit.</summary>
    public static void Run(TextReader commands)
    {
        // Each line is trimmed before Command sees it, and the loop checks the quit flag before it
        // reads the next line.
        string line;
        while (!Engine.QuitRequested && (line = commands.ReadLine()) != null) Command(line.Trim());
    }

    /// <summary>
    /// Runs one command. Each input (key, hold, release, pointer, set) is followed by one frame;
    /// pointer events and set are handed in during that frame, as the event system does.
    /// </summary>
    static void Command(string line)
    {
        // Blank lines and lines starting with # run no frame at all.
        if (line.Length == 0 || line.StartsWith("#")) return;
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Words split on spaces, and runs of spaces count as one. The second word is the object or
        // key name, and a third word that parses as an integer picks which same-named object,
        // otherwise 0.
        string name = words.Length > 1 ? words[1] : "";
        int index = words.Length > 2 && int.TryParse(words[2], out int n) ? n : 0;
        Action input = null;
        switch (words[0])
        {
            case "wait":
                // Seconds are turned into frames at 60 per second and rounded. For example, "wait
                // 0.5" runs 30 frames and "wait 1.01" runs 61, stopping early if a quit is
                // requested.
                int frames = (int)Math.Round(float.Parse(name, CultureInfo.InvariantCulture) * 60);
                for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
                return;
            case "show":
                Show();
                return;
            case "count":
                // Counts only active objects whose name matches exactly, and runs no frame.
                Console.WriteLine($"count {name} = {Engine.ActiveObjects().Count(o => o.name == name)}");
                return;
            case "key":
                Engine.Key(Enum.Parse<KeyCode>(name, true));
                break;
            case "hold":
                Input.Hold(name, words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 1f);
                break;
            case "release":
                Input.Release(name);
                break;
            case "hover":
                input = () => Target(name, index, go => Pointer.Hover(go));
                break;
            case "click":
                // Pointer ids -1 and -2 follow the event system's numbering for the left and right
                // mouse buttons.
                input = () => Target(name, index, go => Pointer.Click(go, -1));
                break;
            case "rclick":
                input = () => Target(name, index, go => Pointer.Click(go, -2));
                break;
            case "drag":
                // The drag target is given as two numbers after the name, and it always uses the
                // first object of that name.
                var to = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                input = () => Target(name, 0, go => Pointer.Drag(go, to));
                break;
            case "drop":
                input = Pointer.Drop;
                break;
            case "set":
                // The value is every word after the name joined by single spaces. "set Field a
                // b" therefore sets "a b".
                input = () => Target(name, 0, go => Set(go, string.Join(' ', words.Skip(2))));
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        // key, hold and release pass no input here and act through the Engine and Input calls
        // above. The other input commands run inside this frame.
        Engine.Frame(input);
    }

    static void Target(string name, int index, Action<GameObject> act)
    {
        GameObject go = Engine.Find(name, index);
        if (go == null) Console.WriteLine($"no active object {name} {index}");
        else act(go);
    }

    static void Set(GameObject go, string value)
    {
        // Checked in the order slider, toggle, input field, so an object with more than one uses
        // the first found. Toggle values take bool.Parse text such as true or false.
        if (go.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (go.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(value);
        else if (go.GetComponent<InputField>() is InputField field)
        {
            field.text = value;
            // Invoking onEndEdit makes listeners react as if the player had finished typing.
            field.onEndEdit.Invoke(value);
        }
        else Console.WriteLine(go.name + " has no slider, toggle or input field");
    }

    /// <summary>
    /// Prints the scene's name and each active, non-empty text as NAME: "text"; a line that repeats
    /// the one before is counted instead, as (xN).
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene " + Engine.SceneName);
        var lines = new List<string>();
        var counts = new List<int>();
        foreach (GameObject go in Engine.ActiveObjects())
        {
            // The first enabled Text, SuperTextMesh or InputField in that order supplies the text;
            // objects with none, or with empty text, are skipped.
            string text = go.GetComponent<Text>() is Text t && t.enabled ? t.text
                : go.GetComponent<SuperTextMesh>() is SuperTextMesh m && m.enabled ? m.text
                : go.GetComponent<InputField>() is InputField f && f.enabled ? f.text : "";
            if (text == "") continue;
            string line = $"{go.name}: \"{text.Replace("\n", "\\n")}\"";
            // Only back-to-back duplicates merge. Three adjacent Hint: "1" lines print as Hint:
            // "1" (x3), but a repeat after a different line is printed again.
            if (lines.Count > 0 && lines[^1] == line) counts[^1]++;
            else
            {
                lines.Add(line);
                counts.Add(1);
            }
        }
        for (int i = 0; i < lines.Count; i++) Console.WriteLine(counts[i] == 1 ? lines[i] : $"{lines[i]} (x{counts[i]})");
    }
}
