/*
 * PoolManager with a static Instance set in Awake and a public Init that runs InitPools.
 */
using UnityEngine;

public class PoolManagerSplitPrototypeGenerator : PoolManager
{
    public static PoolManagerSplitPrototypeGenerator Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        InitPools();
    }
}
