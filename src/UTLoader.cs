/*
 * Extension that loads a Resources asset by path for Texture2D, Material, AnimationClip, AudioClip
 * and TextAsset. Any other T gets null without a load, and a missing asset also gives null through
 * the as cast.
 */
using UnityEngine;

public static class UTLoader
{
    public static T Load<T>(this string file) where T: class
    {
        System.Type t = typeof(T);
        if (t == typeof(Texture2D))
        {
            return UnityEngine.Resources.Load(file, typeof(Texture2D)) as T;
        }
        else if (t == typeof(Material))
        {
            return UnityEngine.Resources.Load(file, typeof(Material)) as T;
        }
        else if (t == typeof(AnimationClip))
        {
            return UnityEngine.Resources.Load(file, typeof(AnimationClip)) as T;
        }
        else if (t == typeof(AudioClip))
        {
            return UnityEngine.Resources.Load(file, typeof(AudioClip)) as T;
        }
        else if (t == typeof(TextAsset))
        {
            return UnityEngine.Resources.Load(file, typeof(TextAsset)) as T;
        }
        return (T)(object)null;
    }
}
