/*
 * Switches the visible TemplateMenu. The current menu is a static field shared by all instances
 * and exposed through CurrentMenu, so other code can read or replace it. Each overload looks the
 * new menu up by name on every call and activates it. The overloads differ in how the outgoing
 * menu leaves: it is either deactivated at once, or kept active while a hide animation plays and
 * disabled when that animation ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandShowMenu : ExpressionCommand
{
    public ExpressionCommandShowMenu() { }

    private static TemplateMenu mCurrentMenu = null;

    public static TemplateMenu CurrentMenu
    {
        get { return mCurrentMenu; }
        set { mCurrentMenu = value; }
    }

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch(input.Count())
        {
            case 1: ShowMenu(input.ElementAt(0).ValueAsString); break;
            case 2: ShowMenu(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString); break;
            case 3: ShowMenu(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString, input.ElementAt(2).ValueAsString); break;
            default:
                Debug.LogError(string.Format("ExpressionCommandShowMenu '{0}' has incorrect parameters", name));
                break;
        }
    }

    public void ShowMenu(string showMenuName)
    {
        if(mCurrentMenu != null)
            mCurrentMenu.gameObject.SetActive(false);
            
        // If the lookup fails, mCurrentMenu becomes null, so the next call has no previous menu to
        // hide.
        mCurrentMenu = TemplateRoot.Instance.FindTemplate<TemplateMenu>(showMenuName);

        if(mCurrentMenu != null)
        {
            mCurrentMenu.gameObject.SetActive(true);
            // No show animation is played here, so ShownAfter is called with no duration.
            mCurrentMenu.ShownAfter();
        }
        else
            Debug.LogError(string.Format("ExpressionCommandShowMenu '{0}' can't find menu: {1}", name, showMenuName));
    }

    public void ShowMenu(string showMenuName, string showMenuAnimation)
    {
        if(mCurrentMenu != null)
            mCurrentMenu.gameObject.SetActive(false);

        mCurrentMenu = TemplateRoot.Instance.FindTemplate<TemplateMenu>(showMenuName);

        if(mCurrentMenu != null)
        {
            mCurrentMenu.gameObject.SetActive(true);
            // ShownAfter receives the length of the clip that playing the show animation returns.
            mCurrentMenu.ShownAfter(UTGameObject.Play(mCurrentMenu.gameObject, TemplateResource.FindResource(showMenuAnimation).AsAnimation).length);
        }
        else
            Debug.LogError(string.Format("ExpressionCommandShowMenu '{0}' can't find menu: {1}", name, showMenuName));
    }

    public void ShowMenu(string showMenuName, string showMenuAnimation, string hideMenuAnimation)
    {
        // The outgoing menu is kept active so its hide animation can play, and DisableAfter turns
        // it off once that clip's length has passed.
        if(mCurrentMenu != null)
        {
            mCurrentMenu.gameObject.SetActive(true);
            mCurrentMenu.DisableAfter(UTGameObject.Play(mCurrentMenu.gameObject, TemplateResource.FindResource(hideMenuAnimation).AsAnimation).length);
        }

        mCurrentMenu = TemplateRoot.Instance.FindTemplate<TemplateMenu>(showMenuName);

        if(mCurrentMenu != null)
        {
            mCurrentMenu.gameObject.SetActive(true);
            mCurrentMenu.ShownAfter(UTGameObject.Play(mCurrentMenu.gameObject, TemplateResource.FindResource(showMenuAnimation).AsAnimation).length);
        }
        else
            Debug.LogError(string.Format("ExpressionCommandShowMenu '{0}' can't find menu: {1}", name, showMenuName));
    }
}
