/*
 * Shows and hides UI panels and loads scenes in response to buttons and GameController.
 * OnStartGame swaps the ready panel for the game panel, OnWin and OnLose reveal the end panels,
 * and pause freezes time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMenuController : Singleton<GameMenuController>
{
    [SerializeField]
    GameObject panel_ready;
    [SerializeField]
    GameObject panel_game;
    [SerializeField]
    GameObject panel_pause;
    [SerializeField]
    GameObject panel_win;
    [SerializeField]
    GameObject panel_lose;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnButtonPause()
    {
        panel_pause.SetActive(true);
        // With timeScale 0, Time.deltaTime is zero, so the GameController countdowns stop.
        Time.timeScale = 0;
    }
    public void OnButtonContinue()
    {
        panel_pause.SetActive(false);
        Time.timeScale = 1;
    }
    public void OnButtonNextLevel()
    {
        // Time.timeScale is global and survives scene loads, so it is reset before loading. The
        // next level is the next build index.
        Time.timeScale = 1;
        int curscene = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadSceneAsync(curscene + 1);
    }
    public void OnButtonPlay(int _scene=1)
    {
        // Unlike the other scene buttons, this one leaves Time.timeScale unchanged.
        SceneManager.LoadSceneAsync(_scene);
    }
    public void OnButtonRestart()
    {
        Time.timeScale = 1;
        int curscene = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadSceneAsync(curscene);
    }
    public void OnButtonMenu(int _scene=0)
    {
        Time.timeScale = 1;
        SceneManager.LoadSceneAsync(_scene);
    }

    public void OnStartGame()
    {
        panel_ready.SetActive(false);
        panel_game.SetActive(true);
    }

    public void OnWin()
    {
        panel_win.SetActive(true);
    }

    public void OnLose()
    {
        panel_lose.SetActive(true);
    }
}
