/*
 * Fades a logo sprite in from transparent while darkening the BgLogo background, holds the logo on
 * screen, then loads the next scene by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoMenu : MonoBehaviour {

    private SpriteRenderer sprite, bg;
    private float speed_color;
    private float time_display; // after full display logo

	// Use this for initialization
	void Start () {
        sprite = GetComponent<SpriteRenderer>();
        bg = GameObject.Find("BgLogo").GetComponent<SpriteRenderer>();
        sprite.color = new Color(1,1,1,0);
        speed_color = 0.25f;
        time_display = 1.75f;
        StartCoroutine(DoChangeOpacity());
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator DoChangeOpacity() {
        yield return new WaitForSeconds(time_display / 3);
        while (sprite.color.a < 1) {
            // For t below 1 the Lerp returns t itself, so the first frame adds 0.005 alpha;
            // speed_color then grows 0.5% each frame to speed up the fade, and the background
            // loses a fifth of dc on each colour channel.
            float dc = Mathf.Lerp(0, 1, speed_color * 0.02f);
            sprite.color += new Color(0,0,0,dc);
            bg.color -= new Color(dc/5, dc/5, dc/5, 0);
            speed_color *= 1.005f;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(time_display);

        int ind = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene(ind + 1);
    }
}
