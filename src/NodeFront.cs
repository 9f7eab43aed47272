/*
 * Controls one tile of the front ice grid through a guarded state cycle: Init, Normal, then either
 * Obstacle or Destroing, Destroyed, Emersion, and back to Normal. Each setter returns unless the
 * node is in an allowed earlier state. It then cancels the node's timers and sets the flags that
 * cages and path code read, such as IsPath and IsDestroyed. Mesh choice depends on neighbours, so
 * a change redecorates the node and its four neighbours. A thin trigger collider tracks objects on
 * the tile, and when breaking starts each IDrown among them gets Drown. Destroyed schedules its
 * own Emersion after a randomized delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NodeFront : NodeGeneric
{
    /// <summary>
    /// Base seconds before a destroyed tile re-emerges; it is spread by plus or minus a fifth and
    /// then 4 seconds are added.
    /// </summary>
    public float EmersionTimer = 5f;

    public NodeStates mNodeState = NodeStates.Normal;

    public bool IsObstacle;

    public bool IsDestroyable;

    public bool IsDecorateAroundNeeded;

    public bool IsDecoratable;

    public bool IsDestroyed;

    public bool IsPath;

    public bool IsSingle = true;

    [HideInInspector]
    public GameObject[] MeshObjects;

    [HideInInspector]
    public MeshRenderer[] MeshRenderers;

    /// <summary>
    /// Last trigger set, so ChangeAnimation can skip a repeat and reset the previous one.
    /// </summary>
    private string mTrigger = string.Empty;

    /// <summary>
    /// One-shot override of EmersionTimer, used only when above zero and cleared as soon as it is
    /// read.
    /// </summary>
    [HideInInspector]
    public float EmersionTimerSpecific;

    private Animator mAnimator;

    private BoxCollider mCollider;

    /// <summary>
    /// Set to 0.5 in Init; the collider centre is moved to plus or minus this value.
    /// </summary>
    private float mSizeY;

    /// <summary>
    /// Filled by trigger enter and AddInsideObject without a duplicate check; trigger exit removes
    /// every copy of an object.
    /// </summary>
    [HideInInspector]
    private List<GameObject> InsideObjects;

    /// <summary>
    /// Index into mDirection for the next GetSinkPosition call, cycling 0 to 3.
    /// </summary>
    private int mCurrentSinkDirection;

    /// <summary>
    /// The four orthogonal neighbour offsets in grid (i, j).
    /// </summary>
    public static readonly NodeIndex[] mDirection = new NodeIndex[]
    {
        new NodeIndex(0, 1),
        new NodeIndex(0, -1),
        new NodeIndex(1, 0),
        new NodeIndex(-1, 0)
    };

    private void OnDestroy()
    {
        NodePauseController.Instance.CancelInvokeTimer(base.gameObject);
    }

    /// <summary>
    /// Must run before SetInitState, which uses MeshObjects.
    /// </summary>
    public void Init()
    {
        NodePauseController.Instance.CancelInvokeTimer(base.gameObject);
        this.InitComponent();
        this.mSizeY = 0.5f;
    }

    public void AddInsideObject(GameObject insideObject)
    {
        this.InsideObjects.Add(insideObject);
    }

    public int GetInsideObjetsCount()
    {
        // Drops deactivated objects before counting, so the list shrinks as a side effect.
        this.InsideObjects.RemoveAll(delegate (GameObject v)
        {
            return !v.activeSelf;
        });
        return this.InsideObjects.Count;
    }

    private void InitComponent()
    {
        this.mAnimator = base.GetComponent<Animator>();
        this.mCollider = base.GetComponent<BoxCollider>();
        this.MeshObjects = new GameObject[2];
        this.MeshObjects[0] = base.gameObject;
        // Needs a first child; slot 1 is the high-poly mesh, and slot 0 is the node's own
        // renderer, used as the low-poly mesh.
        this.MeshObjects[1] = base.gameObject.transform.GetChild(0).gameObject;
        this.MeshRenderers = new MeshRenderer[2];
        this.MeshRenderers[0] = this.MeshObjects[0].GetComponent<MeshRenderer>();
        this.MeshRenderers[1] = this.MeshObjects[1].GetComponent<MeshRenderer>();
    }

    public void SetInitState()
    {
        // A new list is made here, so the trigger handlers and CheckDestroy need SetInitState
        // first.
        this.InsideObjects = new List<GameObject>();
        this.mNodeState = NodeStates.Init;
        this.SetAnimatorActive(true);
        NodePauseController.Instance.CancelInvokeTimer(base.gameObject);
        this.IsObstacle = false;
        this.IsDestroyable = true;
        this.IsDecorateAroundNeeded = false;
        this.IsDestroyed = false;
        this.IsDecoratable = true;
        this.IsPath = true;
        this.IsSingle = true;
        this.MeshObjects[1].gameObject.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, base.transform.position.z);
        this.MeshObjects[1].transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
        // Random.Range with ints excludes 4, so the yaw is 0, 90, 180 or 270 degrees.
        short quarterTurns = (short)UnityEngine.Random.Range(0, 4);
        base.transform.rotation = Quaternion.Euler(0f, 90f * quarterTurns, 0f);
    }

    public void SetNormalState()
    {
        // Normal can be reached only from Init, Obstacle or Emersion.
        if (this.mNodeState != NodeStates.Init && this.mNodeState != NodeStates.Obstacle && this.mNodeState != NodeStates.Emersion)
        {
            return;
        }
        NodePauseController.Instance.CancelInvokeTimer(base.gameObject);
        this.SetAnimatorActive(false);
        this.InsideObjects.Clear();
        this.mNodeState = NodeStates.Normal;
        this.IsObstacle = false;
        this.IsDestroyable = true;
        this.IsDecorateAroundNeeded = false;
        this.IsDestroyed = false;
        this.IsDecoratable = true;
        this.IsPath = true;
        this.IsSingle = true;
        // Decorate picks this node's mesh; Decorator redecorates the four neighbours, whose choice
        // depends on this node's IsDecorateAroundNeeded.
        this.Decorate();
        this.Decorator();
        this.ActivateColliderTrigger();
    }

    public void SetObstacleState()
    {
        // Only a Normal node becomes an obstacle.
        if (this.mNodeState != NodeStates.Normal)
        {
            return;
        }
        this.SetAnimatorActive(false);
        this.mNodeState = NodeStates.Obstacle;
        NodePauseController.Instance.CancelInvokeTimer(base.gameObject);
        this.IsObstacle = true;
        this.IsDestroyable = false;
        this.IsDecorateAroundNeeded = false;
        this.IsDestroyed = false;
        this.IsDecoratable = true;
        this.IsPath = false;
        this.IsSingle = true;
        this.Decorate();
        this.Decorator();
    }

    public void SetDestroingState()
    {
        // Only a Normal node starts breaking, so obstacles and already broken tiles are skipped.
        if (this.mNodeState != NodeStates.Normal)
        {
            return;
        }
        this.SetAnimatorActive(true);
        this.mNodeState = NodeStates.Destroing;
        NodePauseController.Instance.CancelInvokeTimer(base.gameObject);
        this.IsObstacle = false;
        this.IsDestroyable = false;
        this.IsDecorateAroundNeeded = true;
        // IsDestroyed is already true while breaking, so a cage checking its node sinks from this
        // point.
        this.IsDestroyed = true;
        this.IsDecoratable = false;
        this.IsPath = false;
        this.DecorateHighPoly();
        this.Decorator();
        this.ChangeAnimation(this.GetRandomAnimationsDestroying());
        // Occupants are told to drown before the collider turns solid and stops tracking them.
        this.CheckDrownItems();
        this.DiactivateTrigger();
        AudioController.Instance.PlayAudio("IceCrack");
    }

    private void CheckDrownItems()
    {
        for (int i = 0; i < this.InsideObjects.Count; i++)
        {
            IDrown drown = this.InsideObjects[i].GetComponent<IDrown>();
            if (drown != null)
            {
                drown.Drown();
            }
        }
    }

    private string GetRandomAnimationsDestroying()
    {
        string[] destroyingTriggers = new string[3]
        {
            "Destroing",
            "Destroing_2",
            "Destroing_3"
        };
        return destroyingTriggers[UnityEngine.Random.Range(0, destroyingTriggers.Length)];
    }

    public void SetDestroyedState()
    {
        if (this.mNodeState != NodeStates.Destroing)
        {
            return;
        }
        this.SetAnimatorActive(false);
        this.mNodeState = NodeStates.Destroyed;
        NodePauseController.Instance.CancelInvokeTimer(base.gameObject);
        this.IsObstacle = false;
        this.IsDestroyable = false;
        this.IsDecorateAroundNeeded = true;
        this.IsDestroyed = true;
        this.IsDecoratable = false;
        this.IsPath = false;
        // IsSingle is cleared here but not in SetDestroingState, which keeps the value DestroyArea
        // set.
        this.IsSingle = false;
        this.DecorateToEmpty();
        this.ChangeAnimation("Destroyed");
        // With EmersionTimer 5 and no override, the spread is 1, giving 4 to 6 seconds, so
        // emersion comes 8 to 10 seconds later.
        float emersionDelay = (this.EmersionTimerSpecific <= 0f) ? this.EmersionTimer : this.EmersionTimerSpecific;
        this.EmersionTimerSpecific = 0f;
        emersionDelay = this.Randomizer(emersionDelay);
        NodePauseController.Instance.InvokeTimer(base.gameObject, new Action(this.SetEmersionState), emersionDelay + 4f);
    }

    public void SetEmersionState()
    {
        if (this.mNodeState != NodeStates.Destroyed)
        {
            return;
        }
        NodePauseController.Instance.CancelInvokeTimer(this);
        this.SetAnimatorActive(true);
        this.mNodeState = NodeStates.Emersion;
        this.IsObstacle = false;
        this.IsDestroyable = false;
        this.IsDecorateAroundNeeded = true;
        this.IsDestroyed = true;
        this.IsDecoratable = false;
        this.IsPath = false;
        this.DecorateHighPoly();
        AudioController.Instance.PlayAudio("AscentFloe");
        this.ChangeAnimation("Emersion");
    }

    /// <summary>
    /// DestroyMe runs after the delay and is subject to the same Normal-state guard.
    /// </summary>
    public void DestroyDelay(float time)
    {
        NodePauseController.Instance.InvokeTimer(base.gameObject, new Action(this.DestroyMe), time);
    }

    public void DestroyArea()
    {
        // Marks the tile as part of an area break before starting the break.
        this.IsSingle = false;
        this.SetDestroingState();
    }

    public void DestroyMe()
    {
        this.SetDestroingState();
    }

    /// <summary>
    /// Refuses while any tracked object's position maps to this node. Otherwise it returns true
    /// even if the state guard stops the break.
    /// </summary>
    public bool CheckDestroy()
    {
        for (int i = 0; i < this.InsideObjects.Count; i++)
        {
            NodeIndex occupantIndex = SurfaceGenerator.Instance.GetNodeIndexByPosition(this.InsideObjects[i].transform.position);
            if (occupantIndex == Index)
            {
                return false;
            }
        }
        this.SetDestroingState();
        return true;
    }

    public void Decorator()
    {
        // Neighbours off the grid are skipped.
        for (int i = 0; i < NodeFront.mDirection.Length; i++)
        {
            NodeIndex nodeIndex = Index + NodeFront.mDirection[i];
            if (NodeFront.IsNodeValid(nodeIndex))
            {
                SurfaceGenerator.Instance.NodesMapFront[nodeIndex.i, nodeIndex.j].Decorate();
            }
        }
    }

    public void Decorate()
    {
        if (!this.IsDecoratable)
        {
            return;
        }
        for (int i = 0; i < NodeFront.mDirection.Length; i++)
        {
            NodeIndex nodeIndex = Index + NodeFront.mDirection[i];
            // A neighbour off the grid or one needing decoration around forces the high-poly mesh;
            // only when all four are plain does the tile use low poly.
            if (!NodeFront.IsNodeValid(nodeIndex) || SurfaceGenerator.Instance.NodesMapFront[nodeIndex.i, nodeIndex.j].IsDecorateAroundNeeded)
            {
                this.DecorateHighPoly();
                return;
            }
        }
        this.DecorateLowPoly();
    }

    public bool IsNormalState()
    {
        // True only in Normal.
        return (this.mNodeState != NodeStates.Normal) ? false : true;
    }

    public static bool IsNodeValid(NodeIndex nodeIndex)
    {
        // A null index, or one outside NodesCountX by NodesCountZ, is invalid.
        if (nodeIndex == null)
        {
            return false;
        }
        if (nodeIndex.i < 0 || nodeIndex.i >= SurfaceGenerator.Instance.NodesCountX)
        {
            return false;
        }
        if (nodeIndex.j < 0 || nodeIndex.j >= SurfaceGenerator.Instance.NodesCountZ)
        {
            return false;
        }
        return true;
    }

    private void DecorateHighPoly()
    {
        // High poly hides the base renderer and shows the child mesh.
        this.MeshRenderers[0].enabled = false;
        this.MeshObjects[1].SetActive(true);
    }

    private void DecorateLowPoly()
    {
        this.MeshRenderers[0].enabled = true;
        this.MeshObjects[1].SetActive(false);
    }

    private void DecorateToEmpty()
    {
        // Empty hides both meshes, as used for a fully destroyed tile.
        this.MeshRenderers[0].enabled = false;
        this.MeshObjects[1].SetActive(false);
    }

    protected void ChangeAnimation(string nameTrigger)
    {
        this.mAnimator.StopPlayback();
        // A repeated trigger is not set again, so the same animation is not restarted.
        if (nameTrigger == this.mTrigger)
        {
            return;
        }
        // Clears the previous trigger so two triggers are never pending together.
        if (this.mTrigger != string.Empty)
        {
            this.mAnimator.ResetTrigger(this.mTrigger);
        }
        this.mAnimator.SetTrigger(nameTrigger);
        this.mTrigger = nameTrigger;
    }

    private void OnTriggerEnter(Collider collider)
    {
        GameObject enteredObject = collider.gameObject;
        if (enteredObject != null)
        {
            this.InsideObjects.Add(enteredObject);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        // Removes every entry for the leaving object.
        this.InsideObjects.RemoveAll((GameObject insideObject) => insideObject == collider.gameObject);
    }

    private void ColliderPositionUp()
    {
        // Raises the collider centre to mSizeY.
        this.mCollider.center = new Vector3(this.mCollider.center.x, this.mSizeY, this.mCollider.center.z);
    }

    private void ColliderPositionDefault()
    {
        // Lowers the collider centre to minus mSizeY.
        this.mCollider.center = new Vector3(this.mCollider.center.x, -this.mSizeY, this.mCollider.center.z);
    }

    private void ActivateColliderTrigger(float time)
    {
        this.ActivateColliderTrigger();
        // The node gets a trigger slab now and turns solid again once the timer fires.
        NodePauseController.Instance.InvokeTimer(base.gameObject, new Action(this.DiactivateTrigger), time);
    }

    private void ActivateColliderTrigger()
    {
        this.mCollider.isTrigger = true;
        // A thin 1 by 0.05 by 1 trigger slab on the tile's surface detects objects standing on it.
        this.mCollider.center = new Vector3(0f, 0.025f, 0f);
        this.mCollider.size = new Vector3(1f, 0.05f, 1f);
    }

    private void DiactivateTrigger()
    {
        this.mCollider.isTrigger = false;
        // A solid unit box filling the tile.
        this.mCollider.center = new Vector3(0f, 0.5f, 0f);
        this.mCollider.size = new Vector3(1f, 1f, 1f);
    }

    private float Randomizer(float value)
    {
        // Spread of one fifth each way; 5 gives a value between 4 and 6.
        float spread = value / 5f;
        return UnityEngine.Random.Range(value - spread, value + spread);
    }

    public Vector2 GetSinkPosition()
    {
        Vector2 sinkPosition = new Vector2(base.transform.position.x, base.transform.position.z);
        // Offsets a quarter of the collider size toward the current direction, with mDirection i
        // on x and j on z. Direction (0,1) on a unit collider adds 0.25 to z.
        sinkPosition += new Vector2(NodeFront.mDirection[this.mCurrentSinkDirection].i * this.mCollider.size.x / 4f, NodeFront.mDirection[this.mCurrentSinkDirection].j * this.mCollider.size.z / 4f);
        // Adds jitter of up to an eighth of the collider size on each axis.
        sinkPosition += new Vector2(UnityEngine.Random.Range(-this.mCollider.size.x / 8f, this.mCollider.size.x / 8f), UnityEngine.Random.Range(-this.mCollider.size.z / 8f, this.mCollider.size.z / 8f));
        this.mCurrentSinkDirection++;
        if (this.mCurrentSinkDirection >= NodeFront.mDirection.Length)
        {
            this.mCurrentSinkDirection = 0;
        }
        return sinkPosition;
    }

    /// <summary>
    /// Scans the whole grid and returns null when no tile is destroyed; ties keep the first tile
    /// found.
    /// </summary>
    public static NodeFront GetNearestNodeDestroyed(Vector3 position)
    {
        NodeFront result = null;
        float nearestDistance = float.PositiveInfinity;
        for (int i = 0; i < SurfaceGenerator.Instance.NodesMapFront.GetLength(0); i++)
        {
            for (int j = 0; j < SurfaceGenerator.Instance.NodesMapFront.GetLength(1); j++)
            {
                float distance = Vector3.Distance(position, SurfaceGenerator.Instance.NodesMapFront[i, j].transform.position);
                if (SurfaceGenerator.Instance.NodesMapFront[i, j].IsDestroyed && nearestDistance > distance)
                {
                    nearestDistance = distance;
                    result = SurfaceGenerator.Instance.NodesMapFront[i, j];
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Only orthogonal neighbours inside the grid with IsPath set, which Normal and Init set and
    /// other states clear.
    /// </summary>
    public List<NodeIndex> GetNeigbourNodesPath()
    {
        List<NodeIndex> neighbours = new List<NodeIndex>();
        for (int i = 0; i < NodeFront.mDirection.Length; i++)
        {
            NodeIndex nodeIndex = Index + NodeFront.mDirection[i];
            if (NodeFront.IsNodeValid(nodeIndex) && SurfaceGenerator.Instance.NodesMapFront[nodeIndex.i, nodeIndex.j].IsPath)
            {
                neighbours.Add(nodeIndex);
            }
        }
        return neighbours;
    }

    /// <summary>
    /// Does nothing when the node has no Animator.
    /// </summary>
    private void SetAnimatorActive(bool enabled)
    {
        if (this.mAnimator != null)
        {
            this.mAnimator.enabled = enabled;
        }
    }
}
