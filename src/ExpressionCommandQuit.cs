/*
 * Closes the application, either at once or after a delay in seconds given by the one optional
 * input, through a scheduled call to InvokeQuit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandQuit : ExpressionCommand
{
    public ExpressionCommandQuit() { }

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch(input.Count())
        {
            case 0:
                Quit();
                break;
            case 1:
                Quit(input.ElementAt(0).ValueAsFloat);
                break;
            default:
                Debug.LogError(string.Format("ExpressionCommandQuit '{0}' has incorrect parameters", name));
                break;
        }
    }

    public void Quit()
    {
        // Invoke finds the method by its string name, so renaming InvokeQuit without updating this
        // string stops the quit.
        Invoke("InvokeQuit", 0f);
    }

    public void Quit(float afterSeconds)
    {
        Invoke("InvokeQuit", afterSeconds);
    }

    private void InvokeQuit()
    {
        Application.Quit();
    }
}
