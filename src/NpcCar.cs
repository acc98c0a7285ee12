/*
 * Sets up a car NPC: picks a random speed from 6 to 35, gives its NavMeshAgent the car waypoints
 * from GameController, and shuts down navigation through StopMove once its AbsorbedUnit reports
 * being absorbed.
 */
using UnityEngine;

public class NpcCar : MonoBehaviour {
    private Animator animator;
    private WayPointMovement point_move;
    private AbsorbedUnit abs_unit;

    private float move_speed;
    private float min_move_speed = 6, max_move_speed = 35;

	// Use this for initialization
	void Start () {
        animator = GetComponent<Animator>();
        point_move = GetComponent<WayPointMovement>();
        abs_unit = GetComponent<AbsorbedUnit>();

        abs_unit.GetAbsorbedEvent += OnGetAbsorbed;

        move_speed = Random.Range(min_move_speed, max_move_speed);
        point_move.agent.speed = move_speed;
        point_move.SetWayPoints(GameController.Instance.GetCarWayPoints());
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnGetAbsorbed() {
        point_move.StopMove();
    }
}
