using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns count paratroopers one by one, each above a random victim, IntervalCreate apart on the
/// pausable clock.
/// </summary>
public class ParatrooperGeherator : MonoBehaviour,IWaveGenerator
{
	public string[] ParatrooperHash;
	public float IntervalCreate = 0.5f;
	List<BotVictim> victims;
	int mCount;

    public void Generate(int count)
    {
        victims = BotVictim.GetVictims();
        mCount = count;
        Create();
    }
	
	void Create()
	{
		// Counts down to zero; a negative start count never reaches zero.
		if (mCount == 0)
		{
			Off();
			return;
		}

        // Assumes at least one victim; an empty list makes victims[rand1] throw.
        int rand1 = Random.Range(0, victims.Count);
		int rand2 = Random.Range(0, ParatrooperHash.Length);
		Paratrooper obj = PoolManagerParatrooper.Instance.GetObjectByHash(ParatrooperHash[rand2]) as Paratrooper;
		obj.transform.position = victims[rand1].transform.position;
        obj.Init();
		mCount -- ;
        OtherPauseController.Instance.InvokeTimer(gameObject, Create, Lib.RandomizeTimer(IntervalCreate));
	}

	void Off()
	{
		gameObject.SetActive(false);
	}

    void OnDisable()
    {
        // Disabling stops any pending Create.
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
    }
    
}
