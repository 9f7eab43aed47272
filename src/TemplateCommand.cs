/*
 * Holds the expression from the onexecute attribute, read from the stored Tag, and runs it on
 * Execute; without one, Execute does nothing.
 */
using System;

public class TemplateCommand : TemplateBase
{
    private IExpression mOnExecute;
	
	public TemplateCommand() 
	{
	}
	
	public override void OnSetup(UTXmlParser.Tag tag)
	{
		UTXmlParser.Attribute attrOnExecute = Tag.FindAttribute("onexecute");
		
		if (attrOnExecute != null)
		{
            mOnExecute = Expression.Create(this, attrOnExecute.Value);
		}
	}
	
	public void Execute()
	{
        if (mOnExecute != null)
        {
            mOnExecute.Execute();
        }
	}
}
