/*
 * Static helpers for randomness and lists: a normal random sample, that sample folded into a
 * range, clamping, listing a transform's direct children, and in-place shuffling.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameFunctions : Singleton<GameFunctions>
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static float NextGaussianDouble()//гауссовский разлет
    {
        double u, v;
        double s;
        // Polar method: draws points in the square until one falls strictly inside the unit
        // circle, then scales u into a standard normal value and discards v's value.
        do
        {
            u = 2 * Random.value - 1.0;
            v = 2 * Random.value - 1.0;
            s = u * u + v * v;
        } while (s >= 1.0);

        double fac = System.Math.Sqrt(-2 * System.Math.Log(s) / s);
        return (float)(u * fac);
    }
    public static float NextGaussianRange(float min, float max)
    {
        float x = NextGaussianDouble();
        // Keeps only the fractional part of the magnitude, so -1.3 becomes 0.3 and the result lies
        // in [min, max).
        x = System.Math.Abs(x) % 1;
        return min + x * (max - min);
    }

    public static float Clampf(float value, float min, float max)
    {
        if (value < min)
        {
            value = min;
        }
        if (value > max)
        {
            value = max;
        }
        return value;
    }
    public static List<Transform> GetTransformChildren(Transform root)
    {
        List<Transform> result = new List<Transform>();
        foreach (Transform child in root)
        {
            result.Add(child);
        }
        return result;
    }

    public static void ShuffleList<T>(List<T> list)
    {
        int n = list.Count;
        // Makes Count swaps between two random positions, which may be the same position. An empty
        // or one-item list is left unchanged.
        for (int i = 0; i < n; i++)
        {
            int i1 = Random.Range(0, list.Count);
            int i2 = Random.Range(0, list.Count);
            T x = list[i1];
            list[i1] = list[i2];
            list[i2] = x;
        }
    }
}
