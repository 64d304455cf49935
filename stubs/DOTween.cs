// Stand-in for the DOTween tweening library (DG.Tweening): tweens that run over the engine's
// frames on scaled or unscaled time, with the eases, loops, delays, sequences and callbacks
// that the game uses. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InOutSine, InExpo, InOutFlash, OutQuad }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public class Tween
    {
        internal object _Target;
        internal float _Duration, _Delay, _Position;
        internal int _Loops = 1;
        internal LoopType _LoopType;
        internal Ease _Ease = Ease.OutQuad;
        internal bool _Unscaled, _Begun, _Killed;
        internal TweenCallback _OnComplete;
        internal Action _Begin;
        internal Action<float> _Apply;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine:
                // InOutFlash is eased here exactly like InOutSine, without the flashes that the
                // library's Flash eases give.
                case Ease.InOutFlash: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        /// <summary>Where the eased value stands after this many whole loops plus t of the next.</summary>
        internal virtual void Set(int loop, float t)
        {
            float e = Evaluate(_Ease, t);
            if (_LoopType == LoopType.Yoyo && loop % 2 == 1)
                e = Evaluate(_Ease, 1 - t);
            _Apply?.Invoke(_LoopType == LoopType.Incremental ? loop + e : e);
        }

        /// <summary>Advances by dt; true once complete.</summary>
        internal bool Advance(float dt)
        {
            if (_Killed)
                return true;
            if (_Delay > 0)
            {
                _Delay -= dt;
                if (_Delay > 0)
                    return false;
                dt = -_Delay;
                _Delay = 0;
            }
            if (!_Begun)
            {
                _Begun = true;
                _Begin?.Invoke();
            }
            _Position += dt;
            int loop = _Duration <= 0 ? Math.Max(_Loops, 1) : (int)(_Position / _Duration);
            if ((_Loops >= 0 || _Duration <= 0) && loop >= _Loops)
            {
                Set(Math.Max(_Loops, 1) - 1, 1);
                Complete();
                return true;
            }
            Set(loop, (_Position - loop * _Duration) / _Duration);
            return false;
        }

        internal void Complete()
        {
            _Killed = true;
            try
            {
                _OnComplete?.Invoke();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        internal List<(float at, float length, Tween tween)> _Items = new List<(float, float, Tween)>();
        float _Played;

        public Sequence Append(Tween t)
        {
            DOTween._Running.Remove(t);
            _Items.Add((_Duration, t._Duration + t._Delay, t));
            _Duration += t._Duration + t._Delay;
            return this;
        }

        /// <summary>Plays each appended tween over its own stretch of the sequence, in order.</summary>
        internal override void Set(int loop, float t)
        {
            float now = t * _Duration;
            foreach ((float at, float length, Tween tween) in _Items)
            {
                if (tween._Killed || now < at)
                    continue;
                tween.Advance(t >= 1 ? length + 1 : Math.Min(now, at + length) - Math.Max(_Played, at));
            }
            _Played = now;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> _Running = new List<Tween>();

        internal static void Update()
        {
            foreach (Tween t in _Running.ToList())
            {
                if (t._Target is UnityEngine.Object o && o == null)
                    t._Killed = true;
                if (t.Advance(t._Unscaled ? Time.unscaledDeltaTime : Time.deltaTime))
                    _Running.Remove(t);
            }
        }

        internal static T Start<T>(T t) where T : Tween
        {
            _Running.Add(t);
            return t;
        }

        /// <summary>A tween from the value read when it begins to the end value, through a lerp that may run past 1 for incremental loops.</summary>
        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            Tweener t = new Tweener { _Target = target, _Duration = duration };
            t._Begin = () => start = get();
            t._Apply = x => set(lerp(start, end, x));
            return Start(t);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(null, () => getter(), x => setter(x), endValue, duration, (a, b, x) => a + (b - a) * x);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Make(null, () => getter(), x => setter(x), endValue, duration, (a, b, x) => (int)Math.Round(a + (b - a) * x));

        public static Sequence Sequence() => Start(new Sequence());

        internal static int Kill(object target, bool complete)
        {
            List<Tween> hit = _Running.Where(t => ReferenceEquals(t._Target, target)).ToList();
            foreach (Tween t in hit)
            {
                _Running.Remove(t);
                if (complete)
                {
                    if (!t._Begun)
                        t._Begin?.Invoke();
                    t.Set(Math.Max(t._Loops, 1) - 1, 1);
                    t.Complete();
                }
                t._Killed = true;
            }
            return hit.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t._Ease = ease == Ease.Unset ? Ease.OutQuad : ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t._Delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t._Loops = loops == 0 ? 1 : loops; t._LoopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t._Unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t._OnComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween => t;

        /// <summary>Like the library, a null tween is accepted.</summary>
        public static void Kill(this Tween t)
        {
            if (t == null)
                return;
            // There is no complete flag here, unlike the library's Kill(bool complete = false), so
            // killing a tween through this call never runs its OnComplete.
            DOTween._Running.Remove(t);
            t._Killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 V(Vector3 a, Vector3 b, float x) => Vector3.LerpUnclamped(a, b, x);
        static float F(float a, float b, float x) => a + (b - a) * x;

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Make(t, () => t.localScale, v => t.localScale = v, endValue, duration, V);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            DOTween.Make(t, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, endValue, duration, F);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            DOTween.Make(t, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration, F);

        /// <summary>
        /// The snapping flag is ignored. The library rounds the value to whole numbers when it is
        /// true; here the value is never rounded.
        /// </summary>
        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration, bool snapping = false) =>
            DOTween.Make(t, () => t.localPosition.z, z => { Vector3 p = t.localPosition; p.z = z; t.localPosition = p; }, endValue, duration, F);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) =>
            DOTween.Make(t, () => (Vector3)t.anchoredPosition, v => t.anchoredPosition = v, (Vector3)endValue, duration, V);

        /// <summary>LocalAxisAdd turns by the given angles; FastBeyond360 runs the angles as numbers; Fast takes the short way.</summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                Quaternion start = Quaternion.identity;
                Tweener tw = DOTween.Make(t, () => 0f, x => t.localRotation = start * Quaternion.Euler(endValue * x), 1f, duration, F);
                tw._Begin = () => start = t.localRotation;
                return tw;
            }
            return DOTween.Make(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, (a, b, x) =>
                mode == RotateMode.FastBeyond360 ? V(a, b, x) : V(a, a + new Vector3(Short(a.x, b.x), Short(a.y, b.y), Short(a.z, b.z)), x));
        }

        static float Short(float from, float to)
        {
            float d = (to - from) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }

        /// <summary>Shakes the scale by the punch and always ends on the scale it started from.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            // The elasticity argument is ignored, and the shake is a damped sine of vibrato + 1
            // half-waves, so its path differs from the library's punch even though both end on the
            // starting scale.
            Vector3 start = Vector3.zero;
            Tweener tw = DOTween.Make(t, () => 0f, x =>
            {
                float k = x >= 1 ? 0 : (float)Math.Sin(x * Math.PI * (vibrato + 1)) * (1 - x);
                t.localScale = start + punch * k;
            }, 1f, duration, F);
            tw._Begin = () => start = t.localScale;
            tw._Ease = Ease.Linear;
            return tw;
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            DOTween.Make(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, endValue, duration, F);

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            DOTween.Make(r, () => r.color.a, a => { Color c = r.color; c.a = a; r.color = c; }, endValue, duration, F);

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) =>
            DOTween.Make(g, () => g.alpha, a => g.alpha = a, endValue, duration, F);

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration) =>
            DOTween.Make(r, () => r.color, c => r.color = c, endValue, duration, Color.LerpUnclamped);

        public static Tweener DOColor(this Material m, Color endValue, string property, float duration) =>
            DOTween.Make(m, () => m.GetColor(property), c => m.SetColor(property, c), endValue, duration, Color.LerpUnclamped);
    }
}
