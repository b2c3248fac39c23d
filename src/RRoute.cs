using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ball's kick path: a smooth curve through the points given to SetOption, read by the
/// fraction of its length from 0 at the first point to 1 at the last.
/// </summary>
public class RRoute : MonoBehaviour
{
    public int samplesPerSpan = 10;
    private List<Vector3> points = new List<Vector3>();
    private List<Vector3> samples = new List<Vector3>();
    private List<float> distances = new List<float>();

    public void SetOption(List<Vector3> positions)
    {
        points = new List<Vector3>(positions);
        CalculateSegments();
    }

    /// <summary>
    /// Samples the Catmull-Rom curve through the points and sums the distance along it.
    /// </summary>
    public void CalculateSegments()
    {
        samples.Clear();
        distances.Clear();
        for (int i = 0; i + 1 < points.Count; i++)
        {
            Vector3 p0 = points[Mathf.Clamp(i - 1, 0, points.Count - 1)];
            Vector3 p1 = points[i];
            Vector3 p2 = points[i + 1];
            Vector3 p3 = points[Mathf.Clamp(i + 2, 0, points.Count - 1)];
            for (int s = 0; s < samplesPerSpan; s++)
            {
                samples.Add(CatmullRom(p0, p1, p2, p3, (float)s / samplesPerSpan));
            }
        }
        if (points.Count > 0)
        {
            samples.Add(points[points.Count - 1]);
        }
        for (int i = 0; i < samples.Count; i++)
        {
            distances.Add(i == 0 ? 0 : distances[i - 1] + (samples[i] - samples[i - 1]).magnitude);
        }
    }

    static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float t2 = t * t;
        float t3 = t2 * t;
        return ((p1 * 2f) + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2 + (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f;
    }

    public float GetLength()
    {
        return distances.Count == 0 ? 0 : distances[distances.Count - 1];
    }

    public Vector3 GetPositionOnRoute(float factor)
    {
        if (samples.Count == 0)
            return Vector3.zero;
        int i = FindSegment(factor, out float t);
        return i + 1 < samples.Count ? Vector3.Lerp(samples[i], samples[i + 1], t) : samples[i];
    }

    public Quaternion GetOrientationOnRoute(float factor)
    {
        if (samples.Count < 2)
            return Quaternion.identity;
        int i = Mathf.Min(FindSegment(factor, out float t), samples.Count - 2);
        Vector3 direction = samples[i + 1] - samples[i];
        return direction.magnitude > 0 ? Quaternion.LookRotation(direction) : Quaternion.identity;
    }

    /// <summary>
    /// The sample segment that holds the distance factor x length, and how far into it.
    /// </summary>
    int FindSegment(float factor, out float t)
    {
        float distance = Mathf.Clamp01(factor) * GetLength();
        for (int i = 0; i + 1 < samples.Count; i++)
        {
            float span = distances[i + 1] - distances[i];
            if (distance <= distances[i + 1])
            {
                t = span > 0 ? (distance - distances[i]) / span : 0;
                return i;
            }
        }
        t = 0;
        return samples.Count - 1;
    }
}
