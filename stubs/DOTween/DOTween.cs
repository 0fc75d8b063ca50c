// Stand-in for DOTween (DG.Tweening): float tweens stepped by the stand-in engine's frames (Engine calls DOTween.Step each frame).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public class Tweener
    {
        internal TweenCallback onUpdate;
        internal bool active = true;
        internal DOGetter<float> getter;
        internal DOSetter<float> setter;
        internal float start, end, duration, elapsed;
        internal bool begun;

        internal void Advance(float dt)
        {
            if (!begun) { begun = true; start = getter(); } // start value taken at the first update, as DOTween does
            elapsed += dt;
            float t = duration <= 0 || elapsed >= duration - 1e-4f ? 1 : elapsed / duration;
            float e = -t * (t - 2); // DOTween's default ease: OutQuad
            setter(start + (end - start) * e);
            onUpdate?.Invoke();
            if (t >= 1) active = false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> _tweens = new List<Tweener>();

        /// <summary>
        /// Only float tweens exist here, always eased OutQuad; DOTween's To also has overloads for
        /// int, Vector3 and other types, and it lets each tween set its own ease.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var t = new Tweener { getter = getter, setter = setter, end = endValue, duration = duration };
            _tweens.Add(t);
            return t;
        }

        internal static void Step(float dt)
        {
            foreach (var t in _tweens.ToArray())
            {
                try { t.Advance(dt); }
                catch (Exception e) { t.active = false; UnityEngine.Debug.LogError("DOTween: " + e); }
            }
            _tweens.RemoveAll(t => !t.active);
        }
        internal static void Clear() { _tweens.Clear(); }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener OnUpdate(this Tweener t, TweenCallback action) { t.onUpdate = action; return t; }
    }
}
