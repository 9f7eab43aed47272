/*
 * Drops a crashing helicopter from the camera's position onto a chosen surface node, then destroys
 * that node and its eight neighbours. SetInitState caches components and parks the object at the
 * camera. SetPressedNode must be called before SetDroppingState, which pushes the rigidbody toward
 * the node and polls the distance every 0.2 s. On arrival DestroySquare breaks the tiles and the
 * state becomes Dropped, and a timed Reset clears the node, stops the body, returns the state to
 * Normal and deactivates the object. SetDroppingState does nothing unless the state is Normal.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelicopterDropDownController : MonoBehaviour
{
    public float Speed = 1200.0f;
    public float DestroyDistance = 3f;
    private NodeFront mPressedNode;
    private Animator mAnimator;
    private HelicopterDropDownState mHelicopterState = HelicopterDropDownState.Normal;
    private EllipsoidParticleEmitter[] mParticles;
    /// <summary>
    /// Offsets of the eight cells around a node, orthogonal and diagonal, which together with the
    /// centre make a 3 by 3 block.
    /// </summary>
    private List<NodeIndex> mNodeDirection = new List<NodeIndex>()
    {
        new NodeIndex(0, 1),
        new NodeIndex(0, -1),
        new NodeIndex(1, 0),
        new NodeIndex(-1, 0),
        new NodeIndex(-1, -1),
        new NodeIndex(1, 1),
        new NodeIndex(1, -1),
        new NodeIndex(-1, 1)
    };

    void OnDisable()
    {
        Reset();
    }

    void OnEnable()
    {

    }

    public void SetInitState()
    {
        mHelicopterState = HelicopterDropDownState.Init;
        // The object starts hidden, and SetDroppingState shows it again.
        gameObject.SetActive(false);
        gameObject.transform.position = GetStartPositon();
        mAnimator = GetComponent<Animator>();
        mAnimator.enabled = true;
        mParticles = GetComponents<EllipsoidParticleEmitter>();
        SetNormalState();
    }

    public void SetNormalState()
    {
        // Ignored while Dropping, so a position reset cannot pull the helicopter back in mid-fall.
        if (mHelicopterState == HelicopterDropDownState.Dropping)
            return;

        mHelicopterState = HelicopterDropDownState.Normal;
        gameObject.transform.position = GetStartPositon();
    }

    public void SetDroppingState()
    {
        if (mHelicopterState != HelicopterDropDownState.Normal)
            return;

        mAnimator.enabled = true;
        ClearParticles();
        mHelicopterState = HelicopterDropDownState.Dropping;
        // Starts directly above the node at the camera's height, so LookAt and the push below aim
        // it down at the node.
        transform.position = new Vector3(mPressedNode.transform.position.x, Camera.main.transform.position.y, mPressedNode.transform.position.z);
        gameObject.SetActive(true);
        AudioController.Instance.PlayAudio("HelicopterCrush");
        mAnimator.SetTrigger("Dropping");
        MoveToPressedObject();
        CheckDistance();
        // Schedules a reset for 10 seconds after the drop starts.
        HelicopterPauseController.Instance.InvokeTimer(gameObject, () => Reset(), 10f);
    }

    void SetDroppedState()
    {
        if (mHelicopterState != HelicopterDropDownState.Dropping)
            return;

        mAnimator.enabled = false;
        mHelicopterState = HelicopterDropDownState.Dropped;
        HelicopterPauseController.Instance.InvokeTimer(gameObject, () => Reset(), 3f);
    }

    private void ClearParticles()
    {
        for (int i = 0; i < mParticles.Length; i++)
        {
            mParticles[i].ClearParticles();
        }
    }

    private void CheckDistance()
    {
        if (IsDestroyDistance())
        {
            DestroySquare();
            return;
        }

        HelicopterPauseController.Instance.InvokeTimer(gameObject, () => CheckDistance(), 0.2f);
    }

    public void Reset()
    {
        HelicopterPauseController.Instance.CancelInvokeTimer(gameObject);
        mPressedNode = null;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        SetNormalState();
        gameObject.SetActive(false);
    }

    private void MoveToPressedObject()
    {
        if (GetDistance(mPressedNode) < DestroyDistance)
            return;

        transform.LookAt(mPressedNode.transform);
        // Force is applied only once, here; physics carries the body from then on.
        transform.GetComponent<Rigidbody>().AddForce(transform.forward * Speed);
    }

    private Vector3 GetDirectionToObject()
    {
        return mPressedNode.transform.position - transform.position;
    }

    private float GetDistance(NodeFront pressedNode)
    {
        return Vector3.Distance(transform.position, pressedNode.transform.position);
    }

    private bool IsDestroyDistance()
    {
        // Compares squared lengths: with DestroyDistance 3, any squared gap under 9 counts as
        // arrived.
        if (((transform.position - mPressedNode.transform.position).sqrMagnitude) < (DestroyDistance * DestroyDistance))
            return true;
        return false;
    }

    private void DestroySquare()
    {
        float delay = UnityEngine.Random.Range(.01f, .09f);
        mPressedNode.DestroyDelay(delay);
        CameraCatchingController.Instance.RotateCamera();

        foreach(var offset in mNodeDirection)
        {
            var nodeIndex = mPressedNode.Index + offset;

            // Neighbours outside the map are skipped, so edge and corner nodes affect fewer cells.
            if (!NodeFront.IsNodeValid(nodeIndex))
                continue;

            SurfaceGenerator.Instance.NodesMapFront[nodeIndex.i, nodeIndex.j].SetNormalState();
            SurfaceGenerator.Instance.NodesMapFront[nodeIndex.i, nodeIndex.j].DestroyArea();
        }

        SetDroppedState();
    }

    private Vector3 GetStartPositon()
    {
        return Camera.main.transform.position;
    }

    public void SetPressedNode(NodeFront pressedNode)
    {
        mPressedNode = pressedNode;
    }
}
