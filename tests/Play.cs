using System;
using UnityEngine;
using UnityEngine.SceneManagement;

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

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
            Engine.Frame(1 / 60f);
    }
}
