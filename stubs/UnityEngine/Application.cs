// Stand-in for the Unity engine's Application, Time, Input and Debug. Scene loads run the builder the
// start registered under that name (Engine.RegisterScene) at the next frame boundary; OpenURL and
// Quit are recorded; Input holds the touches, mouse button and keys that the start or a test sets;
// Debug prints to stdout and keeps the messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Every URL the game asked to open, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        public static bool QuitCalled { get; private set; }
        public static string loadedLevelName { get; internal set; }

        internal static void Reset()
        {
            OpenedURLs.Clear();
            QuitCalled = false;
            loadedLevelName = null;
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(name, false);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Engine.RequestLoad(levelName, false);
            return new AsyncOperation();
        }

        public static void LoadLevelAdditive(string name)
        {
            Engine.RequestLoad(name, true);
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
            OpenedURLs.Add(url);
        }

        public static void Quit()
        {
            if (QuitCalled) return;
            QuitCalled = true;
            Engine.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
    }

    public static class Time
    {
        public const float fixedDeltaTime = Engine.FrameTime;
        static float sDeltaTime;

        public static float time { get; private set; }

        /// <summary>The fixed step inside FixedUpdate, the frame's time elsewhere.</summary>
        public static float deltaTime { get { return Engine.InFixedStep ? fixedDeltaTime : sDeltaTime; } }

        internal static void BeginFrame(float dt)
        {
            sDeltaTime = dt;
            time += dt;
        }

        internal static void Reset()
        {
            time = 0;
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public enum KeyCode
    {
        None,
        Space,
        Escape,
        H,
        J,
        M,
        N,
        X,
        Z,
        AltGr
    }

    public static class Input
    {
        static readonly List<Touch> sTouches = new List<Touch>();
        static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
        static readonly bool[] sMouse = new bool[3];

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get { return sTouches.ToArray(); } }
        public static int touchCount { get { return sTouches.Count; } }

        public static bool GetKeyDown(KeyCode key) { return sKeysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return sMouse[button]; }

        /// <summary>A finger on the screen at this point until ReleaseTouch (stand-in entry).</summary>
        public static void SetTouch(Vector2 position)
        {
            sTouches.Clear();
            sTouches.Add(new Touch { position = position });
            mousePosition = position;
            sMouse[0] = true;
        }

        public static void ReleaseTouch()
        {
            sTouches.Clear();
            sMouse[0] = false;
        }

        /// <summary>The key is down during the next frame only (stand-in entry).</summary>
        public static void PressKey(KeyCode key)
        {
            sKeysDown.Add(key);
        }

        internal static void EndFrame()
        {
            sKeysDown.Clear();
        }

        internal static void Reset()
        {
            ReleaseTouch();
            sKeysDown.Clear();
            multiTouchEnabled = true;
        }
    }

    public static class Debug
    {
        /// <summary>Every message logged, with "Error: " before the errors.</summary>
        public static readonly List<string> Messages = new List<string>();

        static void Write(string text)
        {
            Messages.Add(text);
            Console.WriteLine(text);
        }

        public static void Log(object message) { Write(Convert.ToString(message)); }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args)); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: " + string.Format(format, args)); }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}
