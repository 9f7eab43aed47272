/*
 * Records a zone's grid index and whether an obstacle occupies it.
 */
using UnityEngine;

public class ObstaclesZone   
{
	public NodeIndex Index;
	public bool IsContainObstacle;
	
	public ObstaclesZone (NodeIndex index)
	{
		Index = index;
	}
}
