/*
 * Moves a marker onto a front node's x and z, keeping its own height, and destroys it when asked.
 */
using UnityEngine;

public class CrossController : MonoBehaviour
{
    public void Init(NodeIndex nodeIndex)
    {
        NodeFront nodeFront = SurfaceGenerator.Instance.NodesMapFront[nodeIndex.i, nodeIndex.j];
        base.transform.position = new Vector3(nodeFront.transform.position.x, base.transform.position.y, nodeFront.transform.position.z);
    }

    public void Delete()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
