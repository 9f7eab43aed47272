/*
 * PoolManager with a static Instance set in Awake and a public Init running InitPools.
 */
using UnityEngine;

public class PoolManagerBonuses : PoolManager
{
    public static PoolManagerBonuses Instance;

    protected void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        InitPools();
    }
}
