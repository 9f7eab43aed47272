/*
 * Calls TutorialsController.ShowSkyNemesis each time this object becomes enabled.
 */
using UnityEngine;

public class ShowDialogTutorialSkyNemesis : MonoBehaviour 
{
    private void OnEnable ()
    {
        TutorialsController.Instance.ShowSkyNemesis ();
    }
}
