// Stand-in for the Unity engine: camera, physics, sprites, sound, animation, GUI and saved
// settings, each doing only what the game's scripts call. Sound and animation print one line of
// what a player would hear or see.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Camera : Behaviour
{
    public float fieldOfView = 60;

    // The scene's first enabled camera.
    public static Camera main => Engine.ActiveObjects().SelectMany(o => o.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);

    // A perspective projection: x and y are screen pixels, z the distance in front of the camera.
    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        float half_height = position.z * (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float half_width = half_height * Screen.width / Screen.height;
        var local = new Vector3((position.x / Screen.width * 2 - 1) * half_width, (position.y / Screen.height * 2 - 1) * half_height, position.z);
        return transform.position + transform.rotation * local;
    }
}

// A sphere of radius half the larger of the object's x and z scale.
public class Collider : Behaviour
{
    public bool isTrigger;

    internal float radius => System.Math.Max(transform.lossyScale.x, transform.lossyScale.z) / 2;
}

public class SpriteRenderer : Component
{
    public Color color { get; set; } = Color.white;
}

public class Animator : Behaviour
{
    public void SetTrigger(string name) => System.Console.WriteLine(gameObject.name + " animation: " + name);
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public void PlayOneShot(AudioClip clip) => System.Console.WriteLine("sound: " + clip.name);
}

public enum TextAnchor { UpperLeft }

public class GUIStyleState
{
    public Color textColor;
}

public class GUIStyle
{
    public TextAnchor alignment;
    public int fontSize;
    public GUIStyleState normal = new();
}

public static class GUI
{
    // The labels drawn in the last frame's OnGUI.
    public static readonly List<(Rect position, string text)> labels = new();

    public static void Label(Rect position, string text, GUIStyle style) => labels.Add((position, text));
}

// Editor drawing: nothing is drawn here.
public static class Gizmos
{
    public static Color color { get; set; }
    public static void DrawWireCube(Vector3 center, Vector3 size) { }
    public static void DrawLine(Vector3 from, Vector3 to) { }
}

// Kept in memory for the run.
public static class PlayerPrefs
{
    static readonly Dictionary<string, string> values = new();

    public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out string value) ? value : defaultValue;
    public static void SetString(string key, string value) => values[key] = value;
}
