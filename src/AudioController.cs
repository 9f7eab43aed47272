/*
 * Plays and stops named sound effects from a list set in the inspector. Init gives each entry its
 * own AudioSource and reads the system volume once. Lookups search the list for an entry whose
 * Hash equals the name, and an unknown name is silently ignored. Init must run before PlayAudio or
 * StopAudio, because entries have no Source until then.
 */
using UnityEngine;
using System;

public class AudioController : MonoBehaviour {

	public static AudioController Instance;

	public AudioGeneric[] Audios;

	[HideInInspector]
	public float SystemVolume;

	#region Unity Methods

	void Awake(){

		Instance = this;

	}

	#endregion // Unity Methods

	#region Methods

	//generate sources
	public void Init(){

		for(int i=0;i<Audios.Length;i++){

			Audios[i].Source = gameObject.AddComponent<AudioSource>();

		}

		SystemVolume = GUIWrapper.Instance.ParameterSystemVolumeSound.ValueAsFloat;

	}

	public void PlayAudio(string name){
		
		AudioGeneric audio = GetAudioByHash(name);

		if(audio == null){
			return;
		}

		audio.Source.clip = audio.Clip;

		// A single-mode entry that is already playing is not restarted; any other entry restarts
		// from the beginning.
		if(audio.Source.isPlaying && audio.IsSingleMode){
			return;
		}

		// Volume 0.5 with SystemVolume 0.8 gives 0.4. SystemVolume changes only when Init runs.
		audio.Source.volume = audio.Volume * SystemVolume;

		audio.Source.loop = audio.Loop;

		audio.Source.Play();


	}

	public void StopAudio(string name){

		AudioGeneric audio = GetAudioByHash(name);

		if(audio == null){
			return;
		}

		audio.Source.loop = false;

		audio.Source.Stop();

	}

	AudioGeneric GetAudioByHash(string name){

		for(int i=0;i<Audios.Length;i++){

			if(Audios[i].Hash == name){
				return Audios[i];
			}

		}

		return null;

	}

	#endregion // Methods

}

[Serializable]
public class AudioGeneric{
	
	public string Hash;
	
	public AudioClip Clip;
	
	public bool Loop;
	
	public bool IsSingleMode = false;
	
	[Range(0,1f)]
	public float Volume;
	
	//fields for program usage
	[HideInInspector]
	public AudioSource Source;
	
}
