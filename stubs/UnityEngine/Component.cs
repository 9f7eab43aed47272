// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the component base classes,
// `enabled` with OnEnable/OnDisable, Invoke/CancelInvoke by method name and coroutines, all run by the
// engine loop in Engine.cs.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized]
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }

        public override string name
        {
            get { return mGameObject != null ? mGameObject.name : base.name; }
            set { if (mGameObject != null) mGameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            mGameObject.SendMessage(methodName, value, options);
        }

        /// <summary>Called by the engine when the component's object becomes active or inactive.</summary>
        internal virtual void OnActiveChanged(bool active)
        {
        }

        /// <summary>Called once a frame, after Update, while the object is active (animation, audio).</summary>
        internal virtual void EngineUpdate(float deltaTime)
        {
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return mEnabled && mGameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool mAwoken;
        [NonSerialized]
        internal bool mStarted;
        [NonSerialized]
        internal bool mOnEnableCalled;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>Calls the method by name after `time` seconds; a 0 delay runs on the next frame.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.IsInvoking(this, methodName);
        }

        /// <summary>Runs the routine to its first yield now; the engine resumes it each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator Routine;
        internal MonoBehaviour Owner;
        internal bool Done;
    }
}
