/*
 * Steers the player's hole toward the mouse whenever GameController allows play.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
    [SerializeField]
    private Hole hole;

    private Camera cam;
    private float dist;

	// Use this for initialization
	void Start () {
        cam = Camera.main;
        dist = 50;
    }
	
	// Update is called once per frame
	void Update () {
        if (!GameController.Instance.CanPlay())
            return;

        Vector3 mPosition = Input.mousePosition;
        // The screen point is projected 50 units in front of the camera, then flattened to the
        // hole's height so the normalized direction lies in the ground plane.
        mPosition.z = dist;
        Vector3 target = Camera.main.ScreenToWorldPoint(mPosition);
        target.y = hole.transform.position.y;
        Vector3 direction = (target - hole.transform.position).normalized;
        hole.Move(direction);
    }
}
