/*
 * Places a pooled obstacle on a random spot inside a grid zone, marks the nodes under it as
 * obstacle nodes, then polls the node map on two pause-aware timers. The internal poll collapses
 * the obstacle and awards sardines when any covered node is destroyed. The external poll collapses
 * it without sardines once every node along all four sides around it is destroyed. Collapse
 * restores and destroys the covered nodes and fires the "Fall" trigger, and DestroyThisObject
 * rolls a bonus and deactivates the object.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour 
{
	/// <summary>
	/// Footprint in nodes along x and z, used by placement, the node loops and the border checks.
	/// </summary>
	public int SizeObstacleX;
	public int SizeObstacleZ;
	public int CountSardinesForDestroy;
	public float TimeUpdateCheckNode = 0.02f;
	/// <summary>
	/// Candidate drops, each with a percentage probability; Shuffle reorders this array in place
	/// before every roll.
	/// </summary>
	public BonusData[] Bonuses;
	
	/// <summary>
	/// Grid index of the footprint's lowest-x, lowest-z node, set by SetPosition; every node lookup
	/// offsets from it.
	/// </summary>
	private NodeIndex mCurrentIndex;
	
	private bool SetMap = true;
	private Animator mAnimator;
	private string mAnimationTrigger;
	
	private bool mIsMusic = true;
	
	/// <summary>
	/// Deactivating runs OnDisable, which cancels any polling timers still pending.
	/// </summary>
	public void DestroyThisObject ()
	{
		Shuffle();
		CreateBonuses();
		mIsMusic = true;
		gameObject.SetActive(false);
	}
	
	public void Init(NodeIndex index)
	{
		mAnimator = gameObject.GetComponent<Animator>();
		mAnimator.enabled = true;
		// Clears timers left from a previous use of this pooled object before new ones are
		// scheduled; both polls first run one second later.
		OtherPauseController.Instance.CancelInvokeTimer(gameObject);
		ChangeAnimation("Init");
		SetPosition(index);
		SetRotation();
		SetNodesObstacles();
		OtherPauseController.Instance.InvokeTimer(gameObject,CheckNodesExternalProcess,1.0f);
		OtherPauseController.Instance.InvokeTimer(gameObject,CheckNodesInternalProcess,1.0f);
	}

    private void OnEnable()
    {
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
    }

    private void OnDisable()
    {
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
    }

    private void SetPosition(NodeIndex index)
	{
		int ZoneSizeX = ZoneGenerator.Instance.ZoneSizeX;
		int ZoneSizeZ = ZoneGenerator.Instance.ZoneSizeZ;	
		float NodeSize = SurfaceGenerator.Instance.NodeSize;
		Vector3 NodesStartPosition= SurfaceGenerator.Instance.NodesStartPosition;

		// The int overload excludes its upper bound, so the shift runs 0..ZoneSize-Size and the
		// footprint stays inside the zone: a zone 5 wide and an obstacle 2 wide give shifts 0 to
		// 3.
		int shiftI = Random.Range(0, ZoneSizeX-(SizeObstacleX-1));
        int shiftJ = Random.Range(0, ZoneSizeZ-(SizeObstacleZ-1));
		
		// Moves the pivot from the first node to the footprint centre: NodeSize 1 and a 2-node
		// obstacle give an offset of 0.5.
		float shiftSizeX = NodeSize/2*(SizeObstacleX-1);
		float shiftSizeZ = NodeSize/2*(SizeObstacleZ-1);
		
		float shiftPositionX = NodesStartPosition.x + (index.i+shiftI)*NodeSize;
		float shiftPositionZ = NodesStartPosition.z + (index.j+shiftJ)*NodeSize;
		
		transform.position = 
			new Vector3(shiftPositionX+shiftSizeX,transform.position.y,shiftPositionZ+shiftSizeZ);
		
		mCurrentIndex = new NodeIndex(index.i+shiftI, index.j+shiftJ);
	}
	
	private void SetRotation()
	{
        // Both arguments are ints, so this yields 1..36, giving yaw angles of 10..360 in steps of
        // 10.
        float randomAngle = Random.Range(1, 36 + 1);
		transform.rotation = 
			Quaternion.Euler(transform.rotation.eulerAngles.x, randomAngle*10, transform.rotation.eulerAngles.z);	
	}
	
	private void SetNodesObstacles()
	{
		for (int i=0; i<SizeObstacleX; i++)
		{
			for (int j=0; j<SizeObstacleZ; j++)
			{
				NodeFront currentNode = SurfaceGenerator.Instance.NodesMapFront[mCurrentIndex.i+i, mCurrentIndex.j+j];
				currentNode.SetObstacleState();
			}
		}
	}

	private void CheckNodesInternalProcess()
	{
		for (int i=0; i<SizeObstacleX; i++)
		{
			for (int j=0; j<SizeObstacleZ; j++)
			{
				NodeFront currentNode = SurfaceGenerator.Instance.NodesMapFront[mCurrentIndex.i+i, mCurrentIndex.j+j];
				if (currentNode.IsDestroyed == true)
				{
					// The internal poll does not reschedule itself after this, so this path awards
					// sardines once.
					DestroyInternalNodes();
					DestoyAnimation();					
					AddSardines();					
					return;
				}
			}
		}
		
		OtherPauseController.Instance.InvokeTimer(gameObject,CheckNodesInternalProcess,TimeUpdateCheckNode);
	}
	
	private void AddSardines()
	{
		var sardine = (SardinesController)PoolManagerSardines.Instance.GetObjectByRandom();
		sardine.SetPosition(gameObject.transform.position);
		
		ScoresController.Instance.AddSardinesForObstacles(CountSardinesForDestroy);
		
		GUICountControllerSardines sardinesCounter = (GUICountControllerSardines)PoolManagerGUICouneSardines.Instance.GetObjectByHash("CountAddSardines");
		sardinesCounter.transform.position = new Vector3(transform.position.x, sardinesCounter.transform.position.y, transform.position.z);
		sardinesCounter.text.text = CountSardinesForDestroy.ToString();		
	}
	
	private void CheckNodesExternalProcess()
	{
		// Rescheduled before the checks, so this poll keeps running after a collapse until the
		// object is disabled; ChangeAnimation keeps "Fall" from firing again.
		OtherPauseController.Instance.InvokeTimer(gameObject,CheckNodesExternalProcess,TimeUpdateCheckNode);
		
		// Each call walks one side just outside the footprint, corners excluded: index (4,4) with
		// size 2x2 checks (4..5,3), (4..5,6), (3,4..5) and (6,4..5). Any intact node ends this
		// tick.
		if (CheckNode( new NodeIndex(mCurrentIndex.i-1 , mCurrentIndex.j-1), new NodeIndex(1,0), SizeObstacleX) == true)
			return;
			
		if (CheckNode( new NodeIndex(mCurrentIndex.i-1 , mCurrentIndex.j+ SizeObstacleZ), new NodeIndex(1,0), SizeObstacleX) == true)
			return;
		
		if (CheckNode( new NodeIndex(mCurrentIndex.i-1 , mCurrentIndex.j-1), new NodeIndex(0,1), SizeObstacleZ) == true)
			return;
		
		if (CheckNode( new NodeIndex(mCurrentIndex.i+ SizeObstacleX, mCurrentIndex.j-1), new NodeIndex(0,1), SizeObstacleZ) == true)
			return;
		
		DestroyInternalNodes();
		DestoyAnimation();
	}
	
	private void DestroyInternalNodes()
	{	
		for (int i=0; i<SizeObstacleX; i++)
		{
			for (int j=0; j<SizeObstacleZ; j++)
			{
				// Each node gets its own delay of up to 0.1 s, so the covered nodes break up
				// staggered.
				float delay = Random.Range(0.0f,0.1f);
				SurfaceGenerator.Instance.NodesMapFront[mCurrentIndex.i+i, mCurrentIndex.j+j].SetNormalState();
				SurfaceGenerator.Instance.NodesMapFront[mCurrentIndex.i+i, mCurrentIndex.j+j].DestroyDelay(delay);
			}
		}
	}
	
	private void CreateBonuses()
	{
		for (int i=0; i<Bonuses.Length; i++)
		{
			// Reaching a PerkLive entry while GetLives() is at least 0.98 ends the whole roll, so
			// no later entry is tried.
			if(Bonuses[i].Hash == "PerkLive" && GUIController.Instance.GetLives() >= 0.98f)
				return;
			
			// Probability is a percentage checked against a roll in 0..100, so 30 means a 30%
			// chance. The first entry that succeeds is the only bonus spawned.
			float probability = Bonuses[i].Probability;
			float rand = Random.Range(0.0f,100.0f);
			if (probability > rand)
			{
				Bonus bonus = null;
				
				try
				{
					// A pool lookup that throws ends the roll with no bonus.
					bonus = (Bonus)PoolManagerBonuses.Instance.GetObjectByHash(Bonuses[i].Hash);
				}
				catch
				{
					return;
				}	
				
				if (bonus != null)
				{
					bonus.SetPosition(transform.position);
				}
				return;
			}
		}
	}
	
	private void Shuffle ()
	{
		// Swaps each slot with a random slot anywhere in the array.
		for (int i=0; i<Bonuses.Length; i++)
		{
			int indForSwap = Random.Range(0,Bonuses.Length);
			var temp = Bonuses[indForSwap];
			Bonuses[indForSwap] = Bonuses[i];
			Bonuses[i] = temp;
		}
	}

	private void DestoyAnimation()
	{
		ChangeAnimation("Fall");
		if (mIsMusic) 
			mIsMusic = false;
	}
	
	/// <summary>
	/// Starts one step before the first node and adds the offset before each read. It returns true
	/// at the first node that is not destroyed; false means all SizeObstacle nodes on the line are
	/// destroyed.
	/// </summary>
	private bool CheckNode(NodeIndex indexStartPosition, NodeIndex offsetIndex, int SizeObstacle)
	{	
		NodeFront[,] NodesMap = SurfaceGenerator.Instance.NodesMapFront;
		NodeIndex currentIndex = indexStartPosition;
		
		 for (int i=0; i<SizeObstacle; i++)
		 {
			currentIndex+= offsetIndex;
			var nodeFront = NodesMap[currentIndex.i,currentIndex.j];
			if (nodeFront.IsDestroyed == false)
			{
				return true;
			}		
		 }			
		return false;
	}

	/// <summary>
	/// Ignores a repeat of the last trigger, so repeated collapse calls do not restart the
	/// animation.
	/// </summary>
	private void ChangeAnimation(string trigger)
    {
        if (mAnimationTrigger == trigger)
            return;
        else
        {
            mAnimator.SetTrigger(trigger);
            mAnimationTrigger = trigger;
        }
    }

	private void FailTree()
	{
		AudioController.Instance.PlayAudio("FallTree");
	}
	
	private void DropYurt()
	{
		AudioController.Instance.PlayAudio("FallYurt");
	}
	
	private void FallingIceFloes()
	{
		AudioController.Instance.PlayAudio("FallIceFloes");
	}
	
}
