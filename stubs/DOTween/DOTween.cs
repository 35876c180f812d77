// Stand-in for the DOTween library: tweens and sequences run by the stand-in engine's frames in
// game time. Each tween moves its target over its duration (linearly), calls OnStart when it starts
// and OnComplete when it ends; a killed tween stops without its OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart }

    public enum Ease { Linear }

    public abstract class Tween
    {
        internal object id;
        internal float duration;
        internal int loops = 1;
        internal float elapsed;
        internal bool playing = true, started, completed;
        internal TweenCallback onStart, onComplete;

        internal float TotalDuration { get { return duration * loops; } }

        internal virtual void Begin() { }

        internal abstract void Apply(float time);

        internal virtual void Rewind()
        {
            elapsed = 0;
            started = completed = false;
        }

        /// <summary>
        /// Moves the tween to a time from its own start; returns true once it has ended.
        /// </summary>
        internal bool Goto(float time)
        {
            if (completed) return true;
            if (!started)
            {
                started = true;
                Begin();
                if (onStart != null) onStart();
            }
            elapsed = Math.Min(time, TotalDuration);
            Apply(elapsed >= TotalDuration ? duration : elapsed % duration);
            if (elapsed < TotalDuration) return false;
            completed = true;
            if (onComplete != null) onComplete();
            return true;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        Vector3 startValue, endValue;
        bool isFrom;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            DOTween.Add(this);
        }

        internal override void Begin()
        {
            if (!isFrom) startValue = getter();
        }

        internal override void Apply(float time)
        {
            float t = duration <= 0 ? 1 : time / duration;
            setter(new Vector3(startValue.x + (endValue.x - startValue.x) * t, startValue.y + (endValue.y - startValue.y) * t, startValue.z + (endValue.z - startValue.z) * t));
        }

        /// <summary>
        /// Plays from the given value to the current one, jumping to the given value now.
        /// </summary>
        public Tweener From()
        {
            isFrom = true;
            startValue = endValue;
            endValue = getter();
            setter(startValue);
            return this;
        }
    }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();

        public Sequence Append(Tween t) { return Insert(duration, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.active.Remove(t);
            children.Add(new KeyValuePair<float, Tween>(atPosition, t));
            duration = Math.Max(duration, atPosition + t.TotalDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override void Apply(float time)
        {
            foreach (var child in children)
            {
                if (time >= child.Key) child.Value.Goto(time - child.Key);
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            foreach (var child in children) child.Value.Rewind();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static GameObject runner;

        /// <summary>
        /// The engine runs the tweens through a component of its own, as the library does.
        /// </summary>
        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (Tween t in active.ToArray())
                {
                    if (t.playing && t.Goto(t.elapsed + Time.deltaTime)) active.Remove(t);
                }
            }
        }

        internal static void Add(Tween t)
        {
            if (!runner)
            {
                active.Clear();
                runner = new GameObject("[DOTween]");
                runner.AddComponent<Runner>();
            }
            active.Add(t);
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Add(s);
            return s;
        }

        /// <summary>
        /// Only tweens whose SetId equals the argument are killed here. DOTween also matches a
        /// tween by its target, such as the Transform of DOMove, which this stub never records.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> killed = active.FindAll(t => Equals(t.id, targetOrId));
            foreach (Tween t in killed)
            {
                active.Remove(t);
                if (complete) t.Goto(t.TotalDuration);
            }
            return killed.Count;
        }

        public static int KillAll()
        {
            int count = active.Count;
            active.Clear();
            return count;
        }
    }

    public static class TweenExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(() => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tweener(() => new Vector3(target.color.a, 0), v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x), new Vector3(endValue, 0), duration);
        }

        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }

        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            t.Rewind();
            t.playing = true;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }

        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween { return t; }

        /// <summary>
        /// DOTween takes -1 loops as looping forever. Here it makes TotalDuration negative, so such
        /// a tween jumps to its end and completes on its first update.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; return t; }

        /// <summary>
        /// Linear is the only ease there is here, and every tween moves by it.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
    }
}
