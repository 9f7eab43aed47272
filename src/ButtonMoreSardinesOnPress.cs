/*
 * Receives press events with an empty handler, so pressing the button does nothing.
 */
using UnityEngine;

public class ButtonMoreSardinesOnPress : MonoBehaviour {

	public void OnPress (bool press) {
	
	}
}
