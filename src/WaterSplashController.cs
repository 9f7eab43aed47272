/*
 * Takes the splash pooled under Hash and moves it to this object's x and z, keeping the splash's
 * own height.
 */
using UnityEngine;

public class WaterSplashController : MonoBehaviour 
{
	public string Hash;
	
	public void CreateSpash()
	{
         var splash = (WaterSplash)PoolManagerWaterSplash.Instance.GetObjectByHash(Hash);
		 splash.gameObject.transform.position = new Vector3(transform.position.x, splash.gameObject.transform.position.y, transform.position.z);		
	}	
}
