/*
 * A PauseControll timer queue published through the static Instance when Awake runs.
 */
using UnityEngine;

public class NodePauseController : PauseControll {
    public static NodePauseController Instance;

	void Awake () 
	{
		Instance = this;
	}
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
   
}
