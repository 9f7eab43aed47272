// Stand-in for Unity's Android Java bridge (AndroidJavaClass / AndroidJavaObject). There is no Java
// VM: a static field read gives a plain object, and a method call is recorded, not run.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Every method called through Call, in order ("moveTaskToBack", ...).</summary>
        public static readonly List<string> Calls = new List<string>();
        /// <summary>How often the activity was asked to move to the back (the game's exit).</summary>
        public static int MoveTaskToBackCount;

        public string Name { get; private set; }

        public AndroidJavaObject(string name)
        {
            Name = name;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(Name + "." + fieldName);
            return default(T);
        }

        /// <summary>Records the call. moveTaskToBack reports true (moved); anything else gives default.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Calls.Add(methodName);
            if (methodName == "moveTaskToBack")
            {
                MoveTaskToBackCount++;
                if (typeof(T) == typeof(bool)) return (T)(object)true;
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
