/*
 * Plays the trap's undulation sound through the shared audio controller.
 */
using UnityEngine;

public class SoundTrap : MonoBehaviour {

    void UndulationFloe () {
        AudioController.Instance.PlayAudio("UndulationFloeTrap");
    }

}
