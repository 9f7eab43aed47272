using UnityEngine;

/// <summary>
/// Shared timer queue for paratroopers and perks.
/// </summary>
public class OtherPauseController : PauseControll {
    public static OtherPauseController Instance;

	// Use this for initialization
	void Awake () 
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
