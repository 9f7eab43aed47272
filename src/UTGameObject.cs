/*
 * Extension methods that play animation clips on a GameObject, adding an Animation component when
 * none exists. The string overload loads a clip from Resources and passes it on, and the clip
 * overload registers it and plays it. The direction overload plays forward or backward and returns
 * the time that playback still needs, reusing a clip already registered under the same name.
 * IsPlayed reports whether the object's Animation is playing.
 */
using UnityEngine;

public static class UTGameObject
{
    public static AnimationClip Play(this GameObject gameObject, string animationName)
    {
        AnimationClip clip = animationName.Load<AnimationClip>();
        return Play(gameObject, clip);
    }

    public static AnimationClip Play(this GameObject gameObject, AnimationClip clip)
    {
        if (gameObject.GetComponent<Animation>() == null)
        {
            gameObject.AddComponent<Animation>();
        }

        // A null clip is logged and nothing is played.
        if (clip == null)
        {
            Debug.LogError(string.Format("Couldn't play animation clip on GameObject '{0}' because 'clip==null'.", gameObject.name));
            return clip;
        }

        // The clip is added under its own name, so later lookups by clip.name, as in the direction
        // overload, find it.
        gameObject.GetComponent<Animation>().AddClip(clip, clip.name);
        gameObject.GetComponent<Animation>().clip = clip;
        gameObject.GetComponent<Animation>().Play();

        return clip;
    }

    public static float Play(this GameObject gameObject, AnimationClip clip, PlayDirection direction)
    {
        if (gameObject.GetComponent<Animation>() == null)
        {
            gameObject.AddComponent<Animation>();
        }

        // test if animation exists
        AnimationClip existingClip = gameObject.GetComponent<Animation>().GetClip(clip.name);
        // A clip already registered under this name is kept along with its state, so a running
        // play is not reset.
        if (existingClip == null)
        {
            gameObject.GetComponent<Animation>().AddClip(clip, clip.name);
            gameObject.GetComponent<Animation>().clip = clip;
        }

        var animState = gameObject.GetComponent<Animation>()[clip.name];

        // While playing, only the sign of the speed changes, so playback turns around where it is,
        // and the result is the time left in the new direction. A clip of length 2 at time 0.5
        // returns 1.5 for Forward and 0.5 for backward.
        if (gameObject.IsPlayed())
        {
            if (direction == PlayDirection.Forward)
            {
                animState.speed = 1f;
                return clip.length - animState.time;
            }
            else
            {
                animState.speed = -1.0f;
                return animState.time;
            }
        }
        else
        {
            // From rest, playback starts at the matching end, normalized 0 going forward or 1
            // going backward, and needs the full clip length.
            if (direction == PlayDirection.Forward)
            {
                animState.speed = 1.0f;
                animState.normalizedTime = 0.0f;
                gameObject.GetComponent<Animation>().Play(clip.name);
                return clip.length;
            }
            else
            {
                animState.speed = -1f;
                animState.normalizedTime = 1f;
                gameObject.GetComponent<Animation>().Play(clip.name);
                return clip.length;
            }
        }
    }

    public static bool IsPlayed(this GameObject gameObject)
    {
        if (gameObject == null)
            return false;

        if (gameObject.GetComponent<Animation>() == null)
            return false;

        if (gameObject.GetComponent<Animation>().clip == null)
            return false;

        return gameObject.GetComponent<Animation>().isPlaying;
    }

    public static bool HasComponent<T>(this GameObject gameObject) where T : class
    {
        return (gameObject.GetComponent<T>() != null);
    }
}
