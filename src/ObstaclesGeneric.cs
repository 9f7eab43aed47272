/*
 * Places an obstacle at a random point over the node grid, keeping its height, and parents it
 * under the ObstaclesGenerator.
 */
using UnityEngine;

using System.Collections.Generic;

public class ObstaclesGeneric : MonoBehaviour
{
    #region VARIABLES
    public List<NodeIndex> OccupiesIndex;
    public GameObject[] AfterDestroyObjArray;

    public int RangePositionI;
    public int RangePositionJ;
    #endregion

    #region PUBLIC METHODS

    public void Init()
	{
		
		// Uses the X and Z spans of the node bounds, as the grid is laid out on X and Z.
		float width = SurfaceGenerator.Instance.NodesEndPosition.x - SurfaceGenerator.Instance.NodesStartPosition.x;
		float height = SurfaceGenerator.Instance.NodesEndPosition.z - SurfaceGenerator.Instance.NodesStartPosition.z;
		// Keeps a 15% margin from each edge, e.g. bounds of -9.5 to 9.5 give a width of 19 and x
		// between -6.65 and 6.65.
		float x = Random.Range( SurfaceGenerator.Instance.NodesStartPosition.x +  width * 0.15f,
		                      SurfaceGenerator.Instance.NodesEndPosition.x -  width * 0.15f);
		float y = Random.Range( SurfaceGenerator.Instance.NodesStartPosition.z +  height * 0.15f,
		                      SurfaceGenerator.Instance.NodesEndPosition.z -  height * 0.15f);
		transform.position = new Vector3(x, transform.position.y, y);
		
		transform.parent = ObstaclesGenerator.Instance.transform;
	}

    #endregion
}
