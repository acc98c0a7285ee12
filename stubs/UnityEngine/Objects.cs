// Stand-in for the Unity engine: objects, components, behaviours and the transform tree. A
// destroyed object equals null and is false, as in Unity.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !a && !b;
    public static bool operator !=(Object a, Object b) => !(a == b);

    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static void Destroy(GameObject obj, float t = 0) => Engine.Destroy(obj, t);
    public static void DestroyObject(GameObject obj, float t = 0) => Engine.Destroy(obj, t);

    public static Object FindObjectOfType(System.Type type) =>
        Engine.ActiveObjects().SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);

    // Clones the object with its children and components under parent, keeping its local
    // placement, and wakes the clone at once.
    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        GameObject clone = Copy(original, parent);
        clone.name = original.name + "(Clone)";
        Engine.Wake(new[] { clone.transform });
        return clone;
    }

    static GameObject Copy(GameObject original, Transform parent)
    {
        var clone = new GameObject(original.name);
        clone.SetActive(original.activeSelf);
        clone.transform.parent = parent;
        clone.transform.localPosition = original.transform.localPosition;
        clone.transform.localRotation = original.transform.localRotation;
        clone.transform.localScale = original.transform.localScale;
        // Each copied component comes from MemberwiseClone, a shallow copy, so its references to
        // objects inside the original hierarchy still point at the originals; Unity's Instantiate
        // remaps such references to the clone's own objects.
        foreach (Component c in original.components.Where(c => !(c is Transform)))
            clone.Attach(c.Clone());
        foreach (Transform child in original.transform)
            Copy(child.gameObject, clone.transform);
        return clone;
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform();
        Attach(transform);
        Engine.roots.Add(transform);
    }

    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
    /// behaviours when its active state changes.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    internal void Attach(Component c)
    {
        c.gameObject = this;
        components.Add(c);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        // Components named by a RequireComponent attribute on T are not added here, whereas Unity
        // adds them along with T.
        var c = new T();
        Attach(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    // The first object of that name among the loaded scene's active objects.
    public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(o => o.name == name);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInParent<T>()
    {
        // Inactive objects are searched too, whereas Unity's GetComponentInParent without
        // includeInactive skips components on inactive objects.
        for (Transform t = transform; !(t is null); t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null)
                return c;
        }
        return default;
    }

    internal Component Clone() => (Component)MemberwiseClone();
}

public class Behaviour : Component
{
    internal bool started;

    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
    // Runs the routine up to its first yield now; the frame loop resumes it.
    public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, routine = routine });

    public static void print(object message) => System.Console.WriteLine(message);
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class WaitForEndOfFrame { }

public class Transform : Component, IEnumerable
{
    Transform parent_transform;
    internal readonly List<Transform> children = new();

    internal Transform() { }

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

    // Setting the parent keeps the world position and rotation.
    public Transform parent
    {
        get => parent_transform;
        set
        {
            Vector3 p = position;
            Quaternion r = rotation;
            (parent_transform is null ? Engine.roots : parent_transform.children).Remove(this);
            parent_transform = value;
            (value is null ? Engine.roots : value.children).Add(this);
            position = p;
            rotation = r;
        }
    }

    public Vector3 position
    {
        get => parent is null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
        set => localPosition = parent is null ? value : Vector3.Divide(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
    }

    public Quaternion rotation
    {
        get => parent is null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    // A direct child by name, inactive ones too.
    public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

    public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

    public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
}

public class SerializeField : System.Attribute { }
public class HideInInspector : System.Attribute { }
public class SelectionBase : System.Attribute { }

public class HeaderAttribute : System.Attribute
{
    public HeaderAttribute(string header) { }
}

public class RequireComponent : System.Attribute
{
    public RequireComponent(System.Type type) { }
}
