/*
 * Moves a NavMeshAgent around a set of waypoints, either in order with wraparound or by random
 * picks, and sometimes pauses at a point it has reached. Awake leaves the agent stopped, and it
 * only moves after SetWayPoints, so Awake must run first. StopMove disables the agent and
 * StartMove restores the saved speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class WayPointMovement : MonoBehaviour {
    [HideInInspector]
    public NavMeshAgent agent;
    public Transform[] way_points;
    private int ind_point = 0;

    [SerializeField]
    private bool is_random_point;

    [SerializeField]
    private float rest_time = 3;
    [SerializeField]
    private float rest_chance = 0.25f; // chance to take rest
    private float move_speed; // speed to resume with after StopMove

    public void SetWayPoints(List<Transform> points) {
        way_points = points.ToArray();
        // The starting point is random within the list, which must hold at least one point.
        ind_point = Random.Range(0, way_points.Length);
        agent.SetDestination(way_points[ind_point].position);
        agent.isStopped = false;
    }

    void Awake() {
        agent = GetComponentInParent<NavMeshAgent>();
        agent.isStopped = true;
    }
    
    void Update () {
        if (!agent.enabled)
            return;

        // This is skipped while resting, so each arrival is handled once. On a rest roll the
        // coroutine stops the agent at once, and the next destination is set during the pause, so
        // the agent heads there when rest_time ends.
        if (HasReachedPoint() && !agent.isStopped) {
            // set rest chance
            if(Random.Range(0f, 1f) < rest_chance)
                StartCoroutine(RestAfterMove());

            if(is_random_point)
                NextRandomWayPoint();
            else
                NextWayPoint();
        }
    }

    public event System.Action StopMovementEvent;
    public event System.Action ResumeMovementEvent;

    IEnumerator RestAfterMove() {
        // Call stop move event
        if (StopMovementEvent != null)
            StopMovementEvent();

        agent.isStopped = true;
        yield return new WaitForSeconds(rest_time);

        // Call resume move event
        if (ResumeMovementEvent != null)
            ResumeMovementEvent();

        agent.isStopped = false;
    }

    void NextWayPoint() {
        ind_point++;
        if (ind_point >= way_points.Length) ind_point = 0;
        agent.SetDestination(way_points[ind_point].position);
    }

    void NextRandomWayPoint() {
        int ind = 0;
        do {
            ind = Random.Range(0, way_points.Length);
        } while (ind == ind_point && way_points.Length > 1);
        ind_point = ind;
        agent.SetDestination(way_points[ind_point].position);
    }

    bool HasReachedPoint() {
        // Arrival is judged only after the path has been computed.
        return !agent.pathPending && agent.remainingDistance <= agent.stoppingDistance;
    }

    public void StopMove() {
        agent.isStopped = true;
        move_speed = agent.speed;
        agent.speed = 0;
        agent.enabled = false;
    }

    public void StartMove() {
        if (!agent.enabled) {
            agent.enabled = true;
            agent.speed = move_speed;
        }
        agent.isStopped = false;
    }
}
