/*
 * PoolManager with a static Instance set in Awake and an Init running InitPools.
 */
using UnityEngine;

public class PoolManagerHelicopter : PoolManager
{
    public static PoolManagerHelicopter Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        InitPools ();
    }
}
