// Stand-in for the Unity engine's player loop. Not part of Unity's API: it is the one entry the start
// and the tests drive. It keeps every object, runs Awake/OnEnable/Start/OnDisable/OnDestroy, the frame
// (FixedUpdate, physics, Update, Invoke, coroutines, animation), deferred Destroy and the scenes the
// start registers by name. Messages are found by name on the runtime type, at any access level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds per frame; there is one fixed step per frame.</summary>
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly List<Component> sComponents = new List<Component>();
        static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        static readonly List<Object> sToDestroy = new List<Object>();
        static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, bool>> sPendingLoads = new List<KeyValuePair<string, bool>>();
        static int sLoading;
        static int sFrame;
        static bool sInFixedStep;

        /// <summary>Exceptions thrown by game code inside messages; logged and kept, as Unity logs them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static bool InFixedStep { get { return sInFixedStep; } }

        class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Due;
            public int Frame;
        }

        /// <summary>Registers the builder that creates a scene's objects when the scene is loaded by name.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            sScenes[name] = builder;
        }

        /// <summary>Runs frames for the given seconds of game time, or until Application.Quit.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !Application.QuitCalled; i++) Frame();
        }

        /// <summary>Forgets every object, scene, invoke, input and saved setting kept in memory.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sObjects.ToList()) go.mDestroyed = true;
            foreach (Component c in sComponents) c.mDestroyed = true;
            sObjects.Clear();
            sComponents.Clear();
            sBehaviours.Clear();
            sToDestroy.Clear();
            sInvokes.Clear();
            sCoroutines.Clear();
            sScenes.Clear();
            sPendingLoads.Clear();
            Exceptions.Clear();
            sLoading = 0;
            sFrame = 0;
            Time.Reset();
            Input.Reset();
            Application.Reset();
            PlayerPrefs.Reset();
            Physics.Reset();
            Debug.Messages.Clear();
            Social.ResetForTest();
            NativeXCore.ResetForTest();
            OnePF.OpenIAB.ResetForTest();
            GoogleAnalytics.Events.Clear();
            AndroidJavaObject.MoveTaskToBackCount = 0;
        }

        public static void Frame()
        {
            ProcessLoads();
            sFrame++;
            Time.BeginFrame(FrameTime);

            // Scripts added during this frame start on the next one, so one list serves the frame.
            MonoBehaviour[] behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.mStarted && b.mAwoken && b.isActiveAndEnabled && !b.mDestroyed)
                {
                    b.mStarted = true;
                    Messages.Call(b, "Start");
                }
            }

            // Exactly one FixedUpdate pass and one Physics.Step run in every frame here, so fixed
            // time and frame time advance together; Unity instead runs as many fixed steps as the
            // elapsed time calls for, which can be none or several in one frame.
            sInFixedStep = true;
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.mStarted && b.isActiveAndEnabled && !b.mDestroyed) Messages.Call(b, "FixedUpdate");
            }
            Physics.Step(FrameTime);
            sInFixedStep = false;

            // Only Update is sent in this pass, and no LateUpdate message follows it anywhere in
            // Frame, unlike Unity, which calls LateUpdate on every enabled script after Update;
            // game code that relies on LateUpdate never has it called by this loop.
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.mStarted && b.isActiveAndEnabled && !b.mDestroyed) Messages.Call(b, "Update");
            }

            RunInvokes();
            RunCoroutines();

            foreach (Component c in sComponents.ToArray())
            {
                if (!c.mDestroyed && c.gameObject.activeInHierarchy) c.EngineUpdate(FrameTime);
            }

            Input.EndFrame();
            ProcessDestroy();
            ProcessLoads();
        }

        static MonoBehaviour[] Behaviours()
        {
            return sBehaviours.ToArray();
        }

        // Registry

        internal static void Register(GameObject go)
        {
            sObjects.Add(go);
        }

        internal static void Register(Component c)
        {
            sComponents.Add(c);
            if (c is MonoBehaviour) sBehaviours.Add((MonoBehaviour)c);
        }

        internal static IEnumerable<Component> Components()
        {
            return sComponents;
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return sObjects.Where(g => !g.mDestroyed);
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (type == typeof(GameObject)) return AllObjects().Where(g => g.activeInHierarchy).Cast<Object>().ToList();
            return sComponents.Where(c => !c.mDestroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).Cast<Object>().ToList();
        }

        // Lifecycle

        /// <summary>Awake and OnEnable for the components of an object that became active, and its active children.</summary>
        internal static void Activate(GameObject go)
        {
            if (sLoading > 0 || go.mDestroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.mComponents.ToList())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (Transform child in go.transform.mChildren.ToList())
            {
                if (child.gameObject.mActiveSelf) Activate(child.gameObject);
            }
        }

        static void Wake(Component c)
        {
            if (c.mDestroyed) return;
            c.OnActiveChanged(true);
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            if (!b.mAwoken)
            {
                b.mAwoken = true;
                Messages.Call(b, "Awake");
            }
            if (b.enabled && !b.mOnEnableCalled && !b.mDestroyed && b.gameObject.activeInHierarchy)
            {
                b.mOnEnableCalled = true;
                Messages.Call(b, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.mComponents.ToList())
            {
                c.OnActiveChanged(false);
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null) continue;
                StopCoroutines(b);
                if (b.mOnEnableCalled)
                {
                    b.mOnEnableCalled = false;
                    Messages.Call(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.mChildren.ToList())
            {
                if (child.gameObject.mActiveSelf) Deactivate(child.gameObject);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (sLoading == 0 && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || sLoading > 0 || !b.mAwoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.mOnEnableCalled)
            {
                b.mOnEnableCalled = true;
                Messages.Call(b, "OnEnable");
            }
            else if (!b.enabled && b.mOnEnableCalled)
            {
                b.mOnEnableCalled = false;
                Messages.Call(b, "OnDisable");
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (!sToDestroy.Contains(obj)) sToDestroy.Add(obj);
        }

        static void ProcessDestroy()
        {
            while (sToDestroy.Count > 0)
            {
                Object obj = sToDestroy[0];
                sToDestroy.RemoveAt(0);
                if (!Object.IsDead(obj)) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.transform.Attach(null);
            }
            else if (component != null && !(component is Transform))
            {
                MonoBehaviour b = component as MonoBehaviour;
                if (b != null && b.mOnEnableCalled)
                {
                    b.mOnEnableCalled = false;
                    Messages.Call(b, "OnDisable");
                }
                if (b != null && b.mAwoken) Messages.Call(b, "OnDestroy");
                Forget(component);
                component.gameObject.mComponents.Remove(component);
            }
            else
            {
                obj.mDestroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.mChildren.ToList()) DestroyTree(child.gameObject);
            foreach (Component c in go.mComponents.ToList())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.mAwoken) Messages.Call(b, "OnDestroy");
                Forget(c);
            }
            go.mDestroyed = true;
            sObjects.Remove(go);
        }

        static void Forget(Component c)
        {
            c.mDestroyed = true;
            sComponents.Remove(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            sBehaviours.Remove(b);
            sInvokes.RemoveAll(i => i.Target == b);
            StopCoroutines(b);
        }

        // Scenes

        internal static void RequestLoad(string name, bool additive)
        {
            sPendingLoads.Add(new KeyValuePair<string, bool>(name, additive));
        }

        static void ProcessLoads()
        {
            while (sPendingLoads.Count > 0)
            {
                KeyValuePair<string, bool> load = sPendingLoads[0];
                sPendingLoads.RemoveAt(0);
                LoadScene(load.Key, load.Value);
            }
        }

        static void LoadScene(string name, bool additive)
        {
            Action builder;
            if (!sScenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in sObjects.Where(g => g.transform.mParent == null && !g.mKeepOnLoad).ToList())
                {
                    if (!go.mDestroyed) DestroyNow(go);
                }
                sToDestroy.Clear();
            }
            int first = sObjects.Count;
            sLoading++;
            try
            {
                builder();
            }
            finally
            {
                sLoading--;
            }
            Application.loadedLevelName = name;
            foreach (GameObject go in sObjects.Skip(first).ToList())
            {
                if (go.mDestroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.mComponents.ToList())
                {
                    if (go.activeInHierarchy) Wake(c);
                }
            }
        }

        // Invoke

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            sInvokes.Add(new InvokeEntry { Target = target, Method = method, Due = Time.time + delay, Frame = sFrame });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            sInvokes.RemoveAll(i => i.Target == target && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return sInvokes.Any(i => i.Target == target && i.Method == method);
        }

        static void RunInvokes()
        {
            while (true)
            {
                InvokeEntry next = null;
                foreach (InvokeEntry i in sInvokes)
                {
                    if (i.Frame < sFrame && i.Due <= Time.time + 1e-4f && (next == null || i.Due < next.Due)) next = i;
                }
                if (next == null) return;
                sInvokes.Remove(next);
                if (!next.Target.mDestroyed && !Messages.Call(next.Target, next.Method))
                {
                    Debug.LogError("Trying to Invoke method: " + next.Target.GetType().Name + "." + next.Method + " couldn't be called.");
                }
            }
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { Owner = owner, Routine = routine };
            sCoroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.Routine.MoveNext()) c.Done = true;
            }
            catch (Exception e)
            {
                c.Done = true;
                Report(e, c.Owner, "coroutine");
            }
            if (c.Done) sCoroutines.Remove(c);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (c.Done || c.Owner.mDestroyed) continue;
                // Any yielded value other than an unfinished WWW, such as a WaitForSeconds or
                // another coroutine, resumes the routine on the next frame here; Unity would hold
                // the routine until the wait elapses or the yielded coroutine finishes.
                WWW www = c.Routine.Current as WWW;
                if (www != null && !www.isDone) continue;
                Step(c);
            }
        }

        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in sCoroutines.Where(c => c.Owner == owner).ToList())
            {
                c.Done = true;
                sCoroutines.Remove(c);
            }
        }

        /// <summary>Sends a message such as OnApplicationPause or OnApplicationQuit to every active script.</summary>
        public static void Broadcast(string message, object value)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.mDestroyed && b.gameObject.activeInHierarchy) Messages.Send(b, message, value);
            }
        }

        internal static void Report(Exception e, object target, string message)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            Debug.LogError("Exception in " + target.GetType().Name + "." + message + ": " + e);
        }
    }

    /// <summary>Finds and calls engine messages by name, as Unity does: any access level, the most derived declaration.</summary>
    static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> sCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> methods;
            if (!sCache.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                sCache[type] = methods;
            }
            MethodInfo found;
            if (methods.TryGetValue(name, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length)
                    .FirstOrDefault();
                if (found != null) break;
            }
            methods[name] = found;
            return found;
        }

        internal static bool Call(MonoBehaviour target, string name)
        {
            return Send(target, name, null);
        }

        internal static bool Send(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1 && value == null && ps[0].ParameterType.IsValueType) value = Activator.CreateInstance(ps[0].ParameterType);
            try
            {
                m.Invoke(target, ps.Length == 0 ? null : new[] { value });
            }
            catch (Exception e)
            {
                Engine.Report(e, target, name);
            }
            return true;
        }
    }
}
