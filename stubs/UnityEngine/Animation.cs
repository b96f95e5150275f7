// Stand-in for the Unity engine (not available here): animation without art. A controller is a
// set of blank placeholder clips that the host defines: for each trigger (or legacy clip name) a
// length and the animation events (method names such as ShowEnd_ANIMATOR) with their times.
// Playing a clip sends those events with SendMessage to the animator's object at their times.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public object parameter;
    }

    public sealed class AnimationClip : Object
    {
        public float length;
        public bool unscaledTime;
        public readonly List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>The clip played when the animator is enabled, if any.</summary>
        public const string EntryClip = "Entry";

        internal readonly Dictionary<string, AnimationClip> Clips = new Dictionary<string, AnimationClip>();

        public RuntimeAnimatorController(string name) { this.name = name; }

        /// <summary>events: pairs of time and method name, e.g. 0.5f, "ShowEnd_ANIMATOR".</summary>
        public RuntimeAnimatorController Clip(string trigger, float length, params object[] events)
        {
            return AddClip(trigger, length, false, events);
        }

        /// <summary>A clip that runs in unscaled time (the animator's UnscaledTime update mode).</summary>
        public RuntimeAnimatorController UnscaledClip(string trigger, float length, params object[] events)
        {
            return AddClip(trigger, length, true, events);
        }

        private RuntimeAnimatorController AddClip(string trigger, float length, bool unscaled, object[] events)
        {
            var clip = new AnimationClip { name = trigger, length = length, unscaledTime = unscaled };
            for (int i = 0; i + 1 < events.Length; i += 2)
            {
                clip.events.Add(new AnimationEvent { time = Convert.ToSingle(events[i]), functionName = (string)events[i + 1] });
            }
            Clips[trigger] = clip;
            return this;
        }

        public AnimationClip[] animationClips { get { return Clips.Values.ToArray(); } }
    }

    /// <summary>Plays one placeholder clip at a time and fires its events as time passes.</summary>
    internal sealed class ClipPlayer
    {
        private AnimationClip _clip;
        private float _elapsed;
        private int _nextEvent;

        public string Playing { get { return _clip == null ? null : _clip.name; } }

        public void Play(AnimationClip clip)
        {
            _clip = clip;
            _elapsed = 0;
            _nextEvent = 0;
        }

        public void Stop() { _clip = null; }

        public void Advance(Component owner, float speed, bool unscaled)
        {
            if (_clip == null) return;
            var clip = _clip;
            float dt = (unscaled || clip.unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            var events = clip.events.OrderBy(e => e.time).ToList();
            while (_clip == clip && _nextEvent < events.Count && events[_nextEvent].time <= _elapsed + 1e-5f)
            {
                var e = events[_nextEvent++];
                owner.gameObject.SendMessage(e.functionName, e.parameter, SendMessageOptions.DontRequireReceiver);
            }
            if (_clip != clip) return;
            if (_elapsed >= clip.length && _nextEvent >= events.Count) _clip = null;
            else _elapsed += dt;
        }
    }

    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public class Animator : Behaviour
    {
        private readonly ClipPlayer _player = new ClipPlayer();

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;

        /// <summary>The placeholder clip now playing (its trigger), or null.</summary>
        public string PlayingClip { get { return _player.Playing; } }

        public void SetTrigger(string name)
        {
            AnimationClip clip;
            if (!isActiveAndEnabled || runtimeAnimatorController == null || !runtimeAnimatorController.Clips.TryGetValue(name, out clip)) return;
            _player.Play(clip);
        }

        public void StopPlayback() { _player.Stop(); }

        /// <summary>Enabling an animator starts it from its entry state, as Unity does.</summary>
        internal void Rebind()
        {
            _player.Stop();
            SetTrigger(RuntimeAnimatorController.EntryClip);
        }

        internal void Advance()
        {
            if (enabled) _player.Advance(this, speed, updateMode == AnimatorUpdateMode.UnscaledTime);
        }
    }

    /// <summary>The legacy Animation component: clips played by name; Blend plays one beside the others.</summary>
    public class Animation : Behaviour
    {
        private readonly List<ClipPlayer> _players = new List<ClipPlayer>();

        public RuntimeAnimatorController clips;

        public bool Play(string clipName)
        {
            Stop();
            return Blend(clipName);
        }

        public bool Blend(string clipName)
        {
            AnimationClip clip;
            if (clips == null || !clips.Clips.TryGetValue(clipName, out clip)) return false;
            var player = new ClipPlayer();
            player.Play(clip);
            _players.Add(player);
            return true;
        }

        public void Stop() { _players.Clear(); }

        internal void Advance()
        {
            if (!enabled) return;
            foreach (var player in _players.ToList()) player.Advance(this, 1f, false);
            _players.RemoveAll(p => p.Playing == null);
        }
    }
}
