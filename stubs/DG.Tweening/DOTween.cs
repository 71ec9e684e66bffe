// Stand-in for DOTween (the tweening library): tweens that move a value from where it is to an end
// value over a duration, eased, on the engine's frames (scaled time, or unscaled when asked), with
// sequences, callbacks and killing. A tween whose target object was destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    // OutQuad is the default ease of a tween.
    public enum Ease { OutQuad, InOutSine }

    public enum UpdateType { Normal }

    public abstract class Tween
    {
        internal float m_Duration, m_Elapsed;
        internal bool m_Active = true, m_Done, m_Unscaled;
        internal int m_Frame = Time.frameCount;
        internal Sequence m_Owner;
        internal Object m_Target;
        internal Ease m_Ease;
        internal Action m_OnComplete;

        internal Tween() => DOTween.s_Tweens.Add(this);

        internal abstract void Run(float elapsed);

        /// <summary>Sets the tween to a time from its start, completing it at its end.</summary>
        internal void Goto(float time)
        {
            if (!m_Active) return;
            if (m_Target is not null && !m_Target)
            {
                Kill();
                return;
            }
            m_Elapsed = Math.Min(time, m_Duration);
            Run(m_Elapsed);
            if (m_Elapsed < m_Duration || m_Done) return;
            m_Done = true;
            Host.Call(() => m_OnComplete?.Invoke());
            if (m_Owner == null) Kill();
        }

        /// <summary>Stops the tween; with complete, it first jumps to its end.</summary>
        public void Kill(bool complete = false)
        {
            if (complete && !m_Done) Goto(m_Duration);
            m_Active = false;
            DOTween.s_Tweens.Remove(this);
            if (this is Sequence s)
                foreach (var (_, t) in s.m_Items) t.Kill();
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly Func<Action<float>> m_Setup;
        private Action<float> m_Apply;

        /// <summary>setup reads the start value when the tween starts and gives what sets the
        /// value for an eased position (0 at the start, 1 at the end).</summary>
        internal Tweener(Object target, float duration, Func<Action<float>> setup)
        {
            m_Target = target;
            m_Duration = duration;
            m_Setup = setup;
        }

        internal override void Run(float elapsed)
        {
            m_Apply ??= m_Setup();
            var t = m_Duration > 0f ? elapsed / m_Duration : 1f;
            m_Apply(m_Ease == Ease.InOutSine ? -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f) : -t * (t - 2f));
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<(float start, Tween tween)> m_Items = new List<(float, Tween)>();

        /// <summary>Adds a tween to run after the ones already in; the sequence then drives it.</summary>
        public Sequence Append(Tween t)
        {
            DOTween.s_Tweens.Remove(t);
            t.m_Owner = this;
            m_Items.Add((m_Duration, t));
            m_Duration += t.m_Duration;
            return this;
        }

        internal override void Run(float elapsed)
        {
            foreach (var (start, t) in m_Items)
                if (elapsed >= start && !t.m_Done) t.Goto(elapsed - start);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTween()
        {
            Host.OnFrame += Update;
            Host.OnReset += () =>
            {
                foreach (var t in s_Tweens) t.m_Active = false;
                s_Tweens.Clear();
            };
        }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            new Tweener(null, duration, () =>
            {
                var from = getter();
                return t => setter(from + (endValue - from) * t);
            });

        /// <summary>Advances every running tween by the frame's time; a tween starts counting on the
        /// frame after the one it was made in.</summary>
        private static void Update()
        {
            foreach (var t in s_Tweens.ToArray())
                if (t.m_Frame != Time.frameCount)
                    t.Goto(t.m_Elapsed + (t.m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        /// <summary>isIndependentUpdate: the tween runs on unscaled time (it goes on at a time scale of 0).</summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
        {
            t.m_Unscaled = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }

        // Tweens play from when they are made and nothing here pauses them, so Play only hands back the tween.
        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Rigidbody2D target, Vector2 endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                var from = target.position;
                return t => target.position = from + (endValue - from) * t;
            });

        /// <summary>Turns the shortest way on each axis to the end angles (in degrees).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                var from = target.eulerAngles;
                var by = new Vector3(Mathf.DeltaAngle(from.x, endValue.x), Mathf.DeltaAngle(from.y, endValue.y),
                    Mathf.DeltaAngle(from.z, endValue.z));
                return t => target.eulerAngles = from + by * t;
            });

        /// <summary>Moves the world y; snapping rounds it to whole units.</summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            new Tweener(target, duration, () =>
            {
                var from = target.position.y;
                return t =>
                {
                    var p = target.position;
                    p.y = from + (endValue - from) * t;
                    if (snapping) p.y = (float)Math.Round(p.y);
                    target.position = p;
                };
            });
    }
}
