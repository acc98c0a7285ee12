using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Loads the example's own scenes and runs frames of 1/60 s, as the game's host does.
static class Play
{
    static Play() => Scenes.Register();

    public static int Scene => SceneManager.GetActiveScene().buildIndex;

    public static void Load(int index)
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(index);
        Engine.Frame(0);
    }

    public static void Run(float seconds) => Program.Wait(seconds);

    // Level 1 past its three-second countdown.
    public static void StartRound()
    {
        Load(3);
        Run(3.1f);
    }

    public static void Remove(Func<GameObject, bool> which)
    {
        foreach (GameObject obj in Engine.ActiveObjects().Where(which).ToList())
            UnityEngine.Object.Destroy(obj);
    }

    // An object by its path from an active root, inactive ones below it too.
    public static Transform At(string path) => path.Split('/').Skip(1).Aggregate(GameObject.Find(path.Split('/')[0]).transform, (t, name) => t.Find(name));
    public static string TextAt(string path) => At(path).GetComponent<Text>().text;
    public static bool Shown(string name) => GameObject.Find(name);

    public static List<HoleStats> Holes() => Engine.ActiveObjects().Select(o => o.GetComponent<HoleStats>()).Where(h => h).ToList();
    public static Hole Player => GameObject.Find("Player").GetComponent<Hole>();

    // What the game prints while the action runs.
    public static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
