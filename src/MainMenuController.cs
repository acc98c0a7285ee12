/*
 * Fills the name field from PlayerPrefs, with Player as the default, and on Play stores the typed
 * name under the same key before loading the scene with the given build index asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : Singleton<MainMenuController> {
    [SerializeField]
    private InputField input_player;

	// Use this for initialization
	void Start () {
        string pl_name = PlayerPrefs.GetString("PlayerName", "Player");
        input_player.text = pl_name;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnButtonPlay(int _scene = 1) { 
        string player_name = input_player.text;
        PlayerPrefs.SetString("PlayerName", player_name);
        SceneManager.LoadSceneAsync(_scene);
    }
}
