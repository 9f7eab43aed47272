/*
 * Calls TutorialsController.ShowLiberation each time this object becomes enabled.
 */
using UnityEngine;

public class ShowDialogTutorialLiberation : MonoBehaviour
{
    private void OnEnable ()
    {
        TutorialsController.Instance.ShowLiberation ();
    }
}
