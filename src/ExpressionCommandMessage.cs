/*
 * Sends a named message to the menu that contains this command: the single input is used as a
 * method name for Unity's SendMessage on that menu's GameObject.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandMessage : ExpressionCommand
{
    private TemplateMenu mCurrentMenu;

    //////////////////////////////////////////////////////////////////////////////
    // Unity Function
    //////////////////////////////////////////////////////////////////////////////

    public ExpressionCommandMessage() { }

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch(input.Count())
        {
            case 1:
                Message(input.First().ValueAsString);
                break;
            default:
                Debug.LogError(string.Format("ExpressionCommandMessage '{0}' has incorrect parameters", name));
                break;
        }
    }

    //////////////////////////////////////////////////////////////////////////////
    // Private Function
    //////////////////////////////////////////////////////////////////////////////

    public void Message(string message)
    {
        // The menu is resolved once through the TemplateBase on this GameObject and cached for
        // later calls.
        if(mCurrentMenu == null)
            mCurrentMenu = gameObject.GetComponent<TemplateBase>().ResolveTemplate<TemplateMenu>();
        // With DontRequireReceiver, Unity ignores a name that matches no method on that
        // GameObject's components instead of logging it.
        mCurrentMenu.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
    }
}
