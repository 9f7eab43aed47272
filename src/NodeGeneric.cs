/*
 * Grid node base that places itself in world space from its grid index and from the
 * SurfaceGenerator's start position and node size, then lets subclasses add setup through
 * InitSpecific.
 */
using UnityEngine;

public class NodeGeneric : MonoBehaviour
{
	#region VARIABLES

	public NodeIndex Index;
	
	#endregion
	
	#region PUBLIC METHODS	

	public void Init(NodeIndex index)
	{
		Index = index;
		// X and Z come from the index while Y is kept, e.g. start x -9.5, size 1 and i 3 give x
		// -6.5.
		transform.position = new Vector3(SurfaceGenerator.Instance.NodesStartPosition.x + index.i * GetSize(), transform.position.y,
			SurfaceGenerator.Instance.NodesStartPosition.z + index.j * GetSize());
	    transform.parent = SurfaceGenerator.Instance.transform;

        InitSpecific();
	}

    #endregion

    #region PROTECTED METHODS

    protected virtual void InitSpecific() { }

    #endregion

    #region PUBLIC METHODS

    public float GetSize()
	{
		return SurfaceGenerator.Instance.NodeSize;
	}

    #endregion
}
