// Stand-in for the Unity engine's GameObject: a named node with a Transform and components,
// activation (Awake/OnEnable/OnDisable through the engine loop), component lookup in insertion order
// with subclass and interface matching, Find over active objects and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mKeepOnLoad;
        readonly Transform mTransform;

        /// <summary>Unity's tag; the start tags the main camera "MainCamera".</summary>
        public string tag = "Untagged";

        /// <summary>Unity's layer (0..31); raycasts filter on it.</summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            mTransform = new Transform();
            AttachComponent(mTransform);
            Engine.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return mTransform; } }
        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.mParent)
                {
                    if (!t.gameObject.mActiveSelf) return false;
                }
                return !mDestroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            bool wasActive = activeInHierarchy;
            mActiveSelf = value;
            bool isActive = activeInHierarchy;
            if (!wasActive && isActive) Engine.Activate(this);
            else if (wasActive && !isActive) Engine.Deactivate(this);
        }

        internal void AttachComponent(Component c)
        {
            c.mGameObject = this;
            mComponents.Add(c);
            Engine.Register(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
            {
                if (c is T && !c.mDestroyed) return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return mComponents.Where(c => c is T && !c.mDestroyed).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>This object and its descendants, depth first; inactive ones are skipped.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var result = new List<T>();
            Collect(this, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> result)
        {
            if (!go.activeInHierarchy) return;
            result.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.mChildren.ToList())
            {
                Collect(child.gameObject, result);
            }
        }

        /// <summary>An active object with this exact name, or null.</summary>
        public static GameObject Find(string name)
        {
            // A name containing '/' is compared whole here. Unity treats it as a path through the
            // hierarchy.
            return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        /// <summary>Calls the method on every script of this object that has it; inactive objects get nothing.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            {
                received |= Messages.Send(b, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
