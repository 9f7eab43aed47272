using System;
using UnityEngine;

/// <summary>
/// Small helpers for the scene builders: objects, components, inactive prefab holders and the
/// animation clips whose events carry the game's outcomes.
/// </summary>
public static class Build
{
    public static GameObject Node(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    public static SphereCollider Sphere(GameObject go, float radius)
    {
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        return sphere;
    }

    /// <summary>A clip of the given length with events at (time, method name) pairs.</summary>
    public static AnimationClip Clip(string name, float length, params object[] timesAndEvents)
    {
        AnimationClip clip = new AnimationClip(name, length);
        for (int i = 0; i + 1 < timesAndEvents.Length; i += 2)
        {
            clip.AddEvent(new AnimationEvent(Convert.ToSingle(timesAndEvents[i]), (string)timesAndEvents[i + 1]));
        }
        return clip;
    }

    /// <summary>An Animator state entered by the trigger of its name.</summary>
    public static Animator State(GameObject go, string trigger, float length, params object[] timesAndEvents)
    {
        Animator animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
        animator.AddState(trigger, Clip(trigger, length, timesAndEvents));
        return animator;
    }

    /// <summary>The state an Animator enters whenever its object becomes active.</summary>
    public static Animator Entry(GameObject go, string name, float length, params object[] timesAndEvents)
    {
        Animator animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
        animator.AddState(name, Clip(name, length, timesAndEvents), true);
        return animator;
    }

    /// <summary>A legacy Animation holding the clip under its name.</summary>
    public static Animation Legacy(GameObject go, string clipName, float length, params object[] timesAndEvents)
    {
        Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
        AnimationClip clip = Clip(clipName, length, timesAndEvents);
        animation.AddClip(clip, clipName);
        if (animation.clip == null) animation.clip = clip;
        return animation;
    }
}
