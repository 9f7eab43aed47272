// Stand-in for Unity's Android Java bridge (AndroidJavaClass / AndroidJavaObject). There is no Java
// VM: a static field read gives a plain object, and a method call is not run (moveTaskToBack is counted
// and logged).
namespace UnityEngine
{
    public class AndroidJavaObject
    {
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

        /// <summary>Counts and logs moveTaskToBack; every call gives default.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "moveTaskToBack")
            {
                MoveTaskToBackCount++;
                Debug.Log(Name + ".moveTaskToBack: the game goes to the background");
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
