/*
 * Runs the expression from the "onstart" attribute when OnStart is called; without that attribute
 * OnStart does nothing.
 */
using UnityEngine;

public class TemplateTrigger : TemplateBase
{
    IExpression mOnStart;

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        var paramOnStart = tag.FindAttribute("onstart");
        if (paramOnStart != null)
        {
            mOnStart = Expression.Create(this, paramOnStart.Value);
        }
    }

    // Public

    public override void OnStart()
    {
        if (mOnStart != null)
        {
            mOnStart.Execute();
        }
    }
}
