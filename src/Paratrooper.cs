/*
 * A pooled paratrooper. Init drops any OtherPauseController timers owned by its GameObject and
 * resets it to the Init state. CreatePoacher takes a BotHunter from the pool and starts it at the
 * paratrooper's x and z, keeping the hunter's own height.
 */
using UnityEngine;

public class Paratrooper : MonoBehaviour {
	public string PoacherHash = "Poacher";
	private Vector3 mDropPouint;
	private ParatrooperState mState;

	public void Init () 
	{
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
        mState = ParatrooperState.Init;
        SetStateFall();
    }	

	void OnEnable()
	{
        // The Animator is enabled again every time the pooled object is reactivated.
        GetComponent<Animator>().enabled = true;
    }

	void OnDisable()
	{
        
	}

    void SetStateFall()
    {
		
	}

	void CreatePoacher()
	{
		BotHunter bot = PoolManagerHunter.Instance.GetObjectByHash(PoacherHash) as BotHunter;
		bot.SetStateInit(new Vector3(transform.position.x,bot.transform.position.y,transform.position.z));
    }

	void DisableParatrooper()
	{
		gameObject.SetActive(false);
	}

}
