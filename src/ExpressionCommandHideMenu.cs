/*
 * Hides the menu stored in ExpressionCommandShowMenu.CurrentMenu, a static slot shared with the
 * showing command. With no arguments the menu is deactivated at once and the slot is cleared. With
 * one argument the named animation plays and the menu is disabled after its length.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandHideMenu : ExpressionCommand
{
    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch (input.Count())
        {
            case 0:
                HideMenu();
                break;
            case 1:
                HideMenu(input.First().ValueAsString);
                break;
            default:
				Debug.LogError(string.Format("ExpressionCommandHideMenu: has incorrect parameters."));
				break;
        }
    }

    public void HideMenu()
    {
        if (ExpressionCommandShowMenu.CurrentMenu != null)
        {
            ExpressionCommandShowMenu.CurrentMenu.gameObject.SetActive(false);
            ExpressionCommandShowMenu.CurrentMenu = null;
        }
        else
        {
            // Reached when no menu has been shown since the last immediate hide.
            Debug.LogError(string.Format("ExpressionCommandHideMenu: current menu is not available."));
        }
    }

    public void HideMenu(string hideAnimationName)
    {
        if (ExpressionCommandShowMenu.CurrentMenu != null)
        {
			// The slot is not cleared on this path, so the menu stays recorded as current during
			// and after the animation.
			ExpressionCommandShowMenu.CurrentMenu.DisableAfter(UTGameObject.Play(ExpressionCommandShowMenu.CurrentMenu.gameObject, TemplateResource.FindResource(hideAnimationName).AsAnimation).length);
        }
        else
        {
			Debug.LogError(string.Format("ExpressionCommandHideMenu: current menu is not available."));
        }
    }
}
