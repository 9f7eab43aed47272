/*
 * Keeps hash-keyed pools of prefab instances parented under this object and hands them out by
 * activating them. activeSelf is the only in-use marker, so callers release an instance by
 * deactivating it. InitPools deactivates everything, sets each pool's Count from LevelGenerator,
 * then grows the pools that are below it. Every lookup goes through GetActiveObject, which picks a
 * random free instance or adds a new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
	public Pool[]  Pools;

	/// <summary>
	/// Compares the exact type of the first MonoBehaviour on each pool's first prefab, so a
	/// subclass of T does not match; pools without prefabs are skipped.
	/// </summary>
	public T GetObject<T> () where T : MonoBehaviour
	{
		for (int i = 0; i < Pools.Length; i++)
        {
			if (Pools[i].Prefabs.Length == 0)
            {
				continue;
			}
			
			MonoBehaviour prefab = Pools [i].Prefabs [0].GetComponent<MonoBehaviour>();
			if (prefab.GetType () == typeof(T))
            {
				return (T)GetActiveObject (Pools [i]);
			} 
		}

		return null;
	}

	public MonoBehaviour GetObjectByRandom ()
	{
		// Pools must not be empty: Range(0, 0) returns 0 and the index then fails.
		int poolNumber = UnityEngine.Random.Range (0, Pools.Length);

		return GetActiveObject (Pools [poolNumber]);
	}

	public MonoBehaviour GetObjectByHash (string hash)
	{
		for (int i = 0; i < Pools.Length; i++)
        {
			// The first pool with an equal hash wins; the result is null when none matches.
			if (Pools[i].Hash == hash)
            {
				return GetActiveObject (Pools [i]);
			}
		}

		return null;
	}

	public bool IsObjectActiveByHash (string hash)
	{
		for (int i = 0; i < Pools.Length; i++)
        {
			if (Pools[i].Hash == hash)
            {
				return IsActiveObject (Pools [i]);
			}
		}

		return false;
	}

    private bool IsActiveObject(Pool pool)
    {
        for (int i = 0; i < pool.Objects.Count; i++)
        {
            if (pool.Objects[i].gameObject.activeSelf)
            {
                return true;
            }
        }

        return false;
    }

    protected void InitPools()
    {
        DisableAllObjects();
        SetObjectsCount();

        for (int i = 0; i < Pools.Length; i++)
        {
            string hash = Pools[i].Hash;

            int poolCount = LevelGenerator.Instance.GetPrefabsPoolCount(hash);

            // Pools already at or above the level's count are left as they are; nothing is removed
            // from them.
            if (Pools[i].Objects.Count >= poolCount)
            {
                continue;
            }

            InitPool(Pools[i]);
        }
    }

    private void DisableAllObjects()
    {
        for (int i = 0; i < Pools.Length; i++)
        {
            for (int j = 0; j < Pools[i].Objects.Count; j++)
            {
                if (Pools[i].Objects[j].gameObject.activeSelf)
                {
                    Pools[i].Objects[j].gameObject.SetActive(false);
                }
            }
        }
    }

    private void SetObjectsCount()
    {
        for (int i = 0; i < Pools.Length; i++)
        {
            string hash = Pools[i].Hash;

            int poolCount = LevelGenerator.Instance.GetPrefabsPoolCount(hash);

            Pools[i].Count = poolCount;
        }
    }

    protected void InitPool(Pool pool)
    {
		// Grows the pool from its current size up to Count: 2 instances and a Count of 5 add 3.
		int startIndex = pool.Objects.Count;
		
		for (int i = startIndex; i < pool.Count; i++)
        {
			AddObjectToPool (pool);
		}
	}

	protected MonoBehaviour GetActiveObject (Pool pool) 
	{
		List<MonoBehaviour> freeObjects = new List<MonoBehaviour>();
		
		for (int i = 0; i < pool.Objects.Count; i++)
        {
			if (!pool.Objects[i].gameObject.activeSelf)
            {
                freeObjects.Add(pool.Objects[i]);
			}
		}

		MonoBehaviour pooledObject;
		
		if (freeObjects.Count > 0)
        {
			// Free instances are chosen at random, not in order.
			pooledObject = freeObjects[UnityEngine.Random.Range (0, freeObjects.Count)];
			pooledObject.gameObject.SetActive(true);
			return pooledObject;
		}

		// With no free instance, the pool grows by one, or gives null when it has no prefabs.
		pooledObject = AddObjectToPool (pool);
		if (pooledObject != null)
		{
			pooledObject.gameObject.SetActive (true);
		}
		
		return pooledObject;
	}
	
    protected virtual MonoBehaviour AddObjectToPool (Pool pool)
    {
		if (pool.Prefabs.Length == 0)
        {
			return null;
		}
		
		int  prefabIndex = UnityEngine.Random.Range (0, pool.Prefabs.Length);

        GameObject newObject = Instantiate(pool.Prefabs[prefabIndex]);

		MonoBehaviour behaviour = newObject.GetComponent<MonoBehaviour>();

		pool.Objects.Add(behaviour);
        // New instances start inactive so they count as free; IInit runs once, at creation.
        behaviour.gameObject.SetActive(false);
        behaviour.transform.parent = transform;

        if (behaviour is IInit)
        {
            ((IInit)behaviour).Init();
        }

		return behaviour;
	}
}
