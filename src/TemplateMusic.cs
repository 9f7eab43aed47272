/*
 * Cross-fades looping music between instances that share a static current slot and a static next
 * slot. Play makes this instance current and starts it silent if nothing is playing; otherwise it
 * queues it as next. Each instance's Update ramps its own volume: one that is not current fades to
 * 0, the current one fades toward mVolume, or toward 0 while another track is queued, and at 0 it
 * empties both slots and calls Play on the queued track. Stop empties both slots, so every
 * instance fades out.
 */
using UnityEngine;

public class TemplateMusic : TemplateBase
{
    ///////////////////////
    // Static methods
    ///////////////////////

    private static TemplateMusic mCurrentTemplateMusic;
    /// <summary>
    /// Only one track can wait: calling Play on two others while one is current keeps just the
    /// last.
    /// </summary>
    private static TemplateMusic mNextTemplateMusic;

    private AudioSource mAudioSource;

    /// <summary>
    /// Mirrors the volume written to the AudioSource, so Update can compare exact values.
    /// </summary>
    private float mCurrentVolume;

    /// <summary>
    /// An IParameter so a shared TemplateParameter can replace the fixed default of 1.
    /// </summary>
    private IParameter mVolume = new ParameterBase { Value = 1.0f };
    /// <summary>
    /// Seconds for a full ramp between 0 and 1.
    /// </summary>
    private ParameterBase mFade = new ParameterBase { Value = 1.0f };

    /////////////////////
    // Public methods
    /////////////////////
    public override void OnSetup(UTXmlParser.Tag tag)
    {
        // initializing audio clips
        var clip = tag.FindAttribute("audioclip");
        if (clip != null)
        {
            mAudioSource = gameObject.AddComponent<AudioSource>();
            mAudioSource.playOnAwake = false;
            mAudioSource.loop = true;
            mAudioSource.clip = TemplateResource.FindResource(clip.Value).AsAudio;
        }

        var volume = tag.FindAttribute("volume");
        if (volume != null)
        {
            // A float is tried first, then an integer; any other text is taken as the name of a
            // TemplateParameter.
            if (volume.Value.IsFloat())
            {
                mVolume.Value = volume.Value.AsFloat();
            }
            else if (volume.Value.IsInteger())
            {
                mVolume.Value = volume.Value.AsInteger();
            }
            else
            { 
                mVolume = TemplateRoot.Instance.FindTemplate<TemplateParameter>(volume.Value);
            }
        }

        var fade = tag.FindAttribute("fade");
        if (fade != null)
        {
            if (fade.Value.IsFloat())
            {
                mFade.Value = fade.Value.AsFloat();
            }
            else if (fade.Value.IsInteger())
            {
                mFade.Value = fade.Value.AsInteger();
            }
            else
            {
                Debug.LogError(string.Format("TemplateMusic: fade has incorrect value '{0}'", fade.Value));
            }
        }

        // Read after volume, so it wins when both attributes are given.
        var parameter = tag.FindAttribute("parameter");
        if (parameter != null)
        {
            mVolume = TemplateRoot.Instance.FindTemplate<TemplateParameter>(parameter.Value);
        }
    }

    public void Play()
    {
        // Without an audioclip attribute no AudioSource exists.
        if (mAudioSource == null)
        {
            Debug.LogError(string.Format("TemplateMusic: couldn't initialize audiosource '{0}'", name));
            return;
        }

        // A missing clip is only logged; Play carries on.
        if (mAudioSource.clip == null)
        {
            Debug.LogError(string.Format("TemplateMusic: couldn't found audioclip '{0}'", Tag.FindAttribute("audioclip").Value));
        }

        if (mVolume == null)
        {
            Debug.LogError(string.Format("TemplateMusic: volume parameter is invalid '{0}'", name));
            return;
        }

        // The first track starts at volume 0 and Update fades it up.
        if (mCurrentTemplateMusic == null)
        {
            mAudioSource.volume = mCurrentVolume = 0f;
            mAudioSource.Play();

            mCurrentTemplateMusic = this;
        }
        else
        {
            // The queued track is silenced but not started; it starts when the current one reaches
            // 0 and calls Play again.
            mAudioSource.volume = mCurrentVolume = 0f;

            mNextTemplateMusic = this;
        }
    }

    public void Stop()
    {
        // The AudioSources keep running; Update fades each to 0.
        mCurrentTemplateMusic = null;
        mNextTemplateMusic = null;
    }

    //////////////////////
    // Private methods
    //////////////////////

    void Update()
    {
        if (mCurrentTemplateMusic != this)
        {
            if (mCurrentVolume == 0)
            {
                return;
            }

            mAudioSource.volume = mCurrentVolume = FadeVolume(Time.deltaTime, mFade.ValueAsFloat, mCurrentVolume, 0f);
        }
        else if (mCurrentTemplateMusic == this) // если текущая то собственно:
        {
            if (mNextTemplateMusic == null)
            {
                // Exact equality works because FadeVolume snaps to the target once it is within
                // one step.
                if (mCurrentVolume == mVolume.ValueAsFloat)
                {

                }
                else
                {
                    mAudioSource.volume = mCurrentVolume = FadeVolume(Time.deltaTime, mFade.ValueAsFloat, mCurrentVolume, mVolume.ValueAsFloat);
                }
            }
            else 
            {
                mAudioSource.volume = mCurrentVolume = FadeVolume(Time.deltaTime, mFade.ValueAsFloat, mCurrentVolume, 0);

                if (mCurrentVolume == 0)
                {
                    // Kept before the slots are cleared, because Play starts playback only when
                    // the current slot is null.
                    var nextMusic = mNextTemplateMusic;

                    mCurrentTemplateMusic = null;
                    mNextTemplateMusic = null;

                    nextMusic.Play();
                }
            }
        }
    }

    /////////////////////
    // Static methods
    /////////////////////

    private static float FadeVolume(float deltaTime, float fade, float currentVolume, float targetVolume)
    {
        // Moves linearly by deltaTime / fade toward the target and snaps when closer than one
        // step. With fade 2 and deltaTime 0.02 the step is 0.01: 0.5 becomes 0.51 on the way to 1,
        // and 0.995 becomes exactly 1.
        float newVolume = currentVolume;
        float step = deltaTime / fade;
        float distance = currentVolume - targetVolume;

        if (Mathf.Abs(distance) < step)
        {
            newVolume = targetVolume;
        }
        else
        {
            if (distance > 0)
            {
                newVolume -= step;
            }
            else
            {
                newVolume += step;
            }
        }

        return newVolume;
    }
}
