/*
 * Sets up a pedestrian NPC with a random speed from 2 to 6 on the people waypoints, and mirrors
 * WayPointMovement's rest and resume events as Idle and Move animator triggers.
 */
using UnityEngine;

public class NpcMan : MonoBehaviour {
    private Animator animator;
    private WayPointMovement point_move;
    private AbsorbedUnit abs_unit;

    private float move_speed;
    private float min_move_speed = 2, max_move_speed = 6;

    // Use this for initialization
    void Start() {
        animator = GetComponent<Animator>();
        point_move = GetComponent<WayPointMovement>();
        abs_unit = GetComponent<AbsorbedUnit>();

        point_move.StopMovementEvent += OnWayStop;
        point_move.ResumeMovementEvent += OnWayResume;
        abs_unit.GetAbsorbedEvent += OnGetAbsorbed;

        move_speed = Random.Range(min_move_speed, max_move_speed);
        point_move.agent.speed = move_speed;
        point_move.SetWayPoints(GameController.Instance.GetPeopleWayPoints());
    }

    void OnWayStop() {
        animator.SetTrigger("Idle");
    }

    void OnWayResume() {
        animator.SetTrigger("Move");
    }

    /// <summary>
    /// Disabling the agent here also keeps WayPointMovement.Update from choosing further waypoints,
    /// because it returns early while the agent is disabled.
    /// </summary>
    void OnGetAbsorbed() {
        animator.SetTrigger("Death");
        point_move.StopMove();
    }

    // Update is called once per frame
    void Update() {

    }
}
