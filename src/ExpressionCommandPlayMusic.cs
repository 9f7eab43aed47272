/*
 * Starts a TemplateMusic chosen by the one input string. The template is found by name under
 * TemplateRoot on the first call and cached, and each call then invokes its Play. Any other number
 * of inputs is logged as an error and nothing plays.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandPlayMusic : ExpressionCommand
{
    private TemplateMusic mTemplateMusic;

    //////////////////////////////////////////////////////////////////////////////
    // Unity Function
    //////////////////////////////////////////////////////////////////////////////

    public ExpressionCommandPlayMusic() { }

    /////////////////////////////////////////////////////////////////////////////
    // Protected Function
    /////////////////////////////////////////////////////////////////////////////

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch(input.Count())
        {
            case 1:
                PlayMusic(input.ElementAt(0).ValueAsString);
                break;
            default:
                Debug.LogError(string.Format("ExpressionCommandPlayMusic '{0}' has incorrect parameters", name));
                break;
        }
    }

    //////////////////////////////////////////////////////////////////////////////
    // Private Function
    //////////////////////////////////////////////////////////////////////////////

    public void PlayMusic(string playMusicName)
    {
        // Once a lookup succeeds, later names are ignored. A failed lookup leaves the field null,
        // so the next call searches again.
        if(mTemplateMusic == null)
            mTemplateMusic = TemplateRoot.Instance.FindTemplate<TemplateMusic>(playMusicName);
        if(mTemplateMusic != null)
            mTemplateMusic.Play();
        else
            Debug.LogError(string.Format("ExpressionCommandPlayMusic '{0}' can't find music: {1}", name, playMusicName));
    }
}
