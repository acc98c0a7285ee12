// Stand-in for the Unity engine: vectors, rotations, colours, rectangles and random numbers,
// written from what the game's scripts call.

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);

    public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    internal static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        Vector3 to = target - current;
        float distance = to.magnitude;
        return distance <= maxDistanceDelta || distance == 0 ? target : current + to / distance * maxDistanceDelta;
    }

    // Degrees between two directions; 0 when either is (nearly) zero.
    public static float Angle(Vector3 from, Vector3 to)
    {
        float length = from.magnitude * to.magnitude;
        if (length < 1e-15f)
            return 0;
        return (float)System.Math.Acos(Mathf.Clamp(Dot(from, to) / length, -1, 1)) * Mathf.Rad2Deg;
    }

    public override string ToString() => string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var u = new Vector3(q.x, q.y, q.z);
        Vector3 t = 2 * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }

    internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
    static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

    static Quaternion AxisAngle(Vector3 axis, float degrees)
    {
        double half = degrees * Mathf.Deg2Rad / 2;
        float s = (float)System.Math.Sin(half);
        return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)System.Math.Cos(half));
    }

    // Turns z degrees about z, then x about x, then y about y.
    public static Quaternion Euler(Vector3 euler) =>
        AxisAngle(Vector3.up, euler.y) * AxisAngle(new Vector3(1, 0, 0), euler.x) * AxisAngle(new Vector3(0, 0, 1), euler.z);

    public static float Angle(Quaternion a, Quaternion b)
    {
        float d = System.Math.Min(System.Math.Abs(Dot(a, b)), 1);
        return d > 0.9999999f ? 0 : 2 * (float)System.Math.Acos(d) * Mathf.Rad2Deg;
    }

    public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
    {
        float angle = Angle(from, to);
        if (angle == 0)
            return to;
        float t = System.Math.Min(1, maxDegreesDelta / angle);
        if (Dot(from, to) < 0)
            to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
        double theta = System.Math.Acos(System.Math.Min(Dot(from, to), 1));
        float a = (float)(System.Math.Sin((1 - t) * theta) / System.Math.Sin(theta));
        float b = (float)(System.Math.Sin(t * theta) / System.Math.Sin(theta));
        return new Quaternion(a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
    }

    // The rotation that turns the z axis to forward with no roll; identity for a zero forward.
    public static Quaternion LookRotation(Vector3 forward)
    {
        Vector3 f = forward.normalized;
        if (f.magnitude == 0)
            return identity;
        return Euler(new Vector3(-(float)System.Math.Asin(f.y) * Mathf.Rad2Deg, (float)System.Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0));
    }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color white => new Color(1, 1, 1, 1);
    public static Color red => new Color(1, 0, 0, 1);
    public static Color green => new Color(0, 1, 0, 1);
    public static Color yellow => new Color(1, 0.92f, 0.016f, 1);

    public static Color operator +(Color p, Color q) => new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
    public static Color operator -(Color p, Color q) => new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a);

    public static Color Lerp(Color p, Color q, float t)
    {
        t = Mathf.Clamp(t, 0, 1);
        return new Color(p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);
    }

    public override string ToString() => string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
}

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public static class Mathf
{
    public const float Deg2Rad = (float)System.Math.PI / 180, Rad2Deg = 180 / (float)System.Math.PI;

    internal static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);

    // Goes from 0 up to length and back down as t grows.
    public static float PingPong(float t, float length)
    {
        float m = t % (2 * length);
        if (m < 0)
            m += 2 * length;
        return length - System.Math.Abs(m - length);
    }
}

public static class Random
{
    static readonly System.Random source = new();

    // In [0, 1], both ends included.
    public static float value => (float)source.Next(int.MaxValue) / (int.MaxValue - 1);

    public static float Range(float min, float max) => min + (max - min) * value;

    // In [min, max), max left out.
    public static int Range(int min, int max) => max > min ? source.Next(min, max) : min;
}
