using UnityEngine;

/// <summary>
/// Loads a Resources asset of one of five types; any other type returns null.
/// </summary>
public static class UTLoader
{
    public static T Load<T>(this string file) where T: class
    {
        System.Type t = typeof(T);
        if (t == typeof(Texture2D))
        {
            T result = UnityEngine.Resources.Load(file, typeof(Texture2D)) as T;
            return result;
        }
        else if (t == typeof(Material))
        {
            T result = UnityEngine.Resources.Load(file, typeof(Material)) as T;
            return result;
        }
        else if (t == typeof(AnimationClip))
        {
            T result = UnityEngine.Resources.Load(file, typeof(AnimationClip)) as T;
            return result;
        }
        else if (t == typeof(AudioClip))
        {
            T result = UnityEngine.Resources.Load(file, typeof(AudioClip)) as T;
            return result;
        }
        else if (t == typeof(TextAsset))
        {
            T result = UnityEngine.Resources.Load(file, typeof(TextAsset)) as T;
            return result;
        }
        // The double cast lets a null go out as the generic T.
        return (T)(object)null;
    }
}
