/*
 * Plays the level scenes 3 and 4 through the Play helper and checks a round from setup to result:
 * hole placement and naming, the countdown, the timer and result panel, player and bot movement,
 * swallowing props and walkers, rate lists, bot bonuses, pause, scene buttons and name labels.
 * Every test starts by loading a scene, because the engine's state is static and carries over
 * between tests; PlayerPrefs values carry over too. UI is read by object path through Play.At and
 * TextAt, so the tests depend on the scenes' object names and hierarchy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// The local forward axis; rotation * forward gives the direction an object faces.
    /// </summary>
    static readonly Vector3 forward = new Vector3(0, 0, 1);

    /// <summary>
    /// Two calls compare equal only when no hole has moved and none has appeared or vanished, since
    /// the list keeps Play.Holes order.
    /// </summary>
    static List<Vector3> Places() => Play.Holes().Select(h => h.transform.position).ToList();

    // The rows of a rate list, each matched against the pattern after "i: ".
    static List<Match> Rows(string list, string pattern) =>
        Enumerable.Range(1, 5).Select(i => Regex.Match(Play.TextAt(list + "/Row " + i + "/Text"), "^" + i + ": " + pattern + "$")).ToList();

    // Job 4.
    [Fact]
    public void Set_up_places_and_names_every_hole_apart()
    {
        PlayerPrefs.SetString("PlayerName", "Alice");
        // Forty reloads exercise the random choice of spawn points and nicknames.
        for (int round = 0; round < 40; round++)
        {
            Play.Load(3);
            Play.Run(1 / 60f);
            // nicknames is a private field, so it is read by reflection; renaming it breaks this
            // line at run time.
            var nicknames = (string[])typeof(GameController).GetField("nicknames", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameController.Instance);
            List<HoleStats> holes = Play.Holes();
            // Intersect drops duplicates and compares positions exactly, so a count of five means
            // five distinct hole positions, each exactly on a spawn point.
            Assert.Equal(5, Places().Intersect(Play.At("Spawn_points").Cast<Transform>().Select(t => t.position)).Count());
            // Each hole's label, found under Local_ui's first child as Nickname, must show that
            // hole's nickname.
            Assert.All(holes, h => Assert.Equal(h.nickname, h.transform.Find("Local_ui").GetChild(0).Find("Nickname").GetComponent<Text>().text));
            // Intersect counts each shared name once, so four means four different bot names, all
            // taken from the list.
            Assert.Equal(4, holes.Where(h => !h.is_player).Select(h => h.nickname).Intersect(nicknames).Count());
            Assert.Equal("Alice", holes.Single(h => h.is_player).nickname);
        }
        // Loading the level must leave an ad ready.
        Assert.True(Advertisement.IsReady());
    }

    // Job 5.
    [Fact]
    public void Countdown_holds_the_holes_then_shows_the_game_panel()
    {
        Play.Load(3);
        Play.Run(1 / 60f);
        List<Vector3> places = Places();
        // The three readings fit the whole seconds left of a three-second count, rounded down:
        // 2.98 s left gives 2, then about 1.48 gives 1 and 0.08 gives 0.
        Assert.Equal("2...", Play.TextAt("Ui/Ready_panel/Seconds"));
        Play.Run(1.5f);
        Assert.Equal("1...", Play.TextAt("Ui/Ready_panel/Seconds"));
        Play.Run(1.4f);
        Assert.Equal("0...", Play.TextAt("Ui/Ready_panel/Seconds"));
        // The holes are held in place for the whole countdown.
        Assert.Equal(places, Places());
        Assert.False(Play.Shown("Game_data"));
        // By about 3.02 s the countdown has ended and the in-game panel replaces it.
        Play.Run(0.1f);
        Assert.False(Play.Shown("Ready_panel"));
        Assert.True(Play.Shown("Game_data"));
    }

    // Jobs 6 and 15.
    [Fact]
    public void Timer_runs_out_into_the_result_the_win_panel_and_an_ad()
    {
        Play.StartRound();
        Text timer = Play.At("Ui/Game_data/Timer/Timer").GetComponent<Text>();
        // After StartRound's 3.1 s, about 0.1 s of the round has passed; 59.9 s left shows as
        // 0:59.
        Assert.Equal(("0:59", Color.white), (timer.text, timer.color));
        Play.Run(50);
        // 9.9 s left shows as 0:09 in red.
        Assert.Equal(("0:09", Color.red), (timer.text, timer.color));
        Play.Run(10);
        Assert.Equal("Time out!", timer.text);
        // At time out the result is not yet shown.
        Assert.False(Play.Shown("Rate_list") || Play.Shown("Result_panel"));
        List<Vector3> places = Places();
        // The holes no longer move once time is out.
        Play.Run(0.1f);
        Assert.Equal(places, Places());

        List<Match> rows = Rows("Ui/Result_panel/Rate_list", @"\(score: (\d+)\) - (.+)");
        List<int> scores = rows.Select(row => int.Parse(row.Groups[1].Value)).ToList();
        // Rows are ordered by score, highest first.
        Assert.Equal(scores.OrderByDescending(score => score), scores);
        Assert.Equal(Play.Holes().Select(h => h.nickname).OrderBy(n => n), rows.Select(row => row.Groups[2].Value).OrderBy(n => n));
        // Rows are 1-based, so the player's place is the index plus one.
        int place = rows.FindIndex(row => row.Groups[2].Value == Play.Player.stats.nickname);
        Assert.Equal("You finished at " + (place + 1) + " place!", Play.TextAt("Ui/Result_panel/Your_result"));
        Assert.Equal("Your score: " + scores[place], Play.TextAt("Ui/Result_panel/Your_result_score"));
        // The game prints "ad:" when it shows an ad: none is printed in the first second after the
        // result, and one is printed during the next.
        Assert.DoesNotContain("ad:", Play.Printed(() => Play.Run(1)));
        Assert.True(Play.Shown("Result_panel"));
        Assert.Contains("ad:", Play.Printed(() => Play.Run(1)));
    }

    // Jobs 7 and 9.
    [Fact]
    public void Player_heads_for_the_mouse_within_the_world()
    {
        Play.StartRound();
        // Screen point (800, 0) maps to the world target below, which lies beyond the bounds of 38
        // on x and 28 on z.
        Input.mousePosition = new Vector3(800, 0, 0);
        var target = new Vector3(38.49f, 0, -28.87f);
        Transform player = Play.Player.transform;
        float before = Vector3.Distance(player.position, target);
        Play.Run(0.5f);
        // Closing 7.4 to 7.6 units in 0.5 s means a speed of about 15 units per second.
        Assert.InRange(before - Vector3.Distance(player.position, target), 7.4f, 7.6f);
        // The model two levels below the player turns to face the target within one degree.
        Assert.InRange(Vector3.Angle(player.GetChild(0).GetChild(0).rotation * forward, target - player.position), 0, 1);
        for (int frame = 0; frame < 8 * 60; frame++)
        {
            Play.Run(1 / 60f);
            // Every hole stays within |x| <= 38 and |z| <= 28 on every frame.
            Assert.All(Places(), p => Assert.True(System.Math.Abs(p.x) <= 38 && System.Math.Abs(p.z) <= 28));
        }
        // After eight more seconds the player rests exactly at the target clamped to the bounds.
        Assert.Equal(new Vector3(38, 0, -28), player.position);
    }

    // Job 8.
    [Fact]
    public void Bots_roam_and_change_heading()
    {
        Play.StartRound();
        // Each bot is watched for 2.1 s (126 frames) in turn, so later bots are watched later in
        // the round.
        foreach (HoleStats bot in Play.Holes().Where(h => !h.is_player))
        {
            var steps = new List<Vector3>();
            for (int frame = 0; frame < 2.1f * 60; frame++)
            {
                Vector3 before = bot.transform.position;
                Play.Run(1 / 60f);
                steps.Add(bot.transform.position - before);
            }
            // 0.2 to 0.26 units per frame is 12 to 15.6 units per second at 60 frames.
            Assert.InRange(steps[0].magnitude, 0.2f, 0.26f);
            // At least one step turns more than half a degree from the first, so the heading
            // changes within the window.
            Assert.Contains(steps, step => Vector3.Angle(step, steps[0]) > 0.5f);
        }
    }

    // Job 10.
    [Fact]
    public void Hole_swallows_what_it_can_afford()
    {
        Play.Load(3);
        // Objects with a NavMeshAgent are removed before the round starts, so they are neither
        // swallowed nor counted in the score.
        Play.Remove(o => o.GetComponent<NavMeshAgent>());
        Input.mousePosition = new Vector3(400, 300, 0);
        Play.Run(3.1f);
        Hole player = Play.Player;
        List<AbsorbedUnit> props = Engine.ActiveObjects().Select(o => o.GetComponent<AbsorbedUnit>()).Where(u => u).ToList();
        // The dear prop costs 6 and the cheap one costs 2.
        AbsorbedUnit dear = props.First(p => p.cost == 6), cheap = props.First(p => p.cost == 2);
        float score = player.stats.score, scale = player.transform.GetChild(0).localScale.x;
        dear.transform.position = player.transform.position;
        Play.Run(1 / 60f);
        // At the starting score the cost-6 prop is not swallowed, so its parent stays null.
        Assert.Null(dear.transform.parent);

        cheap.transform.position = player.transform.position;
        Assert.Contains("sound: suction", Play.Printed(() => Play.Run(1 / 60f)));
        // Swallowing the cost-2 prop adds 2 to the score, sets absorb_cost to 4.1 and grows the
        // hole model's x scale by 0.1.
        Assert.Equal((score + 2, 4.1f, scale + 0.1f), (player.stats.score, player.absorb_cost, player.transform.GetChild(0).localScale.x));
        Assert.Equal("Score: " + (score + 2), Play.TextAt("Ui/Game_data/Player_score/Score"));
        Assert.False(cheap.GetComponent<Collider>().enabled);
        Assert.Same(player.transform, cheap.transform.parent);
        // The swallowed prop is taken under the player and its collider is turned off; it then
        // sits 1.5 units up.
        Assert.Equal(1.5f, cheap.transform.position.y, 4);
        // The "+2" popup is the newest child of Score_part_pos, and the absorb effect is a clone
        // under the player.
        Transform part = Play.At("Ui/Score_part_pos").Cast<Transform>().Last(), effect = player.transform.Find("Absorb_effect(Clone)");
        Assert.Equal("+2", part.GetComponent<Text>().text);
        Play.Run(0.5f);
        // After 0.5 s the prop has sunk below the hole, the popup has risen above y 10 and the
        // effect is still alive.
        Assert.True(cheap.transform.localPosition.y < 0 && part.position.y > 10 && effect);
        Play.Run(0.6f);
        // The effect is gone by 1.1 s and the popup by 2.1 s; the prop is destroyed between 2.1
        // and 2.6 s.
        Assert.False(effect);
        Play.Run(1);
        Assert.False(part);
        Assert.True(cheap);
        Play.Run(0.5f);
        Assert.False(cheap);

        // With 40 more points the cost-6 prop is moved off for a frame, then back onto the hole,
        // and is now swallowed.
        player.AddScore(40);
        dear.transform.position = player.transform.position + new Vector3(10, 0, 0);
        Play.Run(1 / 60f);
        dear.transform.position = player.transform.position;
        Play.Run(1 / 60f);
        Assert.Same(player.transform, dear.transform.parent);
    }

    // Jobs 11 and 12.
    [Fact]
    public void People_and_cars_follow_their_waypoints_until_swallowed()
    {
        Play.Load(3);
        Play.Remove(o => o.name == "Controls");
        Play.Run(1 / 60f);
        Hole player = Play.Player;
        // The 20 extra points let the player swallow a walker of each kind below.
        player.AddScore(20);
        string printed = Play.Printed(() =>
        {
            // Each entry gives a name prefix, its waypoint group and the allowed speed range in
            // units per second.
            foreach (var (kind, points, min, max) in new[] { ("Man ", "People_points", 2f, 6f), ("Car ", "Car_points", 6f, 35f) })
            {
                List<Transform> walkers = Engine.ActiveObjects().Where(o => o.name.StartsWith(kind)).Select(o => o.transform).ToList();
                List<Vector3> before = walkers.Select(w => w.position).ToList();
                Play.Run(1 / 60f);
                for (int i = 0; i < walkers.Count; i++)
                {
                    Vector3 step = walkers[i].position - before[i];
                    // Each walker either stands still or moves at a speed within the range, with
                    // 0.01 slack, heading within half a degree toward one of its group's
                    // waypoints.
                    Assert.True(step.magnitude == 0 || step.magnitude * 60 > min - 0.01f && step.magnitude * 60 < max + 0.01f
                        && Play.At(points).Cast<Transform>().Any(p => Vector3.Angle(step, p.position - before[i]) < 0.5f));
                }
                // The first walker not yet under a parent is moved onto the player to be
                // swallowed.
                Transform swallowed = walkers.First(w => !w.parent);
                swallowed.position = player.transform.position;
                Play.Run(1 / 60f);
                Assert.Same(player.transform, swallowed.parent);
                // A swallowed walker's agent is switched off so that it stops steering.
                Assert.False(swallowed.GetComponent<NavMeshAgent>().enabled);
            }
            // Stopped and started again, a walker goes on at its speed; in random mode with a single
            // waypoint it stays there.
            NavMeshAgent agent = Engine.ActiveObjects().Select(o => o.GetComponent<NavMeshAgent>()).First(a => a && a.enabled && a.remainingDistance > 1);
            WayPointMovement mover = agent.GetComponent<WayPointMovement>();
            float speed = agent.speed;
            Vector3 from = agent.transform.position;
            mover.StopMove();
            mover.StartMove();
            Play.Run(1 / 60f);
            // After stop and start, one frame moves it speed / 60, to three decimals.
            Assert.Equal(speed / 60, (agent.transform.position - from).magnitude, 3);
            // is_random_point is private, so reflection sets it.
            typeof(WayPointMovement).GetField("is_random_point", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mover, true);
            Transform point = Play.At("People_points").GetChild(0);
            mover.SetWayPoints(new List<Transform> { point });
            agent.transform.position = point.position;
            // Runs one frame in a task and fails if it takes more than five seconds, which catches
            // a frame that never returns with a single waypoint in random mode.
            Assert.True(Task.Run(() => Play.Run(1 / 60f)).Wait(5000));
            // Another 25 s gives time for the animation changes checked below to be printed.
            Play.Run(25);
        });
        Assert.Matches(@"Man \d+ animation: Idle", printed);
        Assert.Matches(@"Man \d+ animation: Move", printed);
        Assert.Matches(@"Man \d+ animation: Death", printed);
    }

    // Jobs 13 and 21.
    [Fact]
    public void Rate_lists_show_scores_names_and_outlines()
    {
        Play.StartRound();
        // 100 extra points put Bot 4 at the top of the live list.
        Play.At("Bot 4").GetComponent<Hole>().AddScore(100);
        Play.Run(5);
        List<HoleStats> holes = Play.Holes();
        // The result list is filled directly, in Play.Holes order.
        UIController.Instance.SetRateList(Play.At("Ui/Result_panel/Rate_list"), holes);
        foreach (string list in new[] { "Ui/Game_data/Rate_list", "Ui/Result_panel/Rate_list" })
        {
            List<Match> rows = Rows(list, @"(\d+) - (.+)");
            List<string> names = rows.Select(row => row.Groups[2].Value).ToList();
            List<int> scores = rows.Select(row => int.Parse(row.Groups[1].Value)).ToList();
            if (list.Contains("Game"))
                Assert.Equal(Play.At("Bot 4").GetComponent<HoleStats>().nickname, names[0]);
            // The live list is sorted by score, highest first; the result list keeps the order it
            // was given.
            Assert.Equal(list.Contains("Game") ? scores.OrderByDescending(s => s) : holes.Select(h => (int)h.score), scores);
            Assert.Equal(holes.Select(h => h.nickname).OrderBy(n => n), names.OrderBy(n => n));
            // The player's row has a green outline and every other row a red one.
            for (int i = 0; i < 5; i++)
                Assert.Equal(names[i] == Play.Player.stats.nickname ? Color.green : Color.red, Play.At(list + "/Row " + (i + 1) + "/Bg").GetComponent<Outline>().effectColor);
        }
    }

    // Job 14.
    [Fact]
    public void Bots_get_bonuses_that_grow_with_time()
    {
        Play.Load(3);
        // Props are removed so that score changes can come only from bonuses.
        Play.Remove(o => o.GetComponent<AbsorbedUnit>());
        Play.Run(3.1f);
        var bonuses = new List<(float time, float points)>();
        float total = 0;
        // Runs up to 31 s of frames after the countdown, stopping at the second change in the
        // holes' total score.
        for (int frame = 1; frame < 31 * 60 && bonuses.Count < 2; frame++)
        {
            Play.Run(1 / 60f);
            float now = Play.Holes().Sum(h => h.score);
            if (now != total)
                bonuses.Add((frame / 60f, now - total));
            total = now;
        }
        // The first bonus comes 4.9 to 15.2 s in and is worth 1; the next comes 4.9 to 15.1 s
        // later and is worth at least 2.
        Assert.InRange(bonuses[0].time, 4.9f, 15.2f);
        Assert.Equal(1, bonuses[0].points);
        Assert.InRange(bonuses[1].time - bonuses[0].time, 4.9f, 15.1f);
        Assert.True(bonuses[1].points >= 2);
    }

    // Jobs 16, 18 and 19.
    [Fact]
    public void Pause_freezes_the_round_until_continue()
    {
        Play.Load(3);
        // The round is paused half a second into the countdown.
        Play.Run(0.5f);
        Program.Run("click Pause");
        Assert.True(Play.Shown("Pause_panel"));
        Play.Run(5);
        // Five paused seconds leave the countdown unchanged.
        Assert.Equal("2...", Play.TextAt("Ui/Ready_panel/Seconds"));
        Program.Run("click Continue");
        Assert.False(Play.Shown("Pause_panel"));
        // Continuing resumes the 2.5 s still left, so three more seconds reach the game panel.
        Play.Run(3);
        Assert.True(Play.Shown("Game_data"));

        Program.Run("click Pause");
        string timer = Play.TextAt("Ui/Game_data/Timer/Timer");
        List<(Vector3, float)> holes = Play.Holes().Select(h => (h.transform.position, h.score)).ToList();
        Play.Run(20);
        Assert.Equal(timer, Play.TextAt("Ui/Game_data/Timer/Timer"));
        Assert.Equal(holes, Play.Holes().Select(h => (h.transform.position, h.score)));
        // While paused, a single GUI label at the origin shows the frame time: 1000 / 60 is 16.7
        // ms at 60 fps.
        var label = Assert.Single(GUI.labels);
        Assert.Equal(("16.7 ms (60 fps)", 0f, 0f), (label.text, label.position.x, label.position.y));
        Program.Run("click Continue");
        Play.Run(1.1f);
        Assert.NotEqual(timer, Play.TextAt("Ui/Game_data/Timer/Timer"));

        // Losing shows the lose panel.
        GameMenuController.Instance.OnLose();
        Assert.True(Play.Shown("Lose_panel"));
    }

    // Job 17.
    [Fact]
    public void Scene_buttons_load_their_scenes()
    {
        PlayerPrefs.SetString("PlayerName", "Alice");
        Play.StartRound();
        // Next in scene 3 loads scene 4.
        Program.Run("click Next");
        Play.Run(1 / 60f);
        Assert.Equal(4, Play.Scene);
        // Next in scene 4 leaves scene 4 active.
        Program.Run("click Next");
        Play.Run(3.1f);
        Assert.Equal(4, Play.Scene);
        Assert.False(Play.Shown("Ready_panel"));
        // Restart reloads scene 4, so its countdown panel shows again.
        Program.Run("click Restart");
        Play.Run(1 / 60f);
        Assert.Equal(4, Play.Scene);
        Assert.True(Play.Shown("Ready_panel"));
        // Play loads scene 3.
        Program.Run("click Play");
        Play.Run(1 / 60f);
        Assert.Equal(3, Play.Scene);
        // Leaving for the menu from a paused round loads scene 2 and puts Time.timeScale back at
        // 1.
        Program.Run("click Pause");
        Program.Run("click Menu");
        Play.Run(2 / 60f);
        Assert.Equal((2, 1f), (Play.Scene, Time.timeScale));
        // The menu's input shows the name saved at the start of the test.
        Assert.Equal("Alice", GameObject.Find("Input_player").GetComponent<InputField>().text);
    }

    // Job 20.
    [Fact]
    public void Name_labels_face_the_camera()
    {
        Play.StartRound();
        Play.Run(0.5f);
        Vector3 eye = Camera.main.transform.position;
        foreach (HoleStats hole in Play.Holes())
        {
            Transform label = hole.transform.Find("Local_ui").GetChild(0);
            // Subtracting a point level with the camera in y and z, but at the label's own x,
            // gives the direction from the eye to the label in the y-z plane; the label's forward
            // must match it within one degree.
            Assert.InRange(Vector3.Angle(label.rotation * forward, label.position - new Vector3(label.position.x, eye.y, eye.z)), 0, 1);
        }
    }
}
