/*
 * Grid-placed marker that Init snaps onto a node's world position under the SplitController and
 * turns to face a given direction.
 */
using UnityEngine;

public class SplitGeneric : MonoBehaviour  {
        
    public NodeIndex Index;
    bool mDirectionIncrease;
    bool mDirectionHorizontal;
    
    public void Init (NodeIndex index, NodeIndex direction) {
        Index = index;
        
        // Maps the index to world XZ: with start (0, 0) and NodeSize 1.5, index (3, 2) lands at x
        // 4.5, z 3.
        float x = SurfaceGenerator.Instance.NodesStartPosition.x + index.i  * GetSize();
        float z = SurfaceGenerator.Instance.NodesStartPosition.z + index.j  * GetSize();

        transform.position = new Vector3(x, gameObject.transform.position.y, z);
        transform.parent = SplitController.Instance.transform;
        transform.rotation = Quaternion.Euler(90,0,0);

        mDirectionHorizontal = direction.i != 0 ? true : false;
        // Uses NodeIndex > 0, which is true when either component is positive. (1,0) and (0,1) set
        // mDirectionIncrease false, which gives 180 and 90 degrees in Rotate. (-1,0) and (0,-1)
        // give 0 and 270 degrees.
        mDirectionIncrease = direction > 0 ? false : true;

        Rotate();
    }


    public void Destroy () {
        gameObject.SetActive(false);
    }




    public void Rotate () {
        float rotateValue = 0;

        if(mDirectionHorizontal && mDirectionIncrease)
            rotateValue = 0;

        if(mDirectionHorizontal && !mDirectionIncrease)
            rotateValue = 180;

        else if(!mDirectionHorizontal && mDirectionIncrease)
            rotateValue = 270;

        else if(!mDirectionHorizontal && !mDirectionIncrease)
            rotateValue = 90;


        transform.Rotate(Vector3.up, rotateValue);
    }


    private float GetSize () {
        return SurfaceGenerator.Instance.NodeSize;
    }


}
