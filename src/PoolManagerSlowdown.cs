/*
 * PoolManager with a static Instance set in Awake and an Init running InitPools.
 */
using UnityEngine;

public class PoolManagerSlowdown : PoolManager
{
    public static PoolManagerSlowdown Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        InitPools();
    }
}
