/*
 * Mutes the music volume parameter while an advertiser banner is being fetched and restores it
 * afterwards. Init finds the parameter and the advertiser template, and subscribes OffMusic and
 * OnMusic to the fetch start and finish events. Both handlers act only while there is an internet
 * connection. mSavedVolumeMusic carries the volume from before the mute over to OnMusic. OnDestroy
 * removes the subscriptions.
 */
using UnityEngine;

public class TurnOffMusicForAdvertising : MonoBehaviour 
{
	public static TurnOffMusicForAdvertising Instance;

	public string ParameterVolumeMusic = "Parameter.System.Volume.Music";

	private TemplateAdvertiserInitialize mTemplateAdvertiser;
	private TemplateParameter mVolumeMusic;
	private float? mSavedVolumeMusic = null;

	public void Init()
	{
		if (mVolumeMusic == null)
		{
			mVolumeMusic = TemplateRoot.Instance.FindTemplate<TemplateParameter>(ParameterVolumeMusic);
		}
		if (mTemplateAdvertiser == null)
		{
			mTemplateAdvertiser = TemplateRoot.Instance.FindTemplate<TemplateAdvertiserInitialize>();
		}
		if (mTemplateAdvertiser != null)
		{
			mTemplateAdvertiser.OnBannerFetchStarted += OffMusic;
			mTemplateAdvertiser.OnBannerFetchFinished += OnMusic;
			// If offers are already ready, the music is restored at once; otherwise it stays muted
			// until OnBannerFetchFinished fires.
			if (mTemplateAdvertiser.IsOffersReady)
			{
				OnMusic();
			}
			else OffMusic();
		}
		
	}

	public void OffMusic()
	{
		if (InternetConnection.Instance.IsConnection)
		{
			// Saves the current volume before muting so OnMusic can restore it; while muted, the
			// first saved volume is kept.
			if (!mSavedVolumeMusic.HasValue)
			{
				mSavedVolumeMusic = mVolumeMusic.ValueAsFloat;
			}
			mVolumeMusic.Value = 0;
		}
	}
	public void OnMusic()
	{
		if (InternetConnection.Instance.IsConnection)
		{
			// With nothing saved, restore keeps the current volume.
			if (!mSavedVolumeMusic.HasValue)
			{
				mSavedVolumeMusic = mVolumeMusic.ValueAsFloat;
			}
			mVolumeMusic.Value = mSavedVolumeMusic;
			// Clearing the saved value lets the next OffMusic record the volume again.
			mSavedVolumeMusic = null;
		}
	}

	public void OnDestroy()
	{
		if (mTemplateAdvertiser != null)
		{
			mTemplateAdvertiser.OnBannerFetchStarted -= OffMusic;
			mTemplateAdvertiser.OnBannerFetchFinished -= OnMusic;
		}
	}

	void Awake()
	{
		Instance = this;
	}

}
