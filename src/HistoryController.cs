/*
 * On the first allowed press, plays the background hide animation and loads the LoadImage scene
 * asynchronously one second later; mIsPressAllowed blocks repeat presses.
 */
using UnityEngine;

public class HistoryController : MonoBehaviour {

    public static HistoryController Instance;
    public Animation AnimBackground;
	private bool mIsPressAllowed;
    

	void Awake()
	{
		Instance = this;
		mIsPressAllowed = true;
	}

	public void OnPressCollider()
	{
		if (mIsPressAllowed)
		{
			AnimBackground.Play("BackgroundAnimationHide");
			Invoke ("Load", 1);
			
			mIsPressAllowed = false;	
		}

	}

	public void Load()
	{ 
		Application.LoadLevelAsync("LoadImage");
	}


   
}
