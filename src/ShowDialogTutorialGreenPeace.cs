/*
 * Calls TutorialsController.ShowGreenPeace each time this object becomes enabled.
 */
using UnityEngine;

public class ShowDialogTutorialGreenPeace : MonoBehaviour
{
    private void OnEnable ()
    {
        TutorialsController.Instance.ShowGreenPeace ();
    }
}
