/*
 * Runs one ship. It takes a lane away from lanes recently used by ships, enters from a random side
 * and sails until its forward ray hits a normal front node. It then drops pooled hunters there at
 * timed intervals, turns back and accelerates away. A delegate set by the Set…State methods holds
 * the current behaviour and runs on each unpaused FixedUpdate. Each state change also restarts
 * DestroyProces, a timed check that deactivates the ship once it is far from its start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShipController : MonoBehaviour, IWaveGenerator
{
    delegate void ShipBehaiorDelegate ();
    /// <summary>
    /// Holds the current state's per-step action; it is null until Init runs, so Init or Generate
    /// must come before the first unpaused FixedUpdate.
    /// </summary>
    ShipBehaiorDelegate ShipBehavior;

    public float SwimHeight = 4;
    public float Offset = 4;
    public float RayDist = 5;
    public int AmountHunters;
    public int CountDestroyNode = 3;
    public float CreteDelay = 0.5f;

    public float Speed;
    public float RotationSpeed;
    bool[] nodeState;
    private Vector3 mStartPoint;
    public ShipState mState;
    private Transform mNodePos;
    private float mTimer;
    private Quaternion startRotate;
    private Transform mRayStart;
    private float mSpeed;
    private int mark;

    static int mListSize = 6;
    /// <summary>
    /// Lanes recently taken by any ship, newest first.
    /// </summary>
    static List<int> mListBusy = new List<int>();

    public void Init()
    {
        mState = ShipState.Init;
        nodeState = new bool[SurfaceGenerator.Instance.NodesCountZ];

        // Each busy lane blocks itself and both neighbours, so busy lanes 3 and 7 close lanes 2–4
        // and 6–8.
        for (int i = 0; i < nodeState.Length; i++)
        {
            if (mListBusy.Contains(i))
            {
                if (i + 1 < nodeState.Length)
                {
                    nodeState[i + 1] = true;
                }

                if (i != 0)
                {
                    nodeState[i - 1] = true;
                }

                nodeState[i] = true;
            }
            else if (!nodeState[i])
            {
                nodeState[i] = false;
            }
        }

        List<int> goodPlaces = new List<int>();

        for (int i = 0; i < nodeState.Length; i++)
        {
            if (nodeState[i] == false)
            {
                goodPlaces.Add(i);
            }
        }

        // With no free lane, the oldest busy entry is dropped and the search repeats; each retry
        // frees one entry.
        if(goodPlaces.Count == 0)
        {
            mListBusy.RemoveAt(mListBusy.Count - 1);           
            Init();
            return;
        }

        int numberOfGoodPlace = goodPlaces[UnityEngine.Random.Range(0, goodPlaces.Count)];

        mListBusy.Insert(0, numberOfGoodPlace);

        // Insert then trim: a sixth entry removes index 5, so the list never holds more than five
        // lanes.
        if (mListBusy.Count == mListSize)
        {
            mListBusy.RemoveAt(mListSize - 1);
        }

        // Half the grid width plus Offset: NodeSize 1, NodesCountX 20 and Offset 4 give 14.
        float xPos = SurfaceGenerator.Instance.NodeSize * SurfaceGenerator.Instance.NodesCountX / 2f + Offset;
        // Range(1, 50) yields 1–49, so odd values (+1) come 25 times in 49.
        mark = UnityEngine.Random.Range(1, 50);

        if (mark % 2 == 0)
        {
            mark = -1;
        }
        else
        {
            mark = 1;
        }

        mStartPoint = new Vector3(mark * xPos, SwimHeight, SurfaceGenerator.Instance.NodesMapFront[0, numberOfGoodPlace].transform.position.z);
        transform.position = mStartPoint;
        // Yaw 270 for +1 faces -x and yaw -270 for -1 faces +x, both toward the far side.
        transform.rotation = Quaternion.Euler(0, mark * 270, 0);

        mRayStart = transform.GetChild(0);

        SetGoToNodeState();

        AudioController.Instance.PlayAudio("ShipSound");
    }

    private void OnEnable()
    {
        GetComponent<Animator>().enabled = true;
    }

    private void OnDisable()
    {
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
        mNodePos = null;
    }

    public void Generate(int count)
    {
        AmountHunters = count;
        Init();
    }

    void SetGoToNodeState()
    {
        // Each setter calls CancelInvokeTimer for this object before DestroyProces registers its
        // next timed check, and that check also runs once at once.
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
        mState = ShipState.GoToNode;
        ShipBehavior = GoToNode;
        DestroyProces();
    }

    void SetCreateHunterState()
    {
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
        mState = ShipState.CreateHunter;
        ShipBehavior = CreateHunter;
        DestroyProces();
    }

    void SetRotaterState()
    {
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
        mState = ShipState.Rotate;
        ShipBehavior = Rotate;
        DestroyProces();
    }

    void SetGoToStartState()
    {
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
        mState = ShipState.GoTostart;
        mSpeed = Speed / 10;
        ShipBehavior = GoToStart;
        DestroyProces();
    }

    void GoToNode()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * Speed);
        Debug.DrawRay(mRayStart.position, transform.TransformDirection(Vector3.forward) * RayDist, Color.red);
        RaycastHit hit;

        // mNodePos is set on any hit, but only a NodeFront in normal state stops the ship.
        if (Physics.Raycast(mRayStart.position, transform.TransformDirection(Vector3.forward), out hit, RayDist))
        {
            mNodePos = hit.transform;

            if(hit.collider.gameObject.GetComponent<NodeFront>() != null)
            {
                if (hit.collider.gameObject.GetComponent<NodeFront>().IsNormalState())
                {
                    for (int x = 0; x < SurfaceGenerator.Instance.GetNodeCountX; x++)
                    {
                        for (int z = 0; z < SurfaceGenerator.Instance.GetNodeCountZ; z++)
                        {
                            if (mNodePos.gameObject.GetComponent<NodeFront>() == SurfaceGenerator.Instance.NodesMapFront[x, z])
                            {
                                // Outer columns are passed over: with GetNodeCountX 20 and
                                // CountDestroyNode 3, a +1 ship keeps moving at x 17–19 and a -1
                                // ship at x 0–2.
                                if (mark > 0 && x >= SurfaceGenerator.Instance.GetNodeCountX - CountDestroyNode)
                                {
                                    return;
                                }

                                if (mark < 0 && x <= CountDestroyNode - 1)
                                {
                                    return;
                                }
                            }
                        }
                    }

                    SetCreateHunterState();
                    startRotate = transform.rotation;
                }
            }
        }
    }

    void CreateHunter()
    {
        Create();
    }

    void Rotate()
    {
        // Turning ends within 8 degrees of facing the start point, or when the lerp reaches the
        // target.
        if (Vector3.Angle(transform.TransformDirection(Vector3.forward), mStartPoint - transform.position) < 8)
        {
            SetGoToStartState();
            return;
        }

        Quaternion targetRotation = new Quaternion();
        targetRotation = Quaternion.LookRotation(mStartPoint - transform.position, Vector3.up);
        // Zeroing x and z leaves only the y and w parts, a turn about the vertical axis.
        targetRotation.x = 0;
        targetRotation.z = 0;

        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * RotationSpeed);

        if (transform.rotation == targetRotation)
        {
            SetGoToStartState();
        }
    }

    void GoToStart()
    {
        // Eases toward Speed: from 1, with Speed 10 and a step of 0.02, mSpeed becomes 1.18.
        mSpeed = Mathf.Lerp(mSpeed, Speed, Time.deltaTime);
        transform.Translate(Vector3.forward * Time.deltaTime * mSpeed);
    }

    void DestroyProces()
    {
        // The threshold is twice the start's distance from x = 0: a start x of 14 deactivates the
        // ship beyond 28 units from the start.
        if (Vector3.Distance(transform.position, mStartPoint) > Mathf.Abs(mStartPoint.x) * 2)
        {
            // A ship leaving while still in GoToNode adds the hunters it still carries to
            // CountBotFall.
            if(mState == ShipState.GoToNode)
            {
                WaveGenerator.Instance.CountBotFall += AmountHunters;
            }

            if(WaveGenerator.Instance.CountBotFall >= WaveGenerator.Instance.GetMaxBotCount() + WaveGenerator.Instance.StartBotCount && WaveGenerator.Instance.CountBotWasGenerate >= WaveGenerator.Instance.GetMaxBotCount())
            {
                WaveGenerator.Instance.AllBotWasLanding = true;
            }

            gameObject.SetActive(false);
        }
        else
        {
            OtherPauseController.Instance.InvokeTimer(gameObject, DestroyProces, Lib.RandomizeTimer(0.5f));
        }
    }

    void FixedUpdate()
    {
        if (Timer.Instance.Pause)
        {
            return;
        }

        ShipBehavior();
    }

    void Create()
    {
        if (mNodePos.gameObject.GetComponent<NodeFront>().mNodeState != NodeStates.Normal)
        {
            SetGoToNodeState();
            return;
        }

        if (AmountHunters == 0)
        {
            SetRotaterState();
            return;
        }

        // mTimer holds an absolute time, so hunters come at most once per CreteDelay seconds.
        if (UnityEngine.Time.time < mTimer)
        {
            return;
        }

        BotHunter botHunter = (BotHunter)PoolManagerHunter.Instance.GetObjectByRandom();
        botHunter.SetStateInit(new Vector3(mNodePos.position.x, botHunter.transform.position.y, mNodePos.position.z));

        AmountHunters--;

        mTimer = UnityEngine.Time.time + CreteDelay;
    }

    private void OnTriggerStay(Collider other)
    {
        // Every NodeFront the hull overlaps is set normal, then destroying, on each physics step
        // it stays inside.
        NodeFront surfaceNode = other.gameObject.GetComponent<NodeFront>();

        if (surfaceNode != null)
        {
            surfaceNode.SetNormalState();
            surfaceNode.SetDestroingState();
        }
    }
}
