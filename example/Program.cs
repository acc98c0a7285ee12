// The host's part of the engine: registers the build list, loads scene 0 and runs frames of
// 1/60 s from the commands typed on standard input, one a line (see the README).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame(0);
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line.Trim());
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words[0])
            {
                case "wait":
                    Wait(float.Parse(arg));
                    break;
                case "mouse":
                    string[] xy = arg.Split(' ');
                    Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
                    break;
                case "type":
                    GameObject input = Engine.ActiveObjects().FirstOrDefault(o => o.GetComponent<InputField>());
                    if (input)
                        input.GetComponent<InputField>().text = arg;
                    else
                        Console.WriteLine("no input field in this scene");
                    break;
                case "click":
                    if (Scenes.buttons.TryGetValue(arg, out Action press))
                        press();
                    else
                        Console.WriteLine("no button " + arg + " in this scene");
                    break;
                case "show":
                    Show();
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("bad arguments: " + line);
        }
    }

    // Runs frames of 1/60 s for that many seconds.
    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
            Engine.Frame(1 / 60f);
    }

    static string Path(Transform t) => t.parent is null ? t.name : Path(t.parent) + "/" + t.name;

    static void Show()
    {
        Console.WriteLine("== scene " + SceneManager.GetActiveScene().buildIndex);
        foreach (string panel in Scenes.panels.Where(p => GameObject.Find(p)))
            Console.WriteLine("panel " + panel);
        foreach (GameObject o in Engine.ActiveObjects())
        {
            var text = o.GetComponent<Text>();
            if (text)
                Console.WriteLine(Path(o.transform) + ": \"" + text.text + "\"" + (text.color.Equals(Color.white) ? "" : " " + text.color));
            var input = o.GetComponent<InputField>();
            if (input)
                Console.WriteLine(Path(o.transform) + ": [" + input.text + "]");
            var outline = o.GetComponent<Outline>();
            if (outline && !outline.effectColor.Equals(default(Color)))
                Console.WriteLine(Path(o.transform) + ": outline " + outline.effectColor);
            var sprite = o.GetComponent<SpriteRenderer>();
            if (sprite)
                Console.WriteLine(Path(o.transform) + ": sprite " + sprite.color);
            var hole = o.GetComponent<HoleStats>();
            if (hole)
                Console.WriteLine("hole " + o.name + " \"" + hole.nickname + "\": score " + hole.score + ", at " + o.transform.position + ", figure " + o.transform.GetChild(0).localScale.x.ToString("F2"));
        }
        foreach (var label in GUI.labels)
            Console.WriteLine("label: " + label.text);
    }
}
