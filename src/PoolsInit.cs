/*
 * Runs Init on a fixed list of pool manager singletons, one after another, so each fills its pools
 * to the counts LevelGenerator reports. Each manager's Awake must have run first, since every call
 * reads its static Instance.
 */
using UnityEngine;

public class PoolsInit : MonoBehaviour
{
    public static PoolsInit Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Calling this again deactivates every pooled object of the listed managers before topping
    /// them up.
    /// </summary>
    public void Init()
    {
        PoolManagerHelicopter.Instance.Init();
        PoolManagerHunter.Instance.Init();
        PoolManagerTrap.Instance.Init();
        PoolManagerVictim.Instance.Init();
        PoolManagerCage.Instance.Init();
        PoolManagerSplitPrototype.Instance.Init();
        PoolManagerSplitPrototypeGenerator.Instance.Init();
        PoolManagerObstacle.Instance.Init();
        PoolManagerBonuses.Instance.Init();
        PoolManagerEdge.Instance.Init();
        PoolManagerWaterSplash.Instance.Init();
        PoolManagerSlowdown.Instance.Init();
        PoolManagerPerk.Instance.Init();
        PoolManagerSardines.Instance.Init();
        PoolManagerParatrooper.Instance.Init();
        PoolManagerWave.Instance.Init();
        PoolManagerGUICouneSardines.Instance.Init();
    }
}
