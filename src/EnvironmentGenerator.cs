/*
 * Builds a level in fixed order: nodes, surface and obstacle setup, generation, then edge walls
 * sized from the generated surface.
 */
using UnityEngine;

public class EnvironmentGenerator : MonoBehaviour
{
    public static EnvironmentGenerator Instance;

    public void Init()
    {
        NodesGenerator.Instance.Init();
        SurfaceGenerator.Instance.Init();
        ObstaclesGenerator.Instance.Init();
        SurfaceGenerator.Instance.Generate();
        ObstaclesGenerator.Instance.Generate();
        EdgesGenerator.Instance.Init();
    }

    private void Awake()
    {
        EnvironmentGenerator.Instance = this;
    }
}
