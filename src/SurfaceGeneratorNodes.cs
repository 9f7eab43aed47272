using UnityEngine;

public partial class SurfaceGenerator
{
    /// <summary>
    /// Builds a NodesCountX by NodesCountZ grid. Cells alternate dark and light like a
    /// chessboard, (0,0) dark; each cell clones a random prefab of its colour and places it
    /// through NodeGeneric.Init. When either prefab set is empty there is no grid (null).
    /// </summary>
    private T[,] GenerateNodes<T>(GameObject[] dark, GameObject[] light) where T : NodeGeneric
    {
        if (dark.Length == 0 || light.Length == 0)
            return null;

        T[,] nodes = new T[NodesCountX, NodesCountZ];

        for (int i = 0; i < NodesCountX; i++)
        {
            for (int j = 0; j < NodesCountZ; j++)
            {
                GameObject[] prefabs = (i + j) % 2 == 0 ? dark : light;
                GameObject node = Instantiate(prefabs[UnityEngine.Random.Range(0, prefabs.Length)]);

                nodes[i, j] = node.GetComponent<T>();
                nodes[i, j].Init(new NodeIndex(i, j));
            }
        }

        return nodes;
    }
}
