using UnityEngine;
using System;


/// <summary>
/// Turns touch input into ice breaking. Each touched node, and every node on the straight line
/// between two successive touches, is passed to DestroyNode.
/// </summary>
public class SplitController : MonoBehaviour{

    public static SplitController Instance;
    NodeFront mLastObject;
    
    NodeIndex LastIndex = new NodeIndex();


    SplitAreaGenerator mSplitArea = new SplitAreaGenerator();
    
    [Range(0,300)]
    public int MaxAreaNodeCounts;
    
    

    /// <summary>
    /// Needs the InputController and LevelGenerator instances to exist already. Moving to the next
    /// level disables this object through OnDisable.
    /// </summary>
    public void Init () {
        // Every level load calls Init again: the previous subscriptions go first, so a touch
        // reaches this controller once and a drag keeps its start node.
        OnDestroy();
        InputController.Instance.OnTouchDown += OnTouchDown;
        InputController.Instance.OnTouchStay += OnTouchStay;
        InputController.Instance.OnTouchUp += OnTouchUp;
        LevelGenerator.Instance.OnNextLevel += OnDisable;
    }


    /// <summary>
    /// Mirrors Init's subscriptions so the events stop calling into a destroyed object.
    /// </summary>
    public void OnDestroy () {
        InputController.Instance.OnTouchDown -= OnTouchDown;
        InputController.Instance.OnTouchStay -= OnTouchStay;
        InputController.Instance.OnTouchUp -= OnTouchUp;
        LevelGenerator.Instance.OnNextLevel -= OnDisable;
    }



    public void OnDisable () {
        CancelInvoke();
        gameObject.SetActive(false);
    }

    void OnTouchDown () {
        // Remembered so that the next OnTouchStay draws its line from this node; a rejected node
        // is dropped, so the drag starts at the next valid node.
        mLastObject = GetNodeObject(InputController.ActiveObjects);
        
        //Если не задето активных объектов то я вызодим
        if(!IsCanIDoSomething(mLastObject)) {
            mLastObject = null;
            return;
        }
        
        DestroyNode(mLastObject);
    }


    #region Mouse Input


    void OnTouchStay () {
        NodeFront currentObject = GetNodeObject(InputController.ActiveObjects);

        //Если не задето активных объектов то я вызодим
        if(!IsCanIDoSomething(currentObject))
            return;

        // A drag that began on no valid node starts its line at the current node, so only that
        // node is broken.
        if(mLastObject == null)
            mLastObject = currentObject;
        
        //удалить отрезок от старого тайлла к
        //новому и при этом чтобы не было дублирования
        BresenhamsLine(mLastObject.Index.i, currentObject.Index.i, mLastObject.Index.j, currentObject.Index.j);
        // The next segment starts where this one ended, so the shared end node is passed to
        // DestroyNode again.
        mLastObject = currentObject;
    }
    


    /// <summary>
    /// Integer Bresenham walk from (x0,y0) to (x1,y1), both ends included. Arguments come as x0,
    /// x1, y0, y1. Example: (0,0) to (3,1) gives dx=3, dy=1, d=-1 and visits (0,0), (1,0), (2,1),
    /// (3,1).
    /// </summary>
    void BresenhamsLine(int x0, int x1, int y0, int y1) {
        int dx = Math.Abs(x1 - x0);
        int dy = Math.Abs(y1 - y0);
        int stepx = (x1 >= x0) ? 1 : -1;
        int stepy = (y1 >= y0) ? 1 : -1;
        // Shallow line: x advances every step, and y advances only when the error term is
        // positive.
        if(dy <= dx) {
            // k < 1
            int d = (dy << 1) - dx;
            int d1 = dy << 1;
            int d2 = (dy - dx) << 1;
            DestroyNode(SurfaceGenerator.Instance.NodesMapFront[x0, y0]);
            for(int x = x0 + stepx, y = y0, i = 1; i <= dx; i ++) {
                if(d > 0) {
                    d += d2;
                    y += stepy;
                } else {
                    d += d1;
                }
                DestroyNode(SurfaceGenerator.Instance.NodesMapFront[x, y]);
                x += stepx;
            }
        } else {
            // k >= 1
            int d = (dx << 1) - dy;
            int d1 = dx << 1;
            int d2 = (dx - dy) << 1;
            DestroyNode(SurfaceGenerator.Instance.NodesMapFront[x0, y0]);
            for(int x = x0, y = y0 + stepy, i = 1; i <= dy; i ++) {
                if(d > 0) {
                    d += d2;
                    x += stepx;
                } else {
                    d += d1;
                }
                DestroyNode(SurfaceGenerator.Instance.NodesMapFront[x, y]);
                y += stepy;
            }
        }
    }


    void OnTouchUp () {
        mLastObject = null;
    }

    #endregion





    /// <summary>
    /// Only nodes whose CheckDestroy passes generate a destroy area.
    /// </summary>
    void DestroyNode (NodeFront node) {
        if(!node.CheckDestroy())
            return;

        mSplitArea.GenerateDestroyArea(node.Index);
    }



    /// <summary>
    /// Returns the first hit object carrying an intact NodeFront. Returns null when the array is
    /// empty or holds none.
    /// </summary>
    NodeFront GetNodeObject (GameObject[] objectsArray) {
        foreach (GameObject hitObject in objectsArray) {
            NodeFront node = hitObject.GetComponent<NodeFront>();

            if(node != null && !node.IsDestroyed)
                return node;
        }

        return null;
    }

    /// <summary>
    /// Input is ignored on a missing node, an invalid index, a node not in normal state, or while a
    /// perk is active.
    /// </summary>
    bool IsCanIDoSomething (NodeFront nodeObject) {
        if(nodeObject == null)
            return false;

        if(!NodeFront.IsNodeValid(nodeObject.Index) || !nodeObject.IsNormalState())
            return false;

        if(Perks.Instance.IsPerksActive)
            return false;

        return true;
    }
    
    
    
    /// <summary>
    /// Set in Awake so that SplitGeneric.Init can parent markers to it.
    /// </summary>
    void Awake () {
        Instance = this;
    }

}
