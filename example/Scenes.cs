// The host's part of the engine: builds each scene of the build list in code, as Unity's scene
// loader would, and sets the scripts' serialized fields by reflection. No art: blank templates.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scenes
{
    // The buttons of the loaded scene, by name.
    public static readonly Dictionary<string, System.Action> buttons = new();
    public static readonly string[] panels = { "Ready_panel", "Game_data", "Result_panel", "Pause_panel", "Lose_panel" };

    // The build list: 0 Logo, 1 Loading, 2 Menu, 3 Level 1, 4 Level 2.
    public static void Register() => Engine.RegisterBuildList(Scene(BuildLogo), Scene(BuildLoading), Scene(BuildMenu), Scene(BuildLevel), Scene(BuildLevel));

    static System.Action Scene(System.Action build) => () => { buttons.Clear(); build(); };

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var obj = new GameObject(name);
        if (parent)
            obj.transform.parent = parent;
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj;
    }

    // Adds a component and sets its fields: name, value, name, value ...
    static T Add<T>(GameObject obj, params object[] fields) where T : Component, new()
    {
        var c = obj.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, fields[i + 1]);
        return c;
    }

    static void BuildLogo()
    {
        Add<Camera>(Make("Main Camera"));
        Add<SpriteRenderer>(Make("BgLogo"));
        GameObject logo = Make("Logo");
        Add<SpriteRenderer>(logo);
        Add<LogoMenu>(logo);
    }

    static void BuildLoading()
    {
        Add<Camera>(Make("Main Camera"));
        Text text = Add<Text>(Make("Loading_text"));
        text.text = "Loading...";
        Add<Loading>(Make("Loading"), "loading_text", text);
    }

    static void BuildMenu()
    {
        Add<Camera>(Make("Main Camera"));
        InputField input = Add<InputField>(Make("Input_player"));
        MainMenuController menu = Add<MainMenuController>(Make("Main_menu"), "input_player", input);
        buttons["Play"] = () => menu.OnButtonPlay(3);
    }

    // A city of 76 x 56 around the origin, seen from 50 above: people, cars, props and five holes.
    static void BuildLevel()
    {
        Transform center = Make("Center_point").transform;
        GameObject cam = Make("Main Camera", null, 0, 50, 0);
        cam.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        Add<Camera>(cam);

        Transform people_points = Make("People_points").transform;
        for (int i = 0; i < 6; i++)
            Make("Point " + i, people_points, 20 * Cos(i * 60), 0, 20 * Sin(i * 60));
        Transform car_points = Make("Car_points").transform;
        float[,] corners = { { -32, -22 }, { 32, -22 }, { 32, 22 }, { -32, 22 } };
        for (int i = 0; i < 4; i++)
            Make("Point " + i, car_points, corners[i, 0], 0, corners[i, 1]);
        Transform spawn_points = Make("Spawn_points").transform;
        float[,] spawns = { { -18, -12 }, { 18, -12 }, { -18, 12 }, { 18, 12 }, { 0, -4 }, { 0, 20 } };
        for (int i = 0; i < 6; i++)
            Make("Point " + i, spawn_points, spawns[i, 0], 0, spawns[i, 1]);

        for (int i = 0; i < 12; i++)
            Npc<NpcMan>("Man " + i, 14 * Cos(i * 30), 14 * Sin(i * 30), 2, new Vector3(1, 2, 1));
        for (int i = 0; i < 4; i++)
            Npc<NpcCar>("Car " + i, corners[i, 0], corners[i, 1], 5, new Vector3(2, 1, 4));
        float[] costs = { 1, 2, 3, 2, 1, 6 };
        for (int i = 0; i < 12; i++)
            for (int j = 0; j < 7; j++)
            {
                float cost = costs[(i + j) % costs.Length];
                GameObject prop = Make("Prop " + i + "-" + j, null, -33 + 6 * i, 0, -24 + 8 * j);
                prop.transform.localScale = new Vector3(0.5f + cost / 4, 1, 0.5f + cost / 4);
                Add<AbsorbedUnit>(prop, "cost", cost);
                Add<Collider>(prop);
            }

        // The controls come first, so that each frame moves the holes before they keep to the world.
        Transform controls = Make("Controls").transform;
        GameObject effect = Engine.Template(new GameObject("Absorb_effect"));
        Hole player = MakeHole("Player", true, effect, out Transform player_ui);
        var bots = new Transform[4];
        var bots_ui = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            Hole bot = MakeHole("Bot " + (i + 1), false, effect, out bots_ui[i]);
            Add<BotControl>(Make("Bot_control " + (i + 1), controls), "hole", bot);
            bots[i] = bot.transform;
        }
        Add<PlayerControl>(Make("Player_control", controls), "hole", player);
        Add<GameController>(Make("Game_controller"), "WORLD_WIDTH", 76f, "WORLD_HEIGHT", 56f, "center_point", center,
            "people_way_points_root", people_points, "car_way_points_root", car_points, "holes_init_points_root", spawn_points,
            "hole_bots", bots, "hole_player", player.transform);

        Transform ui = Make("Ui").transform;
        GameObject ready = Make("Ready_panel", ui);
        Add<Text>(Make("Seconds", ready.transform));
        GameObject game = Make("Game_data", ui);
        RateList(game.transform, 5);
        Add<Text>(Make("Timer", Make("Timer", game.transform).transform));
        Add<Text>(Make("Score", Make("Player_score", game.transform).transform));
        GameObject result = Make("Result_panel", ui);
        RateList(result.transform, 5);
        Add<Text>(Make("Your_result", result.transform));
        Add<Text>(Make("Your_result_score", result.transform));
        GameObject pause = Make("Pause_panel", ui);
        GameObject lose = Make("Lose_panel", ui);
        foreach (GameObject panel in new[] { game, result, pause, lose })
            panel.SetActive(false);
        GameObject score_part = Engine.Template(new GameObject("Score_part"));
        Add<Text>(score_part);
        Add<ScorePart>(score_part);
        Add<UIController>(Make("Ui_controller"), "player_local_ui", player_ui, "bots_local_ui", bots_ui,
            "score_part_pos", Make("Score_part_pos", ui).transform, "score_part", score_part,
            "game_data", game.transform, "result_panel", result.transform, "ready_panel", ready.transform);
        GameMenuController menu = Add<GameMenuController>(Make("Game_menu"), "panel_ready", ready, "panel_game", game,
            "panel_pause", pause, "panel_win", result, "panel_lose", lose);

        GameObject sound = Make("Sound_manager");
        Add<AudioSource>(sound);
        Add<SoundManager>(sound, "suction_clip", new AudioClip { name = "suction" });
        Add<FPSCounter>(Make("Fps"));

        buttons["Pause"] = () => menu.OnButtonPause();
        buttons["Continue"] = () => menu.OnButtonContinue();
        buttons["Next"] = () => menu.OnButtonNextLevel();
        buttons["Restart"] = () => menu.OnButtonRestart();
        buttons["Menu"] = () => menu.OnButtonMenu(2);
        buttons["Play"] = () => menu.OnButtonPlay(3);
    }

    static float Cos(float degrees) => (float)System.Math.Cos(degrees * Mathf.Deg2Rad);
    static float Sin(float degrees) => (float)System.Math.Sin(degrees * Mathf.Deg2Rad);

    static void Npc<T>(string name, float x, float z, float cost, Vector3 size) where T : Component, new()
    {
        GameObject npc = Make(name, null, x, 0, z);
        npc.transform.localScale = size;
        Add<NavMeshAgent>(npc);
        Add<WayPointMovement>(npc);
        Add<AbsorbedUnit>(npc, "cost", cost);
        Add<Animator>(npc);
        Add<Collider>(npc);
        Add<T>(npc);
    }

    // A hole: child 0 "Figure" is its trigger (with "Pointer" for the player), "Local_ui" its name label.
    static Hole MakeHole(string name, bool is_player, GameObject effect, out Transform local_ui)
    {
        GameObject root = Make(name);
        GameObject figure = Make("Figure", root.transform);
        figure.transform.localScale = new Vector3(2, 0.1f, 2);
        Add<Collider>(figure).isTrigger = true;
        if (is_player)
            Make("Pointer", figure.transform);
        local_ui = Make("Local_ui", root.transform, 0, 2, 0).transform;
        GameObject canvas = Make("Canvas", local_ui);
        Add<Billboard>(canvas);
        Add<Text>(Make("Nickname", canvas.transform));
        Add<HoleStats>(root);
        return Add<Hole>(root, "is_player", is_player, "absorb_effect", effect);
    }

    static void RateList(Transform panel, int rows)
    {
        Transform list = Make("Rate_list", panel).transform;
        for (int i = 0; i < rows; i++)
        {
            Transform row = Make("Row " + (i + 1), list).transform;
            Add<Text>(Make("Text", row));
            Add<Outline>(Make("Bg", row));
        }
    }
}
