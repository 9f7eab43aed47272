/*
 * PoolManager with a static Instance set in Awake and an Init running InitPools.
 */
using UnityEngine;

public class PoolManagerHunter : PoolManager
{
    public static PoolManagerHunter Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        InitPools ();
    }
}
