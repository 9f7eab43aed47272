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
		
		// Uses the Y span of the node bounds, although the grid is laid out on X and Z.
		float width = SurfaceGenerator.Instance.NodesEndPosition.x - SurfaceGenerator.Instance.NodesStartPosition.x;
		float height = SurfaceGenerator.Instance.NodesEndPosition.y - SurfaceGenerator.Instance.NodesStartPosition.y;
		// Keeps a 15% margin on each side so the object never lands near the edge of the area.
		float x = Random.Range( SurfaceGenerator.Instance.NodesStartPosition.x +  width * 0.15f,
		                      SurfaceGenerator.Instance.NodesEndPosition.x -  width * 0.15f);
		float y = Random.Range( SurfaceGenerator.Instance.NodesStartPosition.y +  height * 0.15f,
		                      SurfaceGenerator.Instance.NodesEndPosition.y -  height * 0.15f);
		transform.position = new Vector3(x, y, transform.position.z);
		
		// Parented under the obstacles generator object so the obstacles share one root.
		transform.parent = ObstaclesGenerator.Instance.transform;
	}

    #endregion
}
