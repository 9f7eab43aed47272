/*
 * Given a split node, flood-fills the destroyable nodes around it into numbered regions and
 * destroys each region that is closed off and small enough. GenerateDestroyArea runs the steps in
 * order: reset counters, fill AreaMap with -1, start a fill from each unlabelled neighbour, keep
 * regions with a nonzero count, then call DestroyArea on every front node carrying a kept region's
 * key. A region is dropped, its count set to zero, when its fill reaches an earlier region's node
 * or exceeds MaxAreaNodeCounts.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplitAreaGenerator : MonoBehaviour 
{	
	public NodeIndex SplitNode;
    /// <summary>
    /// Holds -1 for unvisited nodes, otherwise the number (1 to 4) of the fill that reached the
    /// node; dropped regions keep their labels.
    /// </summary>
    public sbyte[,] AreaMap;
	/// <summary>
	/// Stops the current fill's recursion once that region is dropped.
	/// </summary>
	private bool IsExit;
	private int mRecursionExitCounter;
	private int mMaxAreaNodeCounts;
	private int mAreaNumberOf;
	private List<Area> mAreaList = new List<Area>();
	private List<Area> mAreaListNotNull = new List<Area>();
	
	public readonly NodeIndex[] mDirection =
	{ 
		new NodeIndex(0,1), 
		new NodeIndex(0,-1), 
		new NodeIndex(1,0), 
		new NodeIndex(-1,0)
	};
	
	public void GenerateDestroyArea(NodeIndex splitNode)
	{
		SplitNode = splitNode;
		
		InitializeData();
        InitializeArray();
        InitCheck();
		GetNotNullLists();
		DestroySuitableArea();
	}

	private void InitializeData()
	{
		IsExit = false;
		mRecursionExitCounter = 0;
		mMaxAreaNodeCounts = SplitController.Instance.MaxAreaNodeCounts;
		mAreaNumberOf = 0;
		
		mAreaList.Clear();
		mAreaListNotNull.Clear();
	}

    private void InitializeArray()
    {
        AreaMap = new sbyte[SurfaceGenerator.Instance.NodesCountX, SurfaceGenerator.Instance.NodesCountZ];

        for (int j = 0; j < AreaMap.GetLength(0); j++) 
		{
            for (int k = 0; k < AreaMap.GetLength(1); k++) 
			{
                AreaMap[j, k] = -1;
            }
        }
    }

	private void InitCheck()
	{
		// With no split node nothing is labelled, so nothing is destroyed.
		if(SplitNode == null) 
		{
			return;
		}

        for (int i = 0; i < mDirection.Length; i++ ) 
		{
            NodeIndex neighbourIndex = SplitNode + mDirection[i];
            if (IsNodeValid(neighbourIndex)) 
			{
                // A neighbour already labelled by an earlier fill belongs to that region and
                // starts no new fill.
                if (AreaMap[neighbourIndex.i, neighbourIndex.j] == -1) 
				{
                    mAreaNumberOf++;
                    mAreaList.Add(new Area());
                    IsExit = false;
                    mRecursionExitCounter = 0;
                    CheckNode(neighbourIndex);
                }
            } 
		}
	}
  
    private void CheckNode(NodeIndex currentIndex)
    {
         if(IsExit) 
		{ 
			return; 
		}
        
        if(!IsNodeValid(currentIndex)) 
		{ 
			return; 
		}

        // Reaching another fill's label means the regions connect, so only the earlier one can
        // count.
        if(IsNodeOfSeparateArea(currentIndex)) 
		{
            IsExit = true;
            mAreaList[mAreaNumberOf - 1].ElementCount = 0;
            return;
        }

        if (IsNodeChecked(currentIndex)) 
		{ 
			return; 
		}

        // The cap is checked before labelling: with a cap of 10, a region of exactly 10 nodes
        // survives and an 11th node drops it.
        if(mRecursionExitCounter >= mMaxAreaNodeCounts) 
		{
            IsExit = true;
            mAreaList[mAreaNumberOf - 1].ElementCount = 0;
            return;
        }

        mRecursionExitCounter++;
        mAreaList[mAreaNumberOf - 1].ElementCount++;
        mAreaList[mAreaNumberOf - 1].ElementsKey = (sbyte)mAreaNumberOf;

        AreaMap[currentIndex.i, currentIndex.j] = (sbyte)mAreaNumberOf;

        CheckNode(currentIndex.Left());
        CheckNode(currentIndex.Right());
        CheckNode(currentIndex.Up());
        CheckNode(currentIndex.Down());
    }

    private void GetNotNullLists()
    {
        if(mAreaList.Count == 0)
        {
            return;
        }

        for(int i = 0; i < mAreaList.Count; i++)
        {
            if(mAreaList[i].ElementCount != 0)
            {
                mAreaListNotNull.Add(mAreaList[i]);
            }
        }
    }

	private void DestroySuitableArea()
	{
		if(mAreaListNotNull.Count == 0)
		{
			return;
		}
		
		for(int i = 0; i < mAreaListNotNull.Count; i++) 
		{
			Destroy(mAreaListNotNull[i]);
		}
	}

	private void Destroy(Area areaNodes)
	{
        for(int i = 0; i < AreaMap.GetLength(0); i++)
		{
            for(int j = 0; j < AreaMap.GetLength(1); j++)
			{
                // Scans the whole map for the region's key; the sound plays once per destroyed
                // region.
                if(AreaMap[i, j] == areaNodes.ElementsKey) 
				{
					SurfaceGenerator.Instance.NodesMapFront[i,j].DestroyArea();
                }
            }
        }		

		AudioController.Instance.PlayAudio("InundationArea");
	}

	private bool IsNodeValid(NodeIndex currentIndex)
	{
		if(!NodeFront.IsNodeValid(currentIndex)) 
		{
			return false;
		}		
		
		// Non-destroyable nodes act as walls that bound the regions.
		if(!SurfaceGenerator.Instance.NodesMapFront[currentIndex.i,currentIndex.j].IsDestroyable)
		{
			return false;
		}		
		
		return true;
	}
	
	private bool IsNodeChecked(NodeIndex currentIndex)
	{
		if(AreaMap[currentIndex.i, currentIndex.j] == mAreaNumberOf) 
		{
			return true;
		}
		
		return false;
	}

	private bool IsNodeOfSeparateArea(NodeIndex currentIndex)
	{
		// A label that is neither unvisited nor the current fill's comes from an earlier fill.
		if(AreaMap[currentIndex.i, currentIndex.j] != mAreaNumberOf && AreaMap[currentIndex.i, currentIndex.j] != -1) 
		{
			return true;
		}
		
		return false;
	}
}
