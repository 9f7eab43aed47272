/*
 * Calls TutorialsController.ShowFreeze each time this object becomes enabled.
 */
using UnityEngine;

public class ShowDialogTutorialFreeze : MonoBehaviour 
{
    private void OnEnable ()
    {
        TutorialsController.Instance.ShowFreeze ();
    }
}
