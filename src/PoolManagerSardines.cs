/*
 * PoolManager with a static Instance set in a protected Awake and an Init running InitPools.
 */
using UnityEngine;

public class PoolManagerSardines : PoolManager
{
    public static PoolManagerSardines Instance;

    protected void Awake()
    {
        Instance = this;
    }

    public void Init ()
    {
        InitPools ();
    }
}
