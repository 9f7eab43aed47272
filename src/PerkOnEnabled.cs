using UnityEngine;

public class PerkOnEnabled : MonoBehaviour {

	/// <summary>
	/// Lifts every perk grid above the shop layer when this object is enabled.
	/// </summary>
	void OnEnable()
	{
		PerkManager[] managers = FindObjectsOfType<PerkManager>();
		for (int i = 0; i < managers.Length; i++)
			managers[i].ChangeLayerToMax();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
