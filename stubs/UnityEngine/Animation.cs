// Stand-in for the engine's legacy Animation: named clips with a length, looping or not, and
// events (function name, time, parameter) sent as messages to the object's components as the
// clip's time passes them. Time advances by deltaTime x the state's speed.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueueMode { CompleteOthers, PlayNow }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public int intParameter;
        public AnimationEvent(string functionName, float time, int intParameter = 0)
        {
            this.functionName = functionName;
            this.time = time;
            this.intParameter = intParameter;
        }
    }

    public class AnimationClip : Object
    {
        public float length;
        public bool loop;
        public List<AnimationEvent> events;

        public AnimationClip(string name, float length, bool loop, params AnimationEvent[] events)
        {
            this.name = name;
            this.length = length;
            this.loop = loop;
            this.events = events.ToList();
        }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name => clip.name;
        public float speed = 1;
        public float time;
        public bool enabled;
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public List<AnimationClip> clips;
        public WrapMode wrapMode;
        Dictionary<string, AnimationState> states;
        AnimationState current;
        readonly Queue<AnimationState> queued = new Queue<AnimationState>();

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    foreach (AnimationClip c in clips.Append(clip).Where(c => c != null))
                        states[c.name] = new AnimationState { clip = c };
                }
                return states;
            }
        }

        public AnimationState this[string name] => States.TryGetValue(name, out AnimationState s) ? s : null;

        public bool isPlaying => current != null;
        public bool IsPlaying(string name) => current != null && current.name == name;

        public bool Play()
        {
            AnimationClip first = clip ?? clips.FirstOrDefault();
            return first != null && Play(first.name);
        }

        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null) return false;
            queued.Clear();
            Begin(state);
            return true;
        }

        void Begin(AnimationState state)
        {
            if (current != null) current.enabled = false;
            current = state;
            state.time = 0;
            state.enabled = true;
            // Any wrap mode other than Loop plays as Once here, so PingPong and ClampForever,
            // which Unity supports, simply stop the clip at its end.
            state.wrapMode = state.clip.loop || wrapMode == WrapMode.Loop ? WrapMode.Loop : WrapMode.Once;
            Fire(state, -1e-6f, 0);
        }

        public void Stop()
        {
            if (current != null) current.enabled = false;
            current = null;
            queued.Clear();
        }

        /// <summary>PlayNow starts the clip at once; CompleteOthers waits for the playing clip to
        /// end.</summary>
        public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue)
        {
            AnimationState state = this[name];
            if (state == null) return null;
            // fadeLength is ignored and the clip switches at once, unlike Unity, which blends into
            // the new clip over fadeLength seconds.
            if (queue == QueueMode.PlayNow || current == null) Play(name);
            else queued.Enqueue(state);
            return state;
        }

        public IEnumerator GetEnumerator() => States.Values.ToList().GetEnumerator();

        void Fire(AnimationState state, float from, float to)
        {
            foreach (AnimationEvent e in state.clip.events.ToList())
            {
                if (current != state) return;
                if (e.time > from && e.time <= to) gameObject.SendMessage(e.functionName, e.intParameter);
            }
        }

        internal void Tick(float dt)
        {
            AnimationState state = current;
            if (state == null || state.speed == 0) return;
            float before = state.time;
            state.time += dt * state.speed;
            if (state.wrapMode == WrapMode.Loop)
            {
                while (state.time >= state.clip.length && state.clip.length > 0 && current == state)
                {
                    Fire(state, before, state.clip.length);
                    state.time -= state.clip.length;
                    before = -1e-6f;
                }
                if (current == state) Fire(state, before, state.time);
                return;
            }
            Fire(state, before, System.Math.Min(state.time, state.clip.length));
            if (current != state || state.time < state.clip.length) return;
            state.enabled = false;
            current = null;
            if (queued.Count > 0) Begin(queued.Dequeue());
        }
    }
}
