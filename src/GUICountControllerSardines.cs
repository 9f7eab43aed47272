/*
 * Displays a sardine count in a TextMesh; the Animator is switched back on every time the object
 * is enabled, and DasableObject deactivates the whole object.
 */
using UnityEngine;

public class GUICountControllerSardines : MonoBehaviour {
    #region VARIABLES
    public TextMesh text;
    private Animator anim;
    private string mTrigger;

    #endregion

    #region MONOBEHAVIOUR CALLBACKS

    void OnEnable()
    {
        GetComponent<Animator>().enabled = true;
    }
    #endregion

    #region PUBLIC METHODS
    void DasableObject()
    {
        gameObject.SetActive(false);
    }

    public void SetText(string CountSardines)
    {
        text.text = CountSardines;
    }

    #endregion


}
