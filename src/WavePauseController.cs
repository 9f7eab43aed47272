/*
 * A PauseControll timer queue published through the static Instance when Awake runs.
 */
using UnityEngine;

public class WavePauseController : PauseControll {

    public static WavePauseController Instance;

	void Awake()
	{
		Instance = this;
	}
	
	void Update () 
	{
	
	}
}
