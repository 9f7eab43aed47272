/*
 * Pooled splash that deactivates itself LiveTime seconds after each enable.
 */
using UnityEngine;

public class WaterSplash : MonoBehaviour 
{
	public float LiveTime;
	
	private void OnEnable()
	{
		Invoke("HideWater",LiveTime);	
	}
	
	private void HideWater()
	{
		gameObject.SetActive(false);	
	}
}
