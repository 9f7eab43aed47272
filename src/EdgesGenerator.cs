/*
 * Builds four boundary walls around the ice grid from objects handed out by PoolManagerEdge,
 * sizing each box collider to the grid. Init first deactivates the walls from any earlier call. It
 * takes one extra object only to read the wall height and collider height, then sets it aside. The
 * walls sit one node beyond the grid on each side.
 */
using UnityEngine;

public class EdgesGenerator : MonoBehaviour
{
    public string HashEdge;

    [HideInInspector]
    public static EdgesGenerator Instance;

    private Vector3 EdgesStartPosition;

    private Vector3 EdgesEndPosition;

    /// <summary>
    /// Walls from the last Init: 0 at far z, 1 at near z, 2 at left x, 3 at right x.
    /// </summary>
    private MonoBehaviour[] Edges = new MonoBehaviour[4];

    public void Init()
    {
        for (int i = 0; i < this.Edges.Length; i++)
        {
            if (this.Edges[i] != null)
            {
                this.Edges[i].gameObject.SetActive(false);
            }
        }
        // Taken only to read its height and collider height; it is deactivated before the real
        // walls are fetched.
        MonoBehaviour sampleEdge = PoolManagerEdge.Instance.GetObjectByHash(this.HashEdge);
        // The added one puts each wall half a node outside the grid. With 10 nodes of size 1 the
        // wall centre is at 5.5, so its inner face lies on the grid edge at 5.
        int wallsLengthX = SurfaceGenerator.Instance.NodesCountX + 1;
        int wallsLengthZ = SurfaceGenerator.Instance.NodesCountZ + 1;
        float y = sampleEdge.transform.position.y;
        float colliderHeight = sampleEdge.GetComponent<BoxCollider>().size.y;
        float nodeSize = SurfaceGenerator.Instance.NodeSize;
        sampleEdge.gameObject.SetActive(false);
        this.Edges[0] = PoolManagerEdge.Instance.GetObjectByHash(this.HashEdge);
        this.Edges[0].transform.position = new Vector3(0f, y, wallsLengthZ * nodeSize / 2f);
        this.Edges[0].GetComponent<BoxCollider>().size = new Vector3(wallsLengthX * nodeSize, colliderHeight, nodeSize);
        this.Edges[1] = PoolManagerEdge.Instance.GetObjectByHash(this.HashEdge);
        this.Edges[1].transform.position = new Vector3(0f, y, -wallsLengthZ * nodeSize / 2f);
        this.Edges[1].GetComponent<BoxCollider>().size = new Vector3(wallsLengthX * nodeSize, colliderHeight, nodeSize);
        this.Edges[2] = PoolManagerEdge.Instance.GetObjectByHash(this.HashEdge);
        this.Edges[2].transform.position = new Vector3(-wallsLengthX * nodeSize / 2f, y, 0f);
        this.Edges[2].GetComponent<BoxCollider>().size = new Vector3(nodeSize, colliderHeight, wallsLengthZ * nodeSize);
        this.Edges[3] = PoolManagerEdge.Instance.GetObjectByHash(this.HashEdge);
        this.Edges[3].transform.position = new Vector3(wallsLengthX * nodeSize / 2f, y, 0f);
        this.Edges[3].GetComponent<BoxCollider>().size = new Vector3(nodeSize, colliderHeight, wallsLengthZ * nodeSize);
    }

    private void Awake()
    {
        EdgesGenerator.Instance = this;
    }
}
