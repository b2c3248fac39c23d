// Stand-in for the HOTween tweening plug-in: To() moves named Vector3 or float properties and
// fields of a target over game time, with an ease and a completion callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using StandIn;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// This stub offers only four ease types, while HOTween's EaseType also has quadratic, cubic,
    /// elastic, bounce and other curves.
    /// </summary>
    public enum EaseType { Linear, EaseInSine, EaseOutSine, EaseInOutSine }

    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
        internal EaseType ease = EaseType.EaseOutSine;
        internal Action onComplete;
        internal Action onUpdate;

        public TweenParms Prop(string propertyName, object endValue)
        {
            props.Add(new KeyValuePair<string, object>(propertyName, endValue));
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            ease = easeType;
            return this;
        }

        public TweenParms OnUpdate(Action callback)
        {
            onUpdate = callback;
            return this;
        }

        public TweenParms OnComplete(Action callback)
        {
            onComplete = callback;
            return this;
        }
    }

    public class Tweener
    {
        internal object target;
        internal float duration;
        internal TweenParms parms;
        internal List<(MemberInfo member, object from, object to)> members = new List<(MemberInfo, object, object)>();
        public float elapsed { get; internal set; }
        public bool isComplete { get; internal set; }
        internal bool killed;

        public void Kill() { killed = true; }

        internal void Apply()
        {
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            switch (parms.ease)
            {
                case EaseType.EaseInSine: t = 1 - (float)Math.Cos(t * Math.PI / 2); break;
                case EaseType.EaseOutSine: t = (float)Math.Sin(t * Math.PI / 2); break;
                case EaseType.EaseInOutSine: t = (float)(1 - Math.Cos(t * Math.PI)) / 2; break;
            }
            foreach (var (member, from, to) in members)
            {
                // Only Vector3 and float members are interpolated in this stub, and any other type
                // fails the float cast, while HOTween also tweens other types such as colors.
                object value = from is Vector3 a ? Vector3.LerpUnclamped(a, (Vector3)to, t) : (object)((float)from + ((float)to - (float)from) * t);
                if (member is PropertyInfo p) p.SetValue(target, value);
                else ((FieldInfo)member).SetValue(target, value);
            }
        }
    }

    public static class HOTween
    {
        static readonly List<Tweener> running = new List<Tweener>();

        static HOTween() { Engine.Cleared += running.Clear; }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tweener = new Tweener { target = target, duration = duration, parms = parms };
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (KeyValuePair<string, object> prop in parms.props)
            {
                MemberInfo member = (MemberInfo)target.GetType().GetProperty(prop.Key, flags) ?? target.GetType().GetField(prop.Key, flags);
                object from = member is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)member).GetValue(target);
                object to = from is float ? Convert.ToSingle(prop.Value) : prop.Value;
                tweener.members.Add((member, from, to));
            }
            running.Add(tweener);
            return tweener;
        }

        internal static void Tick(float dt)
        {
            foreach (Tweener tweener in running.ToArray())
            {
                if (tweener.killed || (tweener.target is UnityEngine.Object o && !o))
                {
                    running.Remove(tweener);
                    continue;
                }
                tweener.elapsed = Math.Min(tweener.duration, tweener.elapsed + dt);
                tweener.Apply();
                tweener.parms.onUpdate?.Invoke();
                if (tweener.elapsed < tweener.duration) continue;
                tweener.isComplete = true;
                running.Remove(tweener);
                tweener.parms.onComplete?.Invoke();
            }
        }
    }
}
