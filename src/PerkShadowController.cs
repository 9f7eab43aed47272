/*
 * Tracks the parent objects of enabled shadow controllers in a static list shared by every
 * instance. Enabling one adds its parent and makes every PerkSlot play ShowShadow. Disabling
 * removes the parent and, once the list is empty, makes every slot play HideShadow.
 */
using UnityEngine;
using System.Collections.Generic;

public class PerkShadowController : MonoBehaviour {

	public static List<GameObject> ActiveWindows = new List<GameObject>();

	public void ShowLayerInMarket()
	{
		PerkSlot[] slots = FindObjectsOfType<PerkSlot>();
		for (int i = 0; i < slots.Length; i++)
			slots[i].ShowInMarket();
	}

	void OnPress(bool press)
	{
		if (press)
		{
			// A press removes this parent and every object beneath it from the list, then clears
			// the shadows only if no other window remains.
			Transform[] windows = transform.parent.GetComponentsInChildren<Transform>();
			for (int i = 0; i < windows.Length; i++)
	   { 
	      if (ActiveWindows.Contains(windows[i].gameObject))
					ActiveWindows.Remove(windows[i].gameObject);
	   } 
       if (ActiveWindows.Count != 0)
				return;
			ShowLayerInMarket();
		}
	}
	void HideLayerInMarket()
	{
		PerkSlot[] slots = FindObjectsOfType<PerkSlot>();
		for (int i = 0; i < slots.Length; i++)
			slots[i].HideLayerInMarket();
	}

	void OnEnable()
	{
		if (!ActiveWindows.Contains(transform.parent.gameObject))
			ActiveWindows.Add(transform.parent.gameObject);
		if (ActiveWindows.Count != 0)
			HideLayerInMarket();
	}

	void FixedUpdate()
	{
		// Pressing Z logs the names of the tracked windows as errors.
		if (Input.GetKeyDown(KeyCode.Z))
		{
			for (int i = 0; i < ActiveWindows.Count; ++i)
			{
				Debug.LogError(ActiveWindows[i].name);
			}
		}
	}

	void OnDisable()
	{
		if (ActiveWindows.Contains(transform.parent.gameObject))
			ActiveWindows.Remove(transform.parent.gameObject);
		if (ActiveWindows.Count != 0)
			return;
		ShowLayerInMarket();
	}
	
}
