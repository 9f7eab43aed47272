/*
 * Switches the particle effects between normal snow and a blizzard. ShowBlizzard turns the snow
 * emitter off and both blizzard emitters on.
 */
using UnityEngine;

public class BlizzardController : MonoBehaviour {

	public static BlizzardController Instance;

	public ParticleSystem particleBlizzard;
	public ParticleSystem particleSnowBlizzard;
	public ParticleSystem particleSnow;

	public float TimeDuration = 4f;

	#region Unity Methods

	void Awake(){

		Instance = this;

	}

	#endregion // Unity Methods

	#region Methods

	public void ShowBlizzard(){

		particleSnow.enableEmission = false;

		particleBlizzard.enableEmission = true;
		particleSnowBlizzard.enableEmission = true;

		//hide blizzard after a defined time
		OtherPauseController.Instance.InvokeTimer(gameObject,HideBlizzard,TimeDuration);

	}

	public void HideBlizzard(){

		particleSnow.enableEmission = true;

		particleBlizzard.enableEmission = false;
		particleSnowBlizzard.enableEmission = false;

	}

	#endregion // Methods

}
