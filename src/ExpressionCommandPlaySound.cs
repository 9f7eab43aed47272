/*
 * Plays a TemplateSound named by the single input; the sound template is located under
 * TemplateRoot and started through its Play method.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandPlaySound : ExpressionCommand
{
    private TemplateSound mTemplateSound;

    //////////////////////////////////////////////////////////////////////////////
    // Unity Function
    //////////////////////////////////////////////////////////////////////////////

    public ExpressionCommandPlaySound() { }

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        // Exactly one input is required; zero or several inputs log an error and play nothing.
        switch(input.Count())
        {
            case 1:
                PlaySound(input.ElementAt(0).ValueAsString);
                break;
            default:
                Debug.LogError(string.Format("ExpressionCommandPlaySound '{0}' has incorrect parameters", name));
                break;
        }
    }

    //////////////////////////////////////////////////////////////////////////////
    // Private Function
    //////////////////////////////////////////////////////////////////////////////

    public void PlaySound(string playSoundName)
    {
        // The found sound is kept for later calls, so the name only matters until a lookup
        // succeeds. While lookups fail, each call searches again and logs.
        if(mTemplateSound == null)
            mTemplateSound = TemplateRoot.Instance.FindTemplate<TemplateSound>(playSoundName);
        if(mTemplateSound != null)
            mTemplateSound.Play();
        else
            Debug.LogError(string.Format("ExpressionCommandPlaySound '{0}' can't find sound: {1}", name,playSoundName));
    }
}
