/*
 * Moves one hole across the arena, clamps it each frame inside the world rectangle from
 * GameController, and swallows the AbsorbedUnits it touches. Absorb rejects units that cost more
 * than absorb_cost. Otherwise AddScore raises that threshold, widens the figure and credits
 * HoleStats, and the player's hole also plays the suction sound and updates the UI score.
 */
using UnityEngine;

[SelectionBase]
public class Hole : MonoBehaviour {
    [SerializeField]
    private float move_speed = 15;
    /// <summary>
    /// Fraction of an absorbed cost that is added both to absorb_cost and to the figure's scale.
    /// </summary>
    private float mult_absorb = 0.05f;
    public float absorb_cost = 4;
    [SerializeField]
    public bool is_player;
    [SerializeField]
    private GameObject absorb_effect;

    private Transform figure;
    private Transform pointer;
    public HoleStats stats;

    // Use this for initialization
    void Start() {
        // Child 0 is the figure, and for the player that figure's own child 0 is the direction
        // pointer.
        figure = transform.GetChild(0);
        if(is_player)
            pointer = figure.GetChild(0);
        stats = GetComponent<HoleStats>();
    }
	
	// Update is called once per frame
	void Update () {
        CheckOutOfBounds();
    }

    void CheckOutOfBounds() {
        // Game world sizes
        Vector3 world_center = GameController.Instance.center_point.position;
        float width = GameController.Instance.WORLD_WIDTH;
        float height = GameController.Instance.WORLD_HEIGHT;

        // The world is a rectangle centered on center_point, with width along x and height along
        // z; for example, center x 0 and width 100 clamp x to -50..50.
        float left = world_center.x - width / 2;
        float right = world_center.x + width / 2;
        float down = world_center.z - height / 2;
        float up = world_center.z + height / 2;

        Vector3 pos = transform.position;
        pos.x = GameFunctions.Clampf(pos.x, left, right);
        pos.z = GameFunctions.Clampf(pos.z, down, up);
        transform.position = pos;
    }

    public void Move(Vector3 dir) {
        transform.position += new Vector3(dir.x * move_speed * Time.deltaTime, 0, dir.z * move_speed * Time.deltaTime);

        float angle = Vector3.Angle(Vector3.zero, dir);
        if(is_player)
            pointer.rotation = Quaternion.LookRotation(dir);
    }

    void OnTriggerEnter(Collider col) {
        AbsorbedUnit au = col.GetComponent<AbsorbedUnit>();
        if (au && !au.has_absorbed)
            Absorb(au);
    }

    void Absorb(AbsorbedUnit au) {
        // Check if hole can absorb this object
        if (au.cost > absorb_cost)
        {
            return;
        }

        // Add score
        AddScore(au.cost);

        // Pass object into hole
        au.GetAbsorbed(transform);

        // Play sound 
        if(is_player)
            SoundManager.Instance.PlaySuctionSound();

        // Do effect
        GameObject hole_effect = Instantiate(absorb_effect, transform);
        DestroyObject(hole_effect, 1);
        // Show score part text
        if (is_player)
            UIController.Instance.AddScore(au.cost, stats.GetScore());
    }

    /// <summary>
    /// With cost 4, score_inc is 0.2, so absorb_cost goes from 4 to 4.2 and the figure widens by
    /// 0.2 on x and z, while HoleStats receives the full 4.
    /// </summary>
    public void AddScore(float cost) {
        // Score for Larger scale
        float score_inc = (cost * mult_absorb);
        absorb_cost += score_inc;
        // Add holestats score
        stats.AddScore(cost);

        // Add scale
        figure.localScale += new Vector3(score_inc, 0, score_inc);
    }
}
