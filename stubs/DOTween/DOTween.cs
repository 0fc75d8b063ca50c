// Stand-in for DOTween (DG.Tweening): float tweens stepped by the stand-in engine's frames (Engine calls DOTween.Step each frame).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal TweenCallback onUpdate, onComplete;
        internal bool active = true;
        internal abstract void Advance(float dt);
    }

    public class Tweener : Tween
    {
        internal DOGetter<float> getter;
        internal DOSetter<float> setter;
        internal float start, end, duration, elapsed;
        internal bool begun;

        internal override void Advance(float dt)
        {
            if (!begun) { begun = true; start = getter(); } // start value taken at the first update, as DOTween does
            elapsed += dt;
            float t = duration <= 0 || elapsed >= duration - 1e-4f ? 1 : elapsed / duration;
            float e = -t * (t - 2); // DOTween's default ease: OutQuad
            setter(start + (end - start) * e);
            onUpdate?.Invoke();
            if (t >= 1) { active = false; onComplete?.Invoke(); }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> _tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var t = new Tweener { getter = getter, setter = setter, end = endValue, duration = duration };
            _tweens.Add(t);
            return t;
        }
        public static int KillAll(bool complete = false) { int n = _tweens.Count; foreach (var t in _tweens) t.active = false; _tweens.Clear(); return n; }

        internal static void Step(float dt)
        {
            foreach (var t in _tweens.ToArray())
            {
                if (!t.active) continue;
                try { t.Advance(dt); }
                catch (Exception e) { t.active = false; UnityEngine.Debug.LogError("DOTween: " + e); }
            }
            _tweens.RemoveAll(t => !t.active);
        }
        internal static void Clear() { _tweens.Clear(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            t.active = false;
            if (complete && t is Tweener tw) { tw.setter(tw.end); tw.onComplete?.Invoke(); }
        }
        public static bool IsActive(this Tween t) { return t != null && t.active; }
    }
}
