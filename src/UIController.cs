/*
 * Writes game state into the HUD: nicknames above holes, the match timer and countdown, the
 * player's score with a floating ScorePart, and ranking rows. The ranking methods take HoleStats
 * already in rank order and fill the i-th child row of a Rate_list with place, score and nickname.
 * They outline the player's row in player_color and the others in enemy_color, and each list needs
 * at least as many rows as holes. Start must run before these methods, since it looks up both
 * Rate_list children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIController : Singleton<UIController> {
    [SerializeField]
    private Transform player_local_ui;

    [SerializeField]
    private Transform[] bots_local_ui;

    [SerializeField]
    private Transform score_part_pos;
    [SerializeField]
    private GameObject score_part;

    [SerializeField]
    private Transform game_data;
    private Transform game_rate_list;

    [SerializeField]
    private Transform result_panel;
    private Transform result_rate_list;

    [SerializeField]
    private Transform ready_panel;

    [SerializeField]
    private Color player_color = Color.green;
    [SerializeField]
    private Color enemy_color = Color.red;
    [SerializeField]
    private Color alert_color = Color.red;

	// Use this for initialization
	void Start () {
        game_rate_list = game_data.Find("Rate_list");
        result_rate_list = result_panel.Find("Rate_list");
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    // Set player's nickname over his head
    public void SetPlayerNick(string _nick) {
        Text nck = player_local_ui.GetChild(0).Find("Nickname").GetComponent<Text>();
        nck.text = _nick;
    }

    public void SetBotNick (int i, string _nick) {
        print(bots_local_ui[i] + ", " + bots_local_ui[i].Find("Nickname"));
        Text nck = bots_local_ui[i].GetChild(0).Find("Nickname").GetComponent<Text>();
        nck.text = _nick;
    } 

    public void SetTime (float _time) {
        Text timer = game_data.Find("Timer").Find("Timer").GetComponent<Text>();
        // The cast applies before the division, so 75.9 becomes 75, which gives 1 minute 15
        // seconds and "1:15"; seconds under 10 get a leading zero, so 65 shows "1:05".
        int min = (int)_time / 60;
        int sec = (int)_time % 60;
        string time_str = min + ":" + (sec < 10 ? "0" : "") + sec;
        string time_over = "Time out!";
        timer.text = _time > 0 ? time_str : time_over; 

        // At 10 seconds or fewer the timer text turns alert_color, and this also happens after
        // time runs out.
        if(_time <= 10)
            timer.color = alert_color;
    }

    public void SetReadyTime (float _time) {
        Text timer = ready_panel.Find("Seconds").GetComponent<Text>();
        // The cast truncates, so 2.7 seconds shows as "2...".
        timer.text = (int)_time + "...";
    }

    public void AddScore (float _inc, float _score) {
        // Set score text
        Text score = game_data.Find("Player_score").Find("Score").GetComponent<Text>();
        score.text = "Score: " + _score;

        // Add score text on floor
        GameObject score_prt = Instantiate(score_part, score_part_pos);
        // The ScorePart is spawned under score_part_pos, then rises and destroys itself when its
        // life time ends.
        score_prt.GetComponent<ScorePart>().SetText("+" + _inc);
    }

    public void SetGameRateList(List<HoleStats> holes) {
        for (int i = 0; i < holes.Count; i++) {
            Text rtxt = game_rate_list.GetChild(i).Find("Text").GetComponent<Text>();
            Outline bg = game_rate_list.GetChild(i).Find("Bg").GetComponent<Outline>();
            rtxt.text = (i+1) + ": " + holes[i].score + " - " + holes[i].nickname;
            bg.effectColor = holes[i].is_player ? player_color : enemy_color;
        }
    }

    public void SetResultRateList(List<HoleStats> holes) {
        // The in-game ranking is hidden once the final results are shown.
        game_rate_list.gameObject.SetActive(false);
        for (int i = 0; i < holes.Count; i++) {
            // Player place result
            if (holes[i].is_player) {
                Text place_res = result_panel.Find("Your_result").GetComponent<Text>();
                Text score_res = result_panel.Find("Your_result_score").GetComponent<Text>(); 
                place_res.text = "You finished at " + (i + 1) + " place!";
                // The headline score is the integer from GetScore, while the rows below show the
                // raw float score.
                score_res.text = "Your score: " + holes[i].GetScore();
            }

            Text rtxt = result_rate_list.GetChild(i).Find("Text").GetComponent<Text>();
            Outline bg = result_rate_list.GetChild(i).Find("Bg").GetComponent<Outline>();
            rtxt.text = (i + 1) + ": (score: " + holes[i].score + ") - " + holes[i].nickname;
            bg.effectColor = holes[i].is_player ? player_color : enemy_color;
        }
    }

    /// <summary>
    /// Uses the same row format as SetGameRateList but works on any given panel, so it can fill
    /// either list.
    /// </summary>
    public void SetRateList(Transform list_panel, List<HoleStats> holes) {
        for (int i = 0; i < holes.Count; i++) {
            Text rtxt = list_panel.GetChild(i).Find("Text").GetComponent<Text>();
            Outline bg = list_panel.GetChild(i).Find("Bg").GetComponent<Outline>();
            rtxt.text = (i + 1) + ": " + holes[i].score + " - " + holes[i].nickname;
            bg.effectColor = holes[i].is_player ? player_color : enemy_color;
        }
    }
}
