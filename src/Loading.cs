/*
 * Runs a loading screen with two coroutines started together: one waits a random 3 to 5 seconds
 * and then loads the next scene by build index, and the other pulses the text colour until that
 * happens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {
    [SerializeField]
    private Text loading_text;
    [SerializeField]
    private float loading_min_time = 3, loading_max_time = 5;

	// Use this for initialization
	void Start () {
        StartCoroutine(WaitForEndLoading());
        // Start flashing animation
        StartCoroutine(DoFlash());
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator WaitForEndLoading() {
        float time = Random.Range(loading_min_time, loading_max_time);
        yield return new WaitForSeconds(time);

        int ind = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene(ind + 1);
    }

    IEnumerator DoFlash() {
        float tm = 1; // transparancy
        int dir = -1;

        Color col = loading_text.color;
        Color bg_col = new Color(col.r / 2, col.g / 2, col.b / 2, 0.25f);
        Color tx_col = new Color(col.r, col.g, col.b, 1);
        while(true) {
            // PingPong over 0..2, scaled by 0.5, gives a 0..1 blend that repeats every four
            // seconds, moving between a dimmed quarter-alpha tint and the fully opaque text
            // colour.
            col = Color.Lerp(bg_col, tx_col, 0.5f * Mathf.PingPong(Time.time, 2));
            loading_text.color = col;

            yield return new WaitForEndOfFrame();
        }
    }
}
