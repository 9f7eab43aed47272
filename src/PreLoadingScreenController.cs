/*
 * Shows the preloader: Awake skips to LoadImage when Market is 1 or FastLoader is "fast";
 * NextScene hides it, then loads Prehistory a second later.
 */
using UnityEngine;

public class PreLoadingScreenController : MonoBehaviour 
{
	
	public Animation anim;
	public AudioSource Sound;
	
	public void PlaySound()
	{
		Sound.Play();
	}

	private void Awake()
	{
		if(PlayerPrefs.GetInt("Market") == 1 || PlayerPrefs.GetString("FastLoader") == "fast")
			Application.LoadLevel("LoadImage");
	}
	
	
	private void NextScene()
	{
		anim.Play("AnimationHidePreloader");
		Invoke("LoadHistoryScene", 1f);
	}
	
	private void LoadHistoryScene()
	{
		Application.LoadLevel("Prehistory");
	}
}
