// Stand-in for the engine's renderers and sound device. Renderers draw nothing but keep their
// state; a particle system prints one line when it plays, the sound device one for each clip.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 5;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Prints the effect's name and emits no particles.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("Effect: " + name);
        }
        public void Stop() { isPlaying = false; }
    }

    public class TrailRenderer : Behaviour
    {
        public float time = 5;
    }

    public class RectTransform : Component
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 sizeDelta;
        public Vector3 anchoredPosition3D;
        public Vector3 localScale { get => transform.localScale; set => transform.localScale = value; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            Console.WriteLine("Sound: " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (isPlaying && clip != null) Console.WriteLine("Sound stopped: " + clip.name);
            isPlaying = false;
        }

        /// <summary>
        /// volumeScale is ignored and the clip's name is only printed; Unity plays the clip scaled
        /// by that volume.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1)
        {
            if (oneShot != null) Console.WriteLine("Sound: " + oneShot.name);
        }
    }
}
