/*
 * Lays out a grid of obstacle zones on the surface node grid and lists every node outside them in
 * BotMap. Init clears both lists, places the zone corners, marks each zone node in mBotMap and
 * collects the unmarked nodes. SurfaceGenerator's node counts must be set before Init.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs an obstacle with a CountMin and a CountMax.
/// </summary>
[System.Serializable]
public class ObstacleGenerationData
{
	public Obstacle Obstacle;
	public int CountMin;
	public int CountMax;
}

public class ZoneGenerator : MonoBehaviour {
	public static ZoneGenerator Instance;
	[HideInInspector]
	public List<ObstaclesZone> ZonesIndexes = new List<ObstaclesZone> ();
	[HideInInspector]
	public List<NodeIndex> BotMap = new List<NodeIndex>();

    private bool[,] mBotMap;

    public int ZoneSizeX = 3;
    public int ZoneSizeZ = 3;
    public int DistanceBorder = 1;
    public int DistanceZone = 2;

    public void Init()
    {
        ZonesIndexes.Clear();
        BotMap.Clear();
        GenerateZone();
        // The map is rebuilt at the current grid size on every Init, so all its entries start
        // false.
        mBotMap = new bool[SurfaceGenerator.Instance.NodesCountX, SurfaceGenerator.Instance.NodesCountZ];
        InitBotsMap();
    }

	
	void GenerateZone()
	{
		int perX = ZoneSizeX + DistanceZone;
		int perZ = ZoneSizeZ + DistanceZone;
		int maxI = SurfaceGenerator.Instance.NodesCountX;
		int maxJ = SurfaceGenerator.Instance.NodesCountZ;
		// Corners step by zone size plus gap, and each zone stops at least DistanceBorder nodes
		// from the far edge. For example, with 12 nodes and the defaults, i is 1 and 6, so the
		// zones cover nodes 1–3 and 6–8, with a gap of 2 between them and node 0 and nodes 9–11
		// free.
		for (int i = DistanceBorder; i < maxI - (ZoneSizeX + DistanceBorder -1); i += perX) 
		{
			for (int j = DistanceBorder; j < maxJ - (ZoneSizeZ + DistanceBorder - 1); j += perZ) 
			{
				ZonesIndexes.Add (new ObstaclesZone (new NodeIndex (i, j)));
			}
		}
	}

    void InitBotsMap()
    {
        List<NodeIndex> nodes;
        for (int i = 0; i < ZonesIndexes.Count; i++)
        {
            nodes = GetZoneIndexes(ZonesIndexes[i].Index, ZoneSizeX, ZoneSizeZ);
            for (int j = 0; j < nodes.Count; j++)
            {
                mBotMap[nodes[j].i, nodes[j].j] = true;
            }
        }

        for (int i = 0; i < SurfaceGenerator.Instance.NodesCountX; i++)
        {
            for (int j = 0; j < SurfaceGenerator.Instance.NodesCountZ; j++)
            {
                if(mBotMap[i,j] == false)
                {
                    BotMap.Add(new NodeIndex(i, j));
                }
            }
        }
    }

    /// <summary>
    /// Lists the sizeX by sizeZ block of nodes whose lowest corner is index.
    /// </summary>
    List<NodeIndex> GetZoneIndexes(NodeIndex index, int sizeX, int sizeZ)
    {
        List<NodeIndex> nodes = new List<NodeIndex>();
        for (int i = 0; i < sizeX; i++)
        {
            for (int j = 0; j < sizeZ; j++)
            {
                nodes.Add(new NodeIndex(index.i + i, index.j + j));
            }
        }

        return nodes;
    }

	void Awake()
	{
		Instance = this;
	}
}
