/*
 * PoolManager with a static Instance set in Awake and an Init running InitPools.
 */
using UnityEngine;

public class PoolManagerObstacle : PoolManager
{
    public static PoolManagerObstacle Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        InitPools();
    }
}
