/*
 * Calls TutorialsController.ShowDivert each time this object becomes enabled.
 */
using UnityEngine;

public class ShowDialogTutorialDivert : MonoBehaviour
{
    private void OnEnable ()
    {
        TutorialsController.Instance.ShowDivert ();
    }
}
