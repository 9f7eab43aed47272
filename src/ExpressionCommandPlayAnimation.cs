/*
 * Plays a named animation resource on a template's GameObject. With one input the target is the
 * template that owns this command. With two inputs the first names a template to look up under
 * TemplateRoot and the second names the animation. The animation is looked up through
 * TemplateResource on every call, while the target template is cached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandPlayAnimation : ExpressionCommand
{
    private TemplateBase mCurrentTemplate;

    //////////////////////////////////////////////////////////////////////////////
    // Unity Function
    //////////////////////////////////////////////////////////////////////////////

    public ExpressionCommandPlayAnimation() { }

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch(input.Count())
        {
            case 1:
                PlayAnimation(input.ElementAt(0).ValueAsString);
                break;
            case 2:
                PlayAnimation(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
                break;
            default:
                Debug.LogError(string.Format("ExpressionCommandPlayAnimation '{0}' has incorrect parameters.", name));
                break;
        }
    }

    //////////////////////////////////////////////////////////////////////////////
    // Private Function
    //////////////////////////////////////////////////////////////////////////////

    public void PlayAnimation(string animationName)
    {
        // Owner becomes the target. Both overloads store into mCurrentTemplate, so after either
        // has run, the other plays on that same cached template.
        if(mCurrentTemplate == null)
            mCurrentTemplate = Owner;
        if(mCurrentTemplate != null)
            UTGameObject.Play(mCurrentTemplate.gameObject, TemplateResource.FindResource(animationName).AsAnimation);
        else
            Debug.LogError(string.Format("ExpressionCommandPlayAnimation '{0}' can't find parent template", name));
    }

    public void PlayAnimation(string templateName, string animationName)
    {
        // Lookup by name happens only while nothing is cached, so later calls with a different
        // template name still play on the first target.
        if(mCurrentTemplate == null)
            mCurrentTemplate = TemplateRoot.Instance.FindTemplate<TemplateBase>(templateName);
        if(mCurrentTemplate != null)
            UTGameObject.Play(mCurrentTemplate.gameObject, TemplateResource.FindResource(animationName).AsAnimation);
        else
            Debug.LogError(string.Format("ExpressionCommandPlayAnimation '{0}' can't find template: {1}", name, templateName));
    }
}
