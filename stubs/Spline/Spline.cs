// Stand-in for the Spline plug-in: a path through its nodes, read by a parameter from 0 to 1
// along its length, with the orientation along it and the shortest connection to it.
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
    public List<Transform> splineNodes;

    float Length()
    {
        float length = 0;
        for (int i = 1; i < splineNodes.Count; i++) length += (splineNodes[i].position - splineNodes[i - 1].position).magnitude;
        return length;
    }

    public Vector3 GetPositionOnSpline(float param)
    {
        if (splineNodes.Count == 1) return splineNodes[0].position;
        float left = Mathf.Clamp01(param) * Length();
        for (int i = 1; i < splineNodes.Count; i++)
        {
            Vector3 a = splineNodes[i - 1].position, b = splineNodes[i].position;
            float segment = (b - a).magnitude;
            if (left <= segment || i == splineNodes.Count - 1) return Vector3.Lerp(a, b, segment > 0 ? left / segment : 1);
            left -= segment;
        }
        return splineNodes[0].position;
    }

    public Quaternion GetOrientationOnSpline(float param)
    {
        Vector3 ahead = GetPositionOnSpline(Mathf.Clamp01(param + 0.001f)) - GetPositionOnSpline(Mathf.Clamp01(param - 0.001f));
        return ahead.magnitude > 0 ? Quaternion.LookRotation(ahead) : Quaternion.identity;
    }

    /// <summary>From the point to the nearest point of the spline, refined over iterations.</summary>
    public Vector3 GetShortestConnection(Vector3 point, int iterations)
    {
        int samples = 10;
        float best = 0;
        float lo = 0, hi = 1;
        for (int it = 0; it < Mathf.Clamp(iterations, 1, 30); it++)
        {
            float bestDistance = float.MaxValue;
            for (int i = 0; i <= samples; i++)
            {
                float p = Mathf.Clamp01(lo + i * (hi - lo) / samples);
                float d = (GetPositionOnSpline(p) - point).magnitude;
                if (d < bestDistance) { bestDistance = d; best = p; }
            }
            float step = (hi - lo) / samples;
            lo = Mathf.Clamp01(best - step);
            hi = Mathf.Clamp01(best + step);
        }
        return GetPositionOnSpline(best) - point;
    }
}
