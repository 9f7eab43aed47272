/*
 * Builds and owns the front node grid of the playing surface. Init reads the X and Z counts from
 * NodesGenerator and the node size from the first dark front prefab, and centres the grid on the
 * world origin. Generate then replaces any old grid with a fresh one and puts every node into its
 * normal state. Other generators query the grid through the node lists, random indices and
 * position-to-index lookups here.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public partial class SurfaceGenerator : MonoBehaviour
{
    #region VARIABLES
    #region PUBLIC

    public GameObject[] NodesFrontPrefabsDark;
    public GameObject[] NodesFrontPrefabsLight;
    public GameObject[] NodesPrefabsBack;

    /// <summary>
    /// Indexed [i, j], with i along X and j along Z; the scans here cover NodesCountX by
    /// NodesCountZ entries, and the map is null until Generate runs.
    /// </summary>
    [HideInInspector]
    public NodeFront[,] NodesMapFront;

	[HideInInspector]
	public static SurfaceGenerator Instance;

    [HideInInspector]
    public Vector3 NodesStartPosition;
    [HideInInspector]
    public Vector3 NodesEndPosition;

    [HideInInspector]
    public float NodeSize;
    [HideInInspector]
    public float NodeSizeY;

    /// <summary>
    /// Defaults that Init replaces with the counts from NodesGenerator.
    /// </summary>
    [HideInInspector]
    public int NodesCountX = 30;
    [HideInInspector]
    public int NodesCountZ = 15;


    #endregion
    #endregion

    #region PROPERTIES
    public int GetNodeCountX
    {
        get
        {
            return (NodesCountX);
        }
    }

    public int GetNodeCountZ
    {
        get
        {
            return (NodesCountZ);
        }
    }
    #endregion

    #region PUBLIC METHODS

    public void Init()
    {
        // With either front prefab set empty, nothing is set, so the counts, size and bounds keep
        // their previous values.
        if ((NodesFrontPrefabsDark.Length == 0) || (NodesFrontPrefabsLight.Length == 0))
        {
            return;
        }

        NodesCountX = NodesGenerator.Instance.GetCountX();
        NodesCountZ = NodesGenerator.Instance.GetCountZ();

        // The first dark prefab must carry a BoxCollider; its X size is used as the spacing on
        // both X and Z.
        NodeSizeY = NodesFrontPrefabsDark[0].GetComponent<BoxCollider>().size.y;
        NodeSize = NodesFrontPrefabsDark[0].GetComponent<BoxCollider>().size.x;
        // Centres the grid: with 20 columns of size 1, end x is 9.5 and start x is -9.5, the
        // centres of nodes 0 and 19.
        NodesEndPosition = new Vector3((NodesCountX - 1) * NodeSize / 2, 0, (NodesCountZ - 1) * NodeSize / 2);
        NodesStartPosition = new Vector3(-NodesEndPosition.x, 0, -NodesEndPosition.z);
    }

    public void Generate()
    {
        GenerateSurface();
    }

    public List<NodeFront> GetNodesByDestroyable(bool isDestroyable)
    {
        // Returns a new list in i-major order, which is empty when no node matches.
        List<NodeFront> nodes = new List<NodeFront>();

        for (int i = 0; i < NodesCountX; i++)
        {
            for (int j = 0; j < NodesCountZ; j++)
            {
                if (NodesMapFront[i, j].IsDestroyable != isDestroyable)
                {
                    continue;
                }

                nodes.Add(NodesMapFront[i, j]);
            }
        }

        return nodes;
    }

    public List<NodeFront> GetNodesByPath(bool isPath)
    {
        List<NodeFront> nodes = new List<NodeFront>();

        for (int i = 0; i < NodesCountX; i++)
        {
            for (int j = 0; j < NodesCountZ; j++)
            {
                if (NodesMapFront[i, j].IsPath != isPath)
                {
                    continue;
                }

                nodes.Add(NodesMapFront[i, j]);
            }
        }

        return nodes;
    }

    public NodeIndex GetRandomNodeIndex()
    {
        // The int overload of Random.Range excludes its upper bound, so indices run from 0 to
        // count minus 1.
        return new NodeIndex(UnityEngine.Random.Range(0, NodesCountX), UnityEngine.Random.Range(0, NodesCountZ));
    }

    public int GetRandomIndexX()
    {
        return UnityEngine.Random.Range(0, NodesCountX);
    }

    public int GetRandomIndexZ()
    {
        return UnityEngine.Random.Range(0, NodesCountZ);
    }

    public NodeIndex GetNodeIndexByPosition(Vector3 pos)
    {
        return (GetNodeIndexByPosition(new Vector2(pos.x, pos.z)));
    }

    public NodeIndex GetNodeIndexByPosition(Vector2 pos)
    {
        // E.g. start x -9.5, size 1 and x 0.3: 9.8 plus 0.5 is 10.3, giving i 10, whose centre at
        // 0.5 is the nearest.
        Vector2 gridPosition = pos - new Vector2(NodesStartPosition.x, NodesStartPosition.z);
        gridPosition /= NodeSize;
        // Adds half a node after dividing by node size, so a position rounds to the nearest node.
        gridPosition = new Vector2(gridPosition.x + 0.5f, gridPosition.y + 0.5f);

        int i = (int)gridPosition.x;
        int j = (int)gridPosition.y;

        // Positions off the grid give null, so callers must check the result.
        if ((i >= NodesCountX) || (i < 0) || (j >= NodesCountZ) || (j < 0))
        {
            return (null);
        }
        return (new NodeIndex(i, j));
    }

    public NodeIndex GetNodeIndexByPosition(float x, float z)
    {
        return (GetNodeIndexByPosition(new Vector2(x, z)));
    }

    #endregion

    #region MonoBehaviour callbacks

    void Awake()
	{
		Instance = this;
	}

    #endregion

    #region PRIVATE METHODS

    private void GenerateSurface()
    {
        // An existing map is destroyed and cleared first, so the next step always builds a new
        // one.
        if (NodesMapFront != null)
        {
            DestoyNodes();
        }

        if (NodesMapFront == null)
        {
            NodesMapFront = this.GenerateNodes<NodeFront>(NodesFrontPrefabsDark, NodesFrontPrefabsLight);
        }

        if (NodesMapFront != null)
        {
            InitNode();
        }
    }

    private void InitNode()
    {
        // Runs Init, then the init state and then the normal state on every node.
        for (int i = 0; i < NodesCountX; i++)
        {
            for (int j = 0; j < NodesCountZ; j++)
            {
                NodesMapFront[i, j].Init();
                NodesMapFront[i, j].SetInitState();
                NodesMapFront[i, j].SetNormalState();
            }
        }
    }

    private void DestoyNodes()
    {
        for (int i = 0; i < NodesMapFront.GetLength(0); i++)
        {
            for (int j = 0; j < NodesMapFront.GetLength(1); j++)
            {
                // A failure on one node is printed and the loop goes on to the next, so the whole
                // grid is still gone through.
                try
                {
                    DestroyImmediate(NodesMapFront[i, j].gameObject);
                }
                catch (System.ArgumentNullException e)
                {
                    print("<color=green>" + e.Message + "</color>");
                }
                catch (System.InvalidCastException e)
                {
                    print("<color=green>" + e.Message + "</color>");
                }
                catch (System.Exception e)
                {
                    print("<color=green>" + e.Message + "</color>");
                }
            }
        }

        // Dropping the array lets GenerateSurface build a new map; GC.Collect forces a collection
        // after the mass destroy.
        NodesMapFront = null;
        GC.Collect();
    }

    #endregion
}
