/*
 * A PauseControll timer queue published through the static Instance when Awake runs.
 */
using UnityEngine;

public class TutorialPauseController : PauseControll 
{
    public static TutorialPauseController Instance;
	void Awake()
	{
		Instance = this;
	}
	void Update () 
	{
	
	}
}
