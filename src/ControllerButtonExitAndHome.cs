/*
 * Shows either the exit button or the home button, depending on whether the player is in a menu or
 * in a game; other code sets StatusOption, and this class reads it only when the general button is
 * clicked.
 */
using UnityEngine;

public class ControllerButtonExitAndHome : MonoBehaviour
{

    #region VARIABLES
    [HideInInspector]
    public StatusOptions StatusOption;

    public static ControllerButtonExitAndHome Instance;

    public GameObject ButtonExit;
    public GameObject ButtonHome;
    #endregion

    void Awake()
    {
        Instance = this;
    }

    #region PUBLIC METHODS
    /// <summary>
    /// A StatusOption other than Menu or Game leaves both buttons as they are.
    /// </summary>
    public void OnClickButtonGeneral()
    {
        if (StatusOption == StatusOptions.Menu)
        {
            ButtonExit.SetActive(true);
            ButtonHome.SetActive(false);
        }
        else if (StatusOption == StatusOptions.Game)
        {
            ButtonHome.SetActive(true);
            ButtonExit.SetActive(false);
        }
    }

    #endregion
}
