// Stand-in for the NGUI plug-in parts the game uses: UICamera's hovered and selected objects (set
// by the host from input), UILabel, and UITweener with TweenColor, TweenScale and TweenPosition
// moving their value from/to over a duration.
using StandIn;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
    public static GameObject selectedObject;

    static UICamera() { Engine.Cleared += () => hoveredObject = selectedObject = null; }
}

public class UILabel : MonoBehaviour
{
    public string text;
    public Color color = Color.white;
}

public abstract class UITweener : MonoBehaviour
{
    public int tweenGroup;
    public float duration = 1;
    float factor;
    bool forward = true;

    public void ResetToBeginning()
    {
        factor = forward ? 0 : 1;
        Sample(factor);
    }

    public void Play() => Play(true);

    public void Play(bool playForward)
    {
        forward = playForward;
        enabled = true;
    }

    void Update()
    {
        // Progress here is linear in time and plays once, while NGUI's tweener also maps it
        // through an animation curve and can loop or ping-pong after a delay.
        factor = Mathf.Clamp01(factor + (forward ? 1 : -1) * Time.deltaTime / Mathf.Clamp(duration, 1e-4f, float.MaxValue));
        Sample(factor);
        if (factor >= 1 && forward || factor <= 0 && !forward) enabled = false;
    }

    protected abstract void Sample(float t);
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;
    public Color value;

    protected override void Sample(float t)
    {
        value = Color.Lerp(from, to, t);
        UnityEngine.UI.Graphic graphic = GetComponent<UnityEngine.UI.Graphic>();
        if (graphic != null) graphic.color = value;
        UILabel label = GetComponent<UILabel>();
        if (label != null) label.color = value;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    protected override void Sample(float t) => transform.localScale = Vector3.Lerp(from, to, t);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void Sample(float t) => transform.localPosition = Vector3.Lerp(from, to, t);
}
