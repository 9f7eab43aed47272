/*
 * Plays background music by key on its own looping AudioSource and fades between tracks. The first
 * Play call runs Init, which creates the source and finds the music volume parameter. Play maps a
 * key to an assigned clip and stores a new track as mNextClip. Each frame, Update fades the volume
 * down until it reaches zero, then swaps in that clip. While no switch is pending, CheckVolume
 * fades mRealVolume toward the music volume setting.
 */
using UnityEngine;

public class ControlAudioSource : MonoBehaviour 
{
    private AudioSource mAudioSource;
    public AudioClip Gameplay1;
    public AudioClip Gameplay2;
    public AudioClip MainTheme;
    public AudioClip Market;
	public AudioClip Pe4al;
    public AudioClip Trevoga;

    public static ControlAudioSource Instance;
    public string ParameterMusicVolume = "Parameter.System.Volume.Music";

    private TemplateParameter mVolumeSound;
    private float mRealVolume;

    private AudioClip mCurrentClip;
    private AudioClip mNextClip;

    #region Unity methods

    void Awake()
    {
        Instance = this;
    }

    #endregion

    #region Public methods

    private void Init()
    {
        mAudioSource = gameObject.AddComponent<AudioSource>();
        mAudioSource.playOnAwake = false;
        mAudioSource.loop = true;

        mVolumeSound = TemplateRoot.Instance.FindTemplate<TemplateParameter>(ParameterMusicVolume);
    }

    public void Play(string clip)
    {
        if (mAudioSource == null) Init();

        AudioClip audio = null;
        switch (clip)
        {
            case "Music.GP_1":
                audio = Gameplay1;
                break;

            case "Music.GP_2":
                audio = Gameplay2;
                break;

            case "Music.Menu":
                audio = MainTheme;
                break;

            case "Music.Market":
                audio = Market;
                break;

			case "Music.Pe4al":
				audio = Pe4al;
				break;

			case "Music.Panic":
				audio = Trevoga;
				break;
        }

        // Unknown keys, and keys whose clip field is unassigned, do nothing.
        if (audio == null)
            return;

        // The first clip starts at once with no fade. audio then equals mCurrentClip, so the check
        // below returns.
        if (mCurrentClip == null)
        {
            mCurrentClip = audio;
            mAudioSource.clip = mCurrentClip;
            mAudioSource.Play();
        }
        if (audio == mCurrentClip) return;

        mNextClip = audio;
        // Runs one fade-out step now. The swap itself happens in later Update calls, once
        // mRealVolume reaches 0.
        ChangeClip();
        mAudioSource.Play();

        if (mVolumeSound.ValueAsFloat == 0)
        {
            Stop();
        }
    }

    public void Stop()
    {
        mAudioSource.Stop();
    }

    #endregion

    #region Private methods

    void Update()
    {
        CheckVolume();
        ChangeClip();
    }

    private void CheckVolume()
    {
        if (mNextClip == null)
        {
            mAudioSource.volume = mRealVolume = FadeVolume(mRealVolume, mVolumeSound.ValueAsFloat);
        }
    }

    private float FadeVolume(float currentVolume, float targetVolume)
    {
        float result = currentVolume;
        // The step is deltaTime per one second, so a full fade from 1 to 0 takes about a second.
        float fPerFrame = Time.deltaTime / 1f;
        float difference = currentVolume - targetVolume;
        // With deltaTime 0.02, a volume of 0.3 aiming for 0 steps to 0.28. Once it is within 0.02
        // of the target, it snaps to the target instead of overshooting.
        if (Mathf.Abs(difference) < fPerFrame)
        {
            result = targetVolume;
        }
        else if (difference > 0)
        {
            result -= fPerFrame;
        }
        else
        {
            result += fPerFrame;
        }

        return result;
    }

    private void ChangeClip()
    {
        if (mNextClip != null && mRealVolume != 0)
        {
            mAudioSource.volume = mRealVolume = FadeVolume(mRealVolume, 0);
        }
        // When the volume has faded to 0 and the music setting is not zero, mNextClip becomes the
        // current clip and plays. Clearing mNextClip lets CheckVolume fade the volume back up.
        if (mRealVolume == 0 && mVolumeSound.ValueAsFloat != 0)
        {
            mCurrentClip = mNextClip;
            mAudioSource.clip = mCurrentClip;
            mAudioSource.Play();
            mNextClip = null;
        }
    }

    #endregion
}
