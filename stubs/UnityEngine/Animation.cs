// Stand-in for the Unity engine's animation: AnimationClip (name, length, animation events),
// the legacy Animation component with its AnimationStates, and Animator. Nothing is drawn; clips only
// keep time and, when they pass an event's time, send the event's method name to the object's
// scripts, as Unity's animation events do. The start attaches the clips (Animator.AddState) that
// the scenes and prefabs would hold.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public float floatParameter;

        public AnimationEvent()
        {
        }

        public AnimationEvent(float time, string functionName)
        {
            this.time = time;
            this.functionName = functionName;
        }
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> mEvents = new List<AnimationEvent>();

        public AnimationClip()
        {
        }

        public AnimationClip(string name, float length, params AnimationEvent[] events)
        {
            this.name = name;
            this.length = length;
            mEvents.AddRange(events);
        }

        public float length { get; private set; }

        public AnimationEvent[] events { get { return mEvents.ToArray(); } }

        public void AddEvent(AnimationEvent e)
        {
            mEvents.Add(e);
        }

        /// <summary>Sends the events whose time lies in (from, to], or [to, from) when playing backward.</summary>
        internal void Fire(GameObject target, float from, float to)
        {
            foreach (AnimationEvent e in mEvents.OrderBy(ev => ev.time).ToList())
            {
                bool crossed = to >= from ? (e.time > from && e.time <= to) : (e.time < from && e.time >= to);
                if (!crossed || !target.activeInHierarchy) continue;
                target.SendMessage(e.functionName, e.floatParameter, SendMessageOptions.RequireReceiver);
            }
        }
    }

    public sealed class AnimationState
    {
        internal bool Playing;
        internal bool Fresh;

        public AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
            speed = 1f;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; private set; }
        public float time { get; set; }
        public float speed { get; set; }
        public float length { get { return clip.length; } }

        public float normalizedTime
        {
            get { return length > 0 ? time / length : 0; }
            set { time = value * length; }
        }

        internal void Advance(GameObject target, float dt)
        {
            // A clip just started also sends the events at its starting time.
            float from = Fresh ? time - 1e-6f * Math.Sign(speed) : time;
            Fresh = false;
            time += dt * speed;
            if (speed >= 0 && time >= length)
            {
                time = length;
                clip.Fire(target, from, time);
                Playing = false;
                time = 0;
            }
            else if (speed < 0 && time <= 0)
            {
                time = 0;
                clip.Fire(target, from, time);
                Playing = false;
            }
            else
            {
                clip.Fire(target, from, time);
            }
        }
    }

    /// <summary>The legacy Animation component: named clips played one at a time.</summary>
    public sealed class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        public bool playAutomatically = true;

        [NonSerialized]
        Dictionary<string, AnimationState> mStates;

        public AnimationClip clip { get; set; }

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (mStates == null)
                {
                    mStates = new Dictionary<string, AnimationState>();
                    foreach (AnimationClip c in clips) mStates[c.name] = new AnimationState(c, c.name);
                }
                return mStates;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                States.TryGetValue(name, out s);
                return s;
            }
        }

        public bool isPlaying { get { return States.Values.Any(s => s.Playing); } }

        /// <summary>A name already held keeps its clip: the start attaches the clips that carry events.</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            if (States.ContainsKey(newName)) return;
            clips.Add(clip);
            States[newName] = new AnimationState(clip, newName);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s != null ? s.clip : null;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in States.Values) other.Playing = false;
            s.Playing = true;
            s.Fresh = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in States.Values)
            {
                s.Playing = false;
                s.time = 0;
            }
        }

        internal override void OnActiveChanged(bool active)
        {
            if (active && playAutomatically && clip != null && enabled) Play();
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!enabled) return;
            foreach (AnimationState s in States.Values.Where(st => st.Playing).ToList()) s.Advance(gameObject, deltaTime);
        }
    }

    /// <summary>
    /// The Animator: triggers select states by name. A state the start attached with AddState plays its
    /// clip and sends its events; the entry state plays whenever the object becomes active.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        [Serializable]
        internal class StateEntry
        {
            public string Name;
            public AnimationClip Clip;
            public bool Entry;
        }

        internal List<StateEntry> mStates = new List<StateEntry>();

        [NonSerialized]
        readonly HashSet<string> mTriggers = new HashSet<string>();
        [NonSerialized]
        StateEntry mCurrent;
        [NonSerialized]
        float mTime;
        [NonSerialized]
        bool mPlaying;
        [NonSerialized]
        bool mFresh;

        public float speed { get; set; } = 1f;

        /// <summary>The name of the state playing or last entered (a trigger with no clip enters a state of its name).</summary>
        public string CurrentState { get; private set; }

        /// <summary>Attaches a clip as the state that the trigger of this name enters (stand-in entry for the start).</summary>
        public void AddState(string name, AnimationClip clip, bool entry = false)
        {
            mStates.RemoveAll(s => s.Name == name);
            mStates.Add(new StateEntry { Name = name, Clip = clip, Entry = entry });
        }

        public void SetTrigger(string name)
        {
            StateEntry state = mStates.FirstOrDefault(s => s.Name == name);
            if (state == null)
            {
                mTriggers.Add(name);
                CurrentState = name;
                return;
            }
            mTriggers.Remove(name);
            Enter(state);
        }

        public void ResetTrigger(string name)
        {
            mTriggers.Remove(name);
        }

        public void ForceStateNormalizedTime(float normalizedTime)
        {
            if (mCurrent != null) mTime = normalizedTime * mCurrent.Clip.length;
        }

        /// <summary>Leaves the recorder's playback mode; nothing is recorded here, so the states play on.</summary>
        public void StopPlayback()
        {
        }

        void Enter(StateEntry state)
        {
            mCurrent = state;
            CurrentState = state.Name;
            mTime = 0;
            mPlaying = true;
            mFresh = true;
        }

        internal override void OnActiveChanged(bool active)
        {
            mTriggers.Clear();
            mCurrent = null;
            mPlaying = false;
            CurrentState = null;
            StateEntry entry = mStates.FirstOrDefault(s => s.Entry);
            if (active && entry != null) Enter(entry);
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!enabled || !mPlaying || mCurrent == null) return;
            StateEntry state = mCurrent;
            float from = mFresh ? -1e-6f : mTime;
            mFresh = false;
            mTime = Math.Min(mTime + deltaTime * speed, state.Clip.length);
            if (mTime >= state.Clip.length && mCurrent == state) mPlaying = false;
            state.Clip.Fire(gameObject, from, mTime);
        }
    }
}
