/*
 * Runs one round. Start places and names the holes and builds the ranking list. Update first
 * counts down ready_time, then counts down cur_time while re-sorting the scores each frame.
 * SetReady starts a coroutine that gives random bots bonus points. SetGameOver sets is_gameover,
 * posts the final ranking, then shows the win panel and an ad. Other scripts poll CanPlay and read
 * the world bounds and waypoints from here.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

public class GameController : Singleton<GameController>
{
  
    [Header("Params")]
    [SerializeField]
    public float WORLD_WIDTH;
    [SerializeField]
    public float WORLD_HEIGHT;
    [SerializeField]
    public Transform center_point;
    [Header("Points")]
    [SerializeField]
    Transform people_way_points_root;
    [SerializeField]
    Transform car_way_points_root;
    [SerializeField]
    Transform holes_init_points_root;
    [Header("Game")]
    [SerializeField]
    float total_time = 60;
    [SerializeField]
    float ready_time=3;
    [SerializeField]
    float add_score_time=10;
    [SerializeField]
    float add_score_value=3;


    [Header("Bots")]
    [SerializeField]
    Transform[] hole_bots;
    [Header("Player")]
    [SerializeField]
    Transform hole_player;

    /// <summary>
    /// Holds every bot plus the player. The list is re-sorted by score each frame, so its order is
    /// the live ranking.
    /// </summary>
    List<HoleStats> game_players;

    float cur_time;
    [HideInInspector]
    public bool is_gameover = false;
    bool is_ready = false;
    string[] nicknames = new string[] {
            "Conjuginn", "Dawnkiller", "Swordseeker", "Dela", "Magore", "Rainbringer", "Gavinrafym", "Cera", "Zolojinn", "Kigarg", "Moralhala", "Saithiwield", "Jolak", "Cordalune", "Goltikazahn", "Mogar", "Fenrizshura", "Sinstaff", "Kern", "Beameena", "Goldweaver", "Frostbringer", "Felhathis", "Ishnhelm", "Mara", "Tedred", "Bragore", "Malagra", "Umnrad", "Broadhunter", "Analas", "Stonestalker", "Axebearer", "Truthstone", "Modilace", "Momath", "Tezilkree", "Truedefender", "Gralmeena", "Grisius", "Landasida", "Rexworm", "Keginn", "Laigas", "Modal", "Grirad", "Sacage", "Ghodi", "Taugor", "Mezizshura", "Perirne", "Fenrigis", "Zologal", "Axebringer", "Mazragore", "Thordigelv", "Tezil", "Zukora", "Nilazius", "Kazigar", "Grorisar", "Cenis", "Yoktilar", "Ferisar", "Chillscar", "Bolis", "Ninis", "Dagdazan", "Dizahn", "Gavilbine", "Truthfang", "Mightraven", "Fordrerus", "Swordwood", "Samugrel", "Darkflame", "Burilhala", "Kalar", "Bandibor", "Kulalore", "Rainmoon", "Mabandis", "Lightfire", "Vudotaur", "Ariugra", "Mann", "Tokinos", "Pedwyn", "Adonrad", "Mirath", "Dalis", "Mezir", "Dairg", "Nazuru", "Centrirdred", "Goldenforge", "Goltim", "Felhagra", "Miramar", "Sharus"
        };

    public bool CanPlay()
    {
        // Returns false during the starting countdown and after time runs out.
        return is_ready && !is_gameover;
    }
    public List<Transform> GetPeopleWayPoints()
    {
        return GameFunctions.GetTransformChildren(people_way_points_root);
    }

    public List<Transform> GetCarWayPoints()
    {
        return GameFunctions.GetTransformChildren(car_way_points_root);
    }

    // Start is called before the first frame update
    void Start()
    {
        game_players = new List<HoleStats>();
        InitHoles();
        cur_time = total_time;

        Advertisement.Initialize("YOUR_GAME_ID",false);

    }

    // Update is called once per frame
    void Update()
    {
        if(!is_ready)
            UpdateReady();
        else if (!is_gameover)
        {
            UpdateTime();
            UpdateScores();
        }
    }

  

    void UpdateReady()
    {
        // ready_time is used up in place, so the countdown runs once per scene load.
        ready_time -= Time.deltaTime;
        UIController.Instance.SetReadyTime(ready_time);
        if (ready_time <= 0)
        {
            SetReady();
        }
    }
    void UpdateTime()
    {
        cur_time-= Time.deltaTime;
        UIController.Instance.SetTime(cur_time);
        if (cur_time <= 0)
        {
            // SetGameOver runs at most once, because Update stops calling UpdateTime once
            // is_gameover is set.
            SetGameOver();
        }
    }

    void SetReady()
    {
        is_ready = true;
        GameMenuController.Instance.OnStartGame();
        StartCoroutine(BalanceBotsScore());
    }
    void SetGameOver()
    {
        is_gameover = true;
        UIController.Instance.SetResultRateList(game_players);
        StartCoroutine(WaitForResultPanel());
    }
    IEnumerator WaitForResultPanel()
    {
        yield return new WaitForSeconds(1);
        GameMenuController.Instance.OnWin();
        yield return new WaitForSeconds(1);
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    void UpdateScores()
    {
        // Builds a new sorted list each frame. OrderByDescending is stable, so players with equal
        // scores keep their relative order.
        game_players = game_players.OrderByDescending(p => p.score).ToList();
        UIController.Instance.SetGameRateList(game_players);
    }

    IEnumerator BalanceBotsScore()
    {
        while (!is_gameover)
        {
            // With the defaults (10 and 3), the wait is 5 to 15 s and the base amount is 2 to 4.
            // mult_time grows from 0 to 7 over the round. For example, 30 s into a 60 s round it
            // is 3.5, and a base of 3 gives 1 + 10.5, which is added as 11 after truncation.
            float pt = add_score_time / 2;
            float wait_time = Random.Range(add_score_time - pt, add_score_time + pt);
            float ps = add_score_value / 3;
            float mult_time= (total_time-cur_time) / total_time * 7;

            float score_inc = 1 + Random.Range(add_score_value - ps, add_score_value + ps) * mult_time;
            // The bonus is computed before the wait, so it reflects the time elapsed when the wait
            // began.
            yield return new WaitForSeconds(wait_time);
            if (is_gameover)
                break;
            // The integer Random.Range excludes its upper bound, so ib is always a valid index.
            int ib = Random.Range(0, hole_bots.Length);
            print("balance add score : " + ib + " bot");
            hole_bots[ib].GetComponent<Hole>().AddScore((int)score_inc);
        }
    }

    void InitHoles()
    {
        // This needs at least hole_bots.Length + 1 spawn points: the bots take the first shuffled
        // points and the player takes the next one.
        var hpp = GameFunctions.GetTransformChildren(holes_init_points_root);
        GameFunctions.ShuffleList(hpp);

        var ln = nicknames.ToList();
        GameFunctions.ShuffleList(ln);

        for(int i = 0; i < hole_bots.Length; i++)
        {
            hole_bots[i].position = hpp[i].position;
            hole_bots[i].GetComponent<HoleStats>().SetNickname(ln[i]);
            game_players.Add(hole_bots[i].GetComponent<HoleStats>());
            UIController.Instance.SetBotNick(i, ln[i]);
        }
        hole_player.position = hpp[hole_bots.Length].position;
        // Falls back to "Player" when no name is saved under PlayerName.
        string pn = PlayerPrefs.GetString("PlayerName", "Player");
        hole_player.GetComponent<HoleStats>().SetNickname(pn);
        game_players.Add(hole_player.GetComponent<HoleStats>());
        UIController.Instance.SetPlayerNick(pn);
    }
}
