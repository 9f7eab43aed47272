/*
 * PoolManager with a static Instance set in a protected Awake and a public Init running InitPools.
 */
using UnityEngine;

public class PoolManagerGUICouneSardines : PoolManager 
{
    public static PoolManagerGUICouneSardines Instance;

    protected void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        InitPools();
    }
}
