/*
 * Forwards only the press, not the release, to HistoryController.Instance.OnPressCollider.
 */
using UnityEngine;

public class ButtonHistory : MonoBehaviour 
{
	void OnPress(bool press)
	{

		if (press) 
		{
			HistoryController.Instance.OnPressCollider();
		}
	
	}
}
