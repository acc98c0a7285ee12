/*
 * Each frame, turns the object toward the main camera within the world y-z plane, then flips it
 * 180 degrees so its front faces the viewer.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    private Camera cam;
    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        var eye_pos = cam.transform.position;
        eye_pos.x = transform.position.x;
        transform.LookAt(eye_pos);
        transform.Rotate(0, 180, 0);
    }
}
