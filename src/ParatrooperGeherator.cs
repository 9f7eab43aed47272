/*
 * Drops count paratroopers one at a time, each at a randomly chosen victim's position and using a
 * randomly chosen prefab hash. Generate stores the victim list and calls Create. Create spawns one
 * paratrooper and reschedules itself on OtherPauseController, so a Timer pause delays the
 * sequence. When the count reaches zero the object deactivates itself, and OnDisable cancels any
 * pending Create.
 */
using UnityEngine;
using System.Collections.Generic;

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
		// Generate(0) deactivates the object on the first call.
		if (mCount == 0)
		{
			Off();
			return;
		}

        // Assumes at least one victim; an empty list makes victims[victimIndex] throw.
        int victimIndex = Random.Range(0, victims.Count);
		int hashIndex = Random.Range(0, ParatrooperHash.Length);
		Paratrooper paratrooper = PoolManagerParatrooper.Instance.GetObjectByHash(ParatrooperHash[hashIndex]) as Paratrooper;
		paratrooper.transform.position = victims[victimIndex].transform.position;
        paratrooper.Init();
		mCount -- ;
        // The delay comes from Lib.RandomizeTimer(IntervalCreate) and is counted in Timer.time.
        OtherPauseController.Instance.InvokeTimer(gameObject, Create, Lib.RandomizeTimer(IntervalCreate));
	}

	void Off()
	{
		gameObject.SetActive(false);
	}

    void OnDisable()
    {
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
    }
    
}
