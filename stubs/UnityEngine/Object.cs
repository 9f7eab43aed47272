// Stand-in for the Unity engine's object model: UnityEngine.Object with Unity's null semantics after
// Destroy, Instantiate (deep clone of a hierarchy with its components and serialized fields), Destroy,
// DontDestroyOnLoad and FindObject(s)OfType, plus the attributes the game puts on fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string mName = "";
        internal bool mDestroyed;

        /// <summary>
        /// A destroyed object still returns and accepts its name in this stub, where Unity throws a
        /// MissingReferenceException on a destroyed object.
        /// </summary>
        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>True once destroyed: such an object compares equal to null.</summary>
        internal static bool IsDead(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xd = IsDead(x), yd = IsDead(y);
            if (xd || yd) return xd && yd;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsDead(exists); }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && mDestroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, position, rotation);
        }

        /// <summary>Destroyed at the end of the frame; OnDisable and OnDestroy run then.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsDead(obj)) Engine.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsDead(obj)) Engine.DestroyNow(obj);
        }

        /// <summary>
        /// For a GameObject under a parent this stub marks its root, so the whole hierarchy is
        /// kept, while Unity's DontDestroyOnLoad works only on root objects and logs a warning for
        /// any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.mKeepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.FindObjects(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.FindObjects(typeof(T)).Cast<T>().ToArray();
        }
    }

    /// <summary>
    /// Copies a GameObject hierarchy as Unity's Instantiate does: every child and component, the
    /// serialized fields (public fields of game classes; the whole state of engine classes), with
    /// references into the copied hierarchy pointing at the copies.
    /// </summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (IsNullish(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObjects(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetWorld(position ?? source.transform.position, rotation ?? source.transform.rotation, source.transform.lossyScale);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            if (copy.activeSelf) Engine.Activate(copy);
            return original is GameObject ? (Object)copy : (Object)map[original];
        }

        static bool IsNullish(Object o) { return Object.IsDead(o); }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.mActiveSelf = source.mActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.transform.mLocalPosition = source.transform.mLocalPosition;
            copy.transform.mLocalRotation = source.transform.mLocalRotation;
            copy.transform.mLocalScale = source.transform.mLocalScale;
            if (parent != null) copy.transform.Attach(parent);
            foreach (Component c in source.mComponents)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = cc;
                copy.AttachComponent(cc);
            }
            foreach (Transform child in source.transform.mChildren)
            {
                CopyObjects(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
                    // Non-public fields of game classes are never copied here, so a private field
                    // marked SerializeField keeps the copy's own initial value, where Unity's
                    // Instantiate copies it.
                    if (!engine && !f.IsPublic) continue;
                    object value;
                    if (TryCopyValue(f.GetValue(source), f.FieldType, map, out value)) f.SetValue(target, value);
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return IsEngineType(t) || Marked(t);
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return Marked(t) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool Marked(Type t) { return (t.Attributes & TypeAttributes.Serializable) != 0; }

        /// <summary>False when Unity would not serialize the value: the copy keeps its own initial value.</summary>
        static bool TryCopyValue(object value, Type declared, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (!IsSerializable(declared)) return false;
            if (value == null) return true;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (value is Object)
            {
                object mapped;
                if (map.TryGetValue(value, out mapped)) result = mapped;
                return true;
            }
            if (t.IsArray)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object v;
                    TryCopyValue(a.GetValue(i), t.GetElementType(), map, out v);
                    copy.SetValue(v, i);
                }
                result = copy;
                return true;
            }
            if (value is IList && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                Type element = t.GetGenericArguments()[0];
                foreach (object item in (IList)value)
                {
                    object v;
                    TryCopyValue(item, element, map, out v);
                    copy.Add(v);
                }
                result = copy;
                return true;
            }
            object obj = Activator.CreateInstance(t, true);
            CopyPlainFields(value, obj, map);
            result = obj;
            return true;
        }

        static void CopyPlainFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
                object value;
                if (TryCopyValue(f.GetValue(source), f.FieldType, map, out value)) f.SetValue(target, value);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public enum Space
    {
        World,
        Self
    }
}
