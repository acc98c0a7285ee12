/*
 * Steers a computer hole. A coroutine keeps picking a random target point inside the world
 * rectangle centred on GameController.center_point, stores the unit direction toward it, and waits
 * 0.25 to 2 seconds. Update passes that direction to hole.Move every frame, but only while CanPlay
 * is true. Editor gizmos draw the rectangle and the current target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotControl : MonoBehaviour
{
    [SerializeField]
    private Hole hole;
    private Vector3 vmove;
    private Vector3 vpos;
    private float next_dir_time = 1.0f;
    private bool is_moving = true;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitForChangeDirection());
    }

    // Update is called once per frame
    void Update()
    {
        if (GameController.Instance.CanPlay())
            hole.Move(vmove);
    }

    IEnumerator WaitForChangeDirection()
    {
        // is_moving is never cleared in this class, so new targets keep being picked during the
        // countdown and after game over; Update simply ignores them then.
        while (is_moving)
        {
            var cp = GameController.Instance.center_point.position;
            float ww = GameController.Instance.WORLD_WIDTH;
            float wh = GameController.Instance.WORLD_HEIGHT; 
            float xleft = cp.x - ww / 2;
            float xright = cp.x + ww / 2;
            float zdown = cp.z - wh / 2;
            float zup = cp.z + wh / 2;
            float xp = GameFunctions.NextGaussianRange(xleft, xright);
            float zp = GameFunctions.NextGaussianRange(zdown, zup);
            vpos = new Vector3(xp, hole.transform.position.y, zp);
            // The heading is fixed when the target is chosen, so the hole keeps moving the same
            // way past the target until the next pick.
            vmove = (vpos - hole.transform.position).normalized;
            next_dir_time = GameFunctions.NextGaussianRange(0.25f, 2f);
            yield return new WaitForSeconds(next_dir_time);
        }
    }

    private void OnDrawGizmos()
    {
        var cp = GameController.Instance.center_point.position;
        float ww = GameController.Instance.WORLD_WIDTH;
        float wh = GameController.Instance.WORLD_HEIGHT;

        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(cp, new Vector3(ww,5,wh));

        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(hole.transform.position, vpos);
    }
}
