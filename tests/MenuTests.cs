/*
 * Drives the opening scenes frame by frame. Scene 0 fades the logo in from zero alpha and moves on
 * after four to five and a half seconds. Scene 1 changes its text colour between frames and ends
 * within three to about five seconds. The menu then shows the saved name, and Play saves the typed
 * name and loads scene 3.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    // Jobs 1 to 3: the logo fades in, the loading text pulses, the menu shows the saved name and
    // Play saves the typed one and loads level 1.
    [Fact]
    public void Logo_and_loading_lead_to_the_menu_whose_play_saves_the_name()
    {
        Play.Load(0);
        var logo = GameObject.Find("Logo").GetComponent<SpriteRenderer>();
        var bg = GameObject.Find("BgLogo").GetComponent<SpriteRenderer>();
        Play.Run(0.5f);
        Assert.Equal(0f, logo.color.a);
        Play.Run(1);
        float alpha = logo.color.a;
        Play.Run(1 / 60f);
        Assert.InRange(logo.color.a - alpha, 0.001f, 0.02f);
        Assert.True(bg.color.r < 1);
        float seconds = 1.5f;
        // seconds starts at 1.5, the time already run, and adds one frame per pass until the scene
        // index changes; the loop at 307 likewise starts from the two frames already run in scene
        // 1.
        for (; Play.Scene == 0; seconds += 1 / 60f)
            Play.Run(1 / 60f);
        Assert.InRange(seconds, 4, 5.5f);
        Assert.True(logo.color.a >= 1);

        var text = GameObject.Find("Loading_text").GetComponent<Text>();
        Play.Run(1 / 60f);
        Color color = text.color;
        Play.Run(1 / 60f);
        Assert.NotEqual(color, text.color);
        for (seconds = 2 / 60f; Play.Scene == 1; seconds += 1 / 60f)
            Play.Run(1 / 60f);
        Assert.InRange(seconds, 3, 5.1f);

        Play.Run(1 / 60f);
        Assert.Equal(PlayerPrefs.GetString("PlayerName", "Player"), GameObject.Find("Input_player").GetComponent<InputField>().text);
        Program.Run("type Bob");
        Program.Run("click Play");
        Play.Run(1 / 60f);
        Assert.Equal(3, Play.Scene);
        Assert.Equal("Bob", PlayerPrefs.GetString("PlayerName", "Player"));
    }
}
