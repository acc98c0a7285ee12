// Stand-in for the Unity engine: a navigation agent without a nav mesh, which goes straight to
// its destination at speed units a second.

namespace UnityEngine.AI;

public class NavMeshAgent : Behaviour
{
    public float speed, stoppingDistance;
    public bool isStopped;
    Vector3 destination;

    public bool pathPending => false;
    public float remainingDistance => Vector3.Distance(transform.position, destination);

    public bool SetDestination(Vector3 target)
    {
        destination = target;
        return true;
    }

    internal void Move(float seconds)
    {
        if (!isStopped)
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * seconds);
    }
}
