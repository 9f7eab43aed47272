using UnityEngine;

/// <summary>
/// Separate timer queue for bots so they can be cancelled independently.
/// </summary>
public class BotsPauseControll : PauseControll {
    public static BotsPauseControll Instance;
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
