/*
 * Fills a generated level with obstacles and faults. Generate first builds a list of obstacle
 * hashes, repeating each hash by the random count LevelGenerator gives it, and places them one per
 * zone from ZoneGenerator. It then starts side faults that run along the four borders, and
 * internal faults on random destroyable nodes. A fault is a node put into its destroying state
 * with a random emersion timer, so SurfaceGenerator's node map must exist before Generate runs.
 */
using System.Collections.Generic;

using UnityEngine;

public class ObstaclesGenerator : MonoBehaviour
{
	#region VARIABLES

	public string[] HashesObstacles;

	public string FaultSideHash = "FaultSide";
	public string FaultInternalHash = "FaultInternal";
	public float FaultEmersionTimerMin = 10.0f;
	public float FaultEmersionTimerMax = 40.0f;

    /// <summary>
    /// Hashes still to be placed; Generate clears the list so that hashes left from an earlier
    /// level are dropped.
    /// </summary>
    private List<string> mHashes = new List<string>();

	public static ObstaclesGenerator	Instance;

	#endregion

	#region PUBLIC METHODS
	
	public void Generate()
	{
        mHashes.Clear();

        GetObstaclesHashes();
		CreateObstacles();
        CreateFaultsSide();
        CreateFaultsInternal();
	}

    #endregion

    #region PRIVATE METHODS

    private void GetObstaclesHashes()
    {
        for (int i = 0; i < HashesObstacles.Length; i++)
        {
            string hash = HashesObstacles[i];
            int count = LevelGenerator.Instance.GetPrefabsRandomCount(hash);
            for (int j = 0; j < count; j++)
            {
                mHashes.Add(hash);
            }
        }
    }

    private void CreateObstacles()
	{
		List<ObstaclesZone> zonesIndexes = ZoneGenerator.Instance.ZonesIndexes;

        // Each pick removes both its zone and its hash, so a zone holds at most one obstacle and
        // the loop ends when either list is empty.
        while ((zonesIndexes.Count > 0) && (mHashes.Count > 0))
		{
			int zoneIndex = UnityEngine.Random.Range(0, zonesIndexes.Count);	
            int hashIndex = UnityEngine.Random.Range(0, mHashes.Count);
            
			// The object returned for the hash must be an Obstacle for Init to be called on it.
			Obstacle obstacle = PoolManagerObstacle.Instance.GetObjectByHash(mHashes[hashIndex]) as Obstacle;
			obstacle.Init(zonesIndexes[zoneIndex].Index);

			zonesIndexes.RemoveAt(zoneIndex);
            mHashes.RemoveAt(hashIndex);
        }
	}

    private void CreateFaultsSide()
    {
        int counter = LevelGenerator.Instance.GetPrefabsRandomCount(FaultSideHash);

        // One start per border (left edge, right edge, bottom edge and top edge), each at a random
        // position along that edge.
        List<NodeIndex> startingNodes = new List<NodeIndex>()
        {
            new NodeIndex(0, SurfaceGenerator.Instance.GetRandomIndexZ()),
            new NodeIndex(SurfaceGenerator.Instance.NodesCountX - 1, SurfaceGenerator.Instance.GetRandomIndexZ()),
            new NodeIndex(SurfaceGenerator.Instance.GetRandomIndexX(), 0),
            new NodeIndex(SurfaceGenerator.Instance.GetRandomIndexX(), SurfaceGenerator.Instance.NodesCountZ - 1),
        };

        // Each direction runs along its border, one step of plus or minus one, and sits at the
        // same list position as its start node.
        List<NodeIndex> faultsDirection = new List<NodeIndex>()
        {
            new NodeIndex(0, Random.Range(0, 2) == 0 ? -1 : 1),
            new NodeIndex(0, Random.Range(0, 2) == 0 ? -1 : 1),
            new NodeIndex(Random.Range(0, 2) == 0 ? -1 : 1, 0),
            new NodeIndex(Random.Range(0, 2) == 0 ? -1 : 1, 0),
        };

        for (int i = 0; i < startingNodes.Count; i++)
        {
            // Splits what is left evenly over the remaining sides: with 10 faults the shares are
            // 10/4=2, 8/3=2, 6/2=3 and 3/1=3. A side that stops short, say after 1 of its 2,
            // passes its unused 1 on and leaves 9 for the rest.
            int ownNumber = counter / (startingNodes.Count - i);
            int unusedNumber = CreateFaultSingleSide(startingNodes[i], faultsDirection[i], counter, ownNumber);
            counter = counter - ownNumber + unusedNumber;
        }
    }

    private int CreateFaultSingleSide(NodeIndex startNode, NodeIndex direction, int totalNumberLeft, int ownNumberLeft)
    {
        // Runs while both counters are positive, so a side places at most its share; it stops
        // early at the border or at a non-destroyable node.
        while ((totalNumberLeft > 0) && (ownNumberLeft > 0))
        {
            if (!NodeFront.IsNodeValid(startNode))
            {
                break;
            }
            if (!SurfaceGenerator.Instance.NodesMapFront[startNode.i, startNode.j].IsDestroyable)
            {
                break;
            }

            SurfaceGenerator.Instance.NodesMapFront[startNode.i, startNode.j].EmersionTimerSpecific = Random.Range(FaultEmersionTimerMin, FaultEmersionTimerMax);
            SurfaceGenerator.Instance.NodesMapFront[startNode.i, startNode.j].SetDestroingState();
            startNode += direction;

            totalNumberLeft--;
            ownNumberLeft--;
        }

        // The return value is the unused part of the side's share.
        return ownNumberLeft;
    }

    private void CreateFaultsInternal()
    {
        // Picks distinct random destroyable nodes until the count or the node list runs out.
        int counter = LevelGenerator.Instance.GetPrefabsRandomCount(FaultInternalHash);
        List<NodeFront> nodes = SurfaceGenerator.Instance.GetNodesByDestroyable(true);

        while ((counter > 0) && (nodes.Count > 0))
        {
            int nodeIndex = Random.Range(0, nodes.Count);

            nodes[nodeIndex].EmersionTimerSpecific = Random.Range(FaultEmersionTimerMin, FaultEmersionTimerMax);
            nodes[nodeIndex].SetDestroingState();

            nodes.RemoveAt(nodeIndex);
            counter--;
        }
    }

    #endregion

    #region MonoBehaviour callbacks

    void Awake()
	{
		Instance = this;
	}
    #endregion

    #region PUBLIC METHODS
    public void Init()
    {
        ZoneGenerator.Instance.Init();
    }
    #endregion
}
