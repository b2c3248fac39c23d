/*
 * Moves and turns its transform along a spline each physics step. passedTime grows by speed each
 * second and is wrapped into the range 0 to 1 before the spline is sampled.
 */
using UnityEngine;

public class SplineAnimator : MonoBehaviour
{

    public Spline spline;
    public float offSet;
    public float speed = 1f;
    public float passedTime = 0f;
    public WrapMode wrapMode = WrapMode.Once;

    private void FixedUpdate()
    {
        // Unity returns the fixed timestep for Time.deltaTime inside FixedUpdate, so progress
        // depends on speed and not on frame rate.
        passedTime += Time.deltaTime * speed;
        // Position and rotation are sampled with the same wrapped parameter, so the object always
        // faces along the point it sits on.
        transform.position = spline.GetPositionOnSpline(WrapValue(passedTime + offSet, 0f, 1f, wrapMode));
        transform.rotation = spline.GetOrientationOnSpline(WrapValue(passedTime + offSet, 0f, 1f, wrapMode));
    }
    /// <summary>
    /// Maps v into start to end. With v = 1.3, Loop gives 0.3, Once clamps to 1, and PingPong gives
    /// 0.7.
    /// </summary>
    float WrapValue(float v, float start, float end, WrapMode wMode)
    {
        switch (wMode)
        {
            case WrapMode.Default:
            case WrapMode.Loop:
                return Mathf.Repeat(v, end - start) + start;
            case WrapMode.Once:
            case WrapMode.ClampForever:
                return Mathf.Clamp(v, start, end);
            case WrapMode.PingPong:
                return Mathf.PingPong(v, end - start) + start;
        }
        return v;
    }
}
