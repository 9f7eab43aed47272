/*
 * PoolManager with a static Instance from Awake and an Init that fills its pools.
 */
using UnityEngine;

public class PoolManagerTrap : PoolManager
{
    public static PoolManagerTrap Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        InitPools ();
    }
}
