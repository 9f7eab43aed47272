/*
 * PoolManager with a static Instance from Awake and an Init that fills its pools.
 */
using UnityEngine;

public class PoolManagerCage : PoolManager
{
    public static PoolManagerCage Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        InitPools ();
    }
}
