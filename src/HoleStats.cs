using UnityEngine;

public class HoleStats : MonoBehaviour {
    public string nickname;
    public float score = 0;
    public bool is_player = false;

	// Use this for initialization
	void Start () {
        is_player = GetComponent<Hole>().is_player;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void AddScore(float _inc) {
        score += _inc;
    }

    public int GetScore() {
        return (int)score;
    }

    public void SetNickname (string _nick) {
        nickname = _nick;
    }
}
