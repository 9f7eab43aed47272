/*
 * PoolManager with a static Instance from Awake and an Init that fills its pools.
 */
using UnityEngine;

public class PoolManagerPerk : PoolManager
{
    public static PoolManagerPerk Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        InitPools();
    }
}
