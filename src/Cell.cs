/*
 * Two private handlers: one plays the DestroyCell sound, the other hides the cell.
 */
using UnityEngine;

public class Cell : MonoBehaviour
{
    private void DestroyCell()
    {
        AudioController.Instance.PlayAudio("DestroyCell");
    }

    private void OffCell()
    {
        base.gameObject.SetActive(false);
    }
}
