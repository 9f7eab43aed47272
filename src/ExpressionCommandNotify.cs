/*
 * Triggers a TemplateNotifier found by name under TemplateRoot, either plainly or with a parameter
 * handed on to it. OnExecute picks the overload by input count. With one input, that input is the
 * notifier name. With two, the second input is forwarded as the IParameter object itself rather
 * than as its string value. Both overloads fill and read the same cached notifier field.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandNotify : ExpressionCommand
{
    private TemplateNotifier mCurrentNotifier;

    //////////////////////////////////////////////////////////////////////////////
    // Unity Function
    //////////////////////////////////////////////////////////////////////////////

    public ExpressionCommandNotify() { }

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch(input.Count())
        {
            case 1:
                Notify(input.ElementAt(0).ValueAsString);
                break;
            case 2:
                Notify(input.ElementAt(0).ValueAsString, input.ElementAt(1));
                break;
            default:
                Debug.LogError(string.Format("ExpressionCommandNotify '{0}' has incorrect parameters", name));
                break;
        }
    }

    //////////////////////////////////////////////////////////////////////////////
    // Private Function
    //////////////////////////////////////////////////////////////////////////////

    public void Notify(string notifierName)
    {
        // The notifier is looked up only on the first call. After that, a different name has no
        // effect, and a lookup that finds nothing is logged.
        if(mCurrentNotifier == null)
            mCurrentNotifier = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(notifierName);
        if(mCurrentNotifier != null)
            mCurrentNotifier.Notify();
        else
            Debug.LogError(string.Format("ExpressionCommandNotify '{0}' can't find notifier: {1}", name, notifierName));
    }

    public void Notify(string notifierName, IParameter paramter)
    {
        // This shares mCurrentNotifier with the one-argument overload, so whichever overload finds
        // a notifier first fixes it for both.
        if(mCurrentNotifier == null)
            mCurrentNotifier = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(notifierName);
        if(mCurrentNotifier != null)
            mCurrentNotifier.Notify(paramter);
        else
            Debug.LogError(string.Format("ExpressionCommandNotify '{0}' can't find notifier: {1}", name, notifierName));
    }
}
