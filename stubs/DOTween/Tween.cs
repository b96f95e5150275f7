// Stand-in for DOTween (DG.Tweening, not available here): tweens, sequences and delayed calls,
// stepped by a hidden object's Update in the engine's frame loop. A tween plays on its own from
// the frame after it is made, counts its delay, loops, ease and duration in scaled time (unscaled
// when asked), fires OnComplete once at its end and is then killed; one whose target object was
// destroyed is killed quietly; one that throws is killed at its first failure.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, OutQuint, InBack, OutBack, InFlash, OutFlash }

    public enum RotateMode { Fast, LocalAxisAdd }

    public enum PathType { CatmullRom }

    public abstract class Tween
    {
        private const float Eps = 1e-5f;

        internal object _target;
        internal float _duration, _delay, _pos;
        internal Ease _ease = Ease.OutQuad;
        internal bool _unscaled, _speedBased, _started, _complete;
        private bool _playing = true;
        private float _time;
        private int _loops = 1, _loop;
        private readonly int _frame = Time.frameCount;
        private Action _onComplete;

        protected Tween() { TweenRunner.Add(this); }

        internal float Length { get { return _delay + (_loops < 0 ? float.PositiveInfinity : _duration * _loops); } }

        internal virtual bool Dead { get { var o = _target as UnityEngine.Object; return !ReferenceEquals(o, null) && !o; } }

        public Tween SetEase(Ease ease) { _ease = ease; return this; }
        public Tween SetDelay(float delay) { _delay = delay; return this; }
        public Tween SetLoops(int loops) { _loops = loops; return this; }
        public Tween SetSpeedBased(bool isSpeedBased) { _speedBased = isSpeedBased; return this; }
        public Tween OnComplete(Action action) { _onComplete = action; return this; }
        public Tween Play() { _playing = true; return this; }
        public Tween Pause() { _playing = false; return this; }

        /// <summary>One frame of a tween that plays on its own (not inside a sequence).</summary>
        internal void Step()
        {
            if (!_playing || _frame == Time.frameCount) return;
            if (Dead)
            {
                this.Kill();
                return;
            }
            _time += _unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            Goto(_time);
            if (_complete) this.Kill();
        }

        /// <summary>Goes forward to t seconds after the tween's start, delay included.</summary>
        internal void Goto(float t)
        {
            if (_complete || t < _delay - Eps) return;
            if (!_started)
            {
                _started = true;
                Startup();
            }
            float d = Math.Max(0, t - _delay);
            int loops = _loops < 0 ? int.MaxValue : _loops;
            bool end = d >= _duration * loops - Eps;
            int loop = end ? loops - 1 : (int)((d + Eps) / _duration);
            if (loop > _loop)
            {
                Render(_duration);
                Rewind();
                _loop = loop;
            }
            Render(end ? _duration : Math.Max(0, d - loop * _duration));
            if (!end) return;
            _complete = true;
            if (_onComplete != null) _onComplete();
        }

        internal virtual void Startup() { }

        /// <summary>Shows the state at p seconds into the current loop.</summary>
        internal abstract void Render(float p);

        /// <summary>Back to the start of a loop, so that it plays again.</summary>
        internal virtual void Rewind()
        {
            _complete = false;
            _loop = 0;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(1 - Math.Cos(t * Math.PI)) / 2;
                case Ease.OutQuint: return 1 - (float)Math.Pow(1 - t, 5);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                // At the default settings a Flash ease makes a single run, eased in or out.
                case Ease.InFlash: return t * t;
                default: return t * (2 - t);
            }
        }
    }

    /// <summary>Tweens one value: at its start it reads the start value and makes the setter.</summary>
    public sealed class Tweener : Tween
    {
        private readonly Func<Tweener, Action<float>> _startup;
        private Action<float> _set;
        internal float _distance;

        internal Tweener(object target, float duration, Func<Tweener, Action<float>> startup)
        {
            _target = target;
            _duration = duration;
            _startup = startup;
        }

        internal override void Startup()
        {
            _set = _startup(this);
            if (_speedBased) _duration = _duration > 0 ? _distance / _duration : 0;
        }

        internal override void Render(float p) { _set(Evaluate(_ease, _duration > 0 ? p / _duration : 1)); }

        internal override void Rewind()
        {
            base.Rewind();
            if (_started) _set(0);
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> _children = new List<Tween>();
        private float _last;

        internal Sequence() { _ease = Ease.Linear; }

        internal override bool Dead { get { return _children.Any(c => !c._complete && c.Dead); } }

        public Sequence Append(Tween t) { return Add(t, _duration); }
        public Sequence Join(Tween t) { return Add(t, _last); }
        public Sequence Insert(float atPosition, Tween t) { return Add(t, atPosition); }
        public Sequence AppendCallback(Action callback) { return Add(new Sequence().OnComplete(callback), _duration); }

        public Sequence AppendInterval(float interval)
        {
            _last = _duration;
            _duration += interval;
            return this;
        }

        private Sequence Add(Tween t, float position)
        {
            TweenRunner.s_tweens.Remove(t);
            t._pos = _last = position;
            _children.Insert(_children.FindLastIndex(c => c._pos <= position) + 1, t);
            _duration = Math.Max(_duration, position + t.Length);
            return this;
        }

        internal override void Render(float p)
        {
            if (_duration > 0) p = Evaluate(_ease, p / _duration) * _duration;
            foreach (var child in _children) child.Goto(p - child._pos);
        }

        internal override void Rewind()
        {
            base.Rewind();
            for (int i = _children.Count - 1; i >= 0; i--) _children[i].Rewind();
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }

        public static void Kill(object target, bool complete = false)
        {
            foreach (var t in TweenRunner.s_tweens.Where(t => ReferenceEquals(t._target, target)).ToList()) t.Kill(complete);
        }
    }

    /// <summary>Kill is an extension, so the callers' Kill on a tween they never made (null) does nothing.</summary>
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) return;
            if (complete) t.Goto(t.Length);
            TweenRunner.s_tweens.Remove(t);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, Action callback, bool ignoreTimeScale = true)
        {
            return new Sequence { _delay = delay, _unscaled = ignoreTimeScale }.OnComplete(callback);
        }
    }

    /// <summary>The hidden object that steps the playing tweens each frame; made again when the
    /// engine was reset (the tweens of the old run go with it).</summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        internal static List<Tween> s_tweens = new List<Tween>();
        private static TweenRunner s_runner;

        internal static void Add(Tween t)
        {
            if (!s_runner)
            {
                s_tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                s_runner = go.AddComponent<TweenRunner>();
            }
            s_tweens.Add(t);
        }

        private void Update()
        {
            foreach (var t in s_tweens.ToList())
            {
                if (!s_tweens.Contains(t)) continue;
                try
                {
                    t.Step();
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode does: a tween that fails is killed, its error shown once.
                    t.Kill();
                    Debug.LogException(e);
                }
            }
        }
    }
}
