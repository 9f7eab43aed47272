/*
 * Activates a TemplateBackground found by name and brings it on screen, either through its own
 * Show or by playing a named animation resource on it. OnExecute picks the overload by input
 * count, one or two. Both overloads share the cached background field, so every later call shows
 * the first background found.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandShowBackground : ExpressionCommand
{
    public ExpressionCommandShowBackground() { }

    /// <summary>
    /// Cached per instance after the first lookup; later calls of the same command reuse it.
    /// </summary>
    private TemplateBackground mCurrentBackground = null;

    //////////////////////////////////////////////////////////////////////////////
    // Protected Function
    //////////////////////////////////////////////////////////////////////////////

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch(input.Count())
        {
            case 1: ShowBackground(input.ElementAt(0).ValueAsString); break;
            case 2: ShowBackground(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString); break;
            default: Debug.LogError(string.Format("ExpressionCommandShowBackground '{0}' has incorrect parameters", name)); break;
        }
    }

    //////////////////////////////////////////////////////////////////////////////
    // Private Function
    //////////////////////////////////////////////////////////////////////////////

    public void ShowBackground(string showBackgroundName)
    {
        // A failed lookup leaves the field null, so the name is searched again on the next call
        // and the error is logged each time.
        if(mCurrentBackground == null)
            mCurrentBackground = TemplateRoot.Instance.FindTemplate<TemplateBackground>(showBackgroundName);
        if(mCurrentBackground != null)
        {
            // The GameObject is made active first because Show then runs on this object.
            mCurrentBackground.gameObject.SetActive(true);
            mCurrentBackground.Show();
        }
        else
            Debug.LogError(string.Format("ExpressionCommandShowBackground '{0}' can't find background: {1}", name, showBackgroundName));
    }

    public void ShowBackground(string showBackgroundName, string showBackgroundAnimation)
    {
        if(mCurrentBackground == null)
            mCurrentBackground = TemplateRoot.Instance.FindTemplate<TemplateBackground>(showBackgroundName);
        if(mCurrentBackground != null)
        {
            mCurrentBackground.gameObject.SetActive(true);
            // This overload plays the named animation instead of calling Show. The animation
            // resource is looked up on every call, unlike the background.
            UTGameObject.Play(mCurrentBackground.gameObject, TemplateResource.FindResource(showBackgroundAnimation).AsAnimation);
        }
        else
            Debug.LogError(string.Format("ExpressionCommandShowBackground '{0}' can't find background: {1}", name, showBackgroundName));
    }
}
