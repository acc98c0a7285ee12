/*
 * Animates an object after a hole swallows it. GetAbsorbed raises GetAbsorbedEvent, turns off the
 * collider, lifts the object, makes it a child of the hole and schedules its destruction. From
 * then on, Update sinks and spins it every frame until it is destroyed.
 */
using UnityEngine;
public class AbsorbedUnit : MonoBehaviour
{ 
    public event System.Action GetAbsorbedEvent;

    private Vector3 target_pos;
    private Quaternion target_rot;
    [SerializeField]
    public float cost = 2;
    public bool has_absorbed = false;
    private float absorbing_speed = 5;
    private float absorbing_time = 2.5f;

    void Start()
    {
        
    }


    void Update()
    {
        if (has_absorbed)
            DoAbsorbed();
    }

    void DoAbsorbed()
    {
        // The object is now a child of the hole, so this moves it toward the local point (0,-2,0)
        // under the hole, at 5 units per second.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, Vector3.down*2, absorbing_speed * Time.deltaTime);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, target_rot, absorbing_speed*10 * Time.deltaTime);
    }

    public void GetAbsorbed(Transform  hole)
    {
        if (GetAbsorbedEvent != null)
            GetAbsorbedEvent();
        has_absorbed = true;
        GetComponent<Collider>().enabled = false;

        float rx = Random.Range(-90f, 90f);
        float ry = Random.Range(-90f, 90f);
        float rz = Random.Range(-90f, 90f);

        target_pos = hole.position;
        target_rot = Quaternion.Euler(new Vector3(rx, ry, rz));


        transform.position += Vector3.up * 1.5f;
        transform.parent = hole;
        // The object is destroyed absorbing_time (2.5) seconds after the swallow, whether or not
        // it has reached its target.
        Destroy(gameObject, absorbing_time);
    }
}
