/*
 * Serializable per-level obstacle settings: a MaxLevel value with its generation data array.
 */
using System;
using UnityEngine;


[Serializable]
public class LevelObstacles {

    public int MaxLevel = 0;
    public ObstacleGenerationData[] ObstaclesData;
}
