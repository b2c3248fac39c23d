// Helpers the scene builder uses to make objects, colliders, labels, buttons and blank
// placeholder art (sprites, clips, sounds) with their names.
using RProject;
using UnityEngine;
using UnityEngine.UI;

public static class Make
{
    /// <summary>
    /// The parent is set with worldPositionStays false, and then x, y and z are applied as a local
    /// position. The layer is looked up by its name.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string layer = "Default")
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    public static Rigidbody Body(GameObject go, bool kinematic)
    {
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.isKinematic = kinematic;
        // A kinematic body gets no gravity, and a non-kinematic one always falls.
        body.useGravity = !kinematic;
        return body;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        // Labels, pictures and buttons are all placed on the UI layer at their parent's origin.
        Text label = Obj(name, parent, 0, 0, 0, "UI").AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Image Picture(string name, Transform parent)
    {
        return Obj(name, parent, 0, 0, 0, "UI").AddComponent<Image>();
    }

    public static GameObject Button(string name, Transform parent)
    {
        GameObject go = Obj(name, parent, 0, 0, 0, "UI");
        // The label text is the button's own name, and Commands.Show lists that text under
        // Buttons.
        go.AddComponent<UILabel>().text = name;
        return go;
    }

    /// <summary>A GUI screen root: a RectTransform under the UI layer.</summary>
    public static GameObject Screen(string name)
    {
        GameObject go = Obj(name, null, 0, 0, 0, "UI");
        go.AddComponent<RectTransform>();
        return go;
    }

    public static T Tween<T>(GameObject go, int group, float duration) where T : UITweener
    {
        T tween = go.AddComponent<T>();
        tween.tweenGroup = group;
        tween.duration = duration;
        // The tween starts disabled, so nothing plays until the game enables it, for example by
        // its group number.
        tween.enabled = false;
        return tween;
    }

    public static Sprite[] Sprites(params string[] names)
    {
        Sprite[] sprites = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++) sprites[i] = new Sprite(names[i]);
        return sprites;
    }

    public static AnimationClip Clip(string name, float length, bool loop, params AnimationEvent[] events)
    {
        return new AnimationClip(name, length, loop, events);
    }

    /// <summary>An event at the clip's end that calls the function with the status.</summary>
    public static AnimationClip ClipEnd(string name, float length, string function, int status)
    {
        // The single event fires at the clip's last moment and passes the status as its int
        // argument.
        return new AnimationClip(name, length, false, new AnimationEvent(function, length, status));
    }

    public static Animation Anim(GameObject go, params AnimationClip[] clips)
    {
        Animation anim = go.AddComponent<Animation>();
        anim.clips.AddRange(clips);
        // The first clip becomes the default. With no clips the default is null.
        anim.clip = clips.Length > 0 ? clips[0] : null;
        return anim;
    }

    public static ParticleSystem Particles(string name, Transform parent, bool trail)
    {
        GameObject go = Obj(name, parent);
        // The trail is added disabled, before the particle system, and stays on the same object.
        if (trail) go.AddComponent<TrailRenderer>().enabled = false;
        return go.AddComponent<ParticleSystem>();
    }

    /// <summary>
    /// Converts a player status to the int that an AnimationEvent carries.
    /// </summary>
    public static int Status(PlayerStatus status) => (int)status;
}
