/*
 * Shows or hides the UIPanel on the same object by setting its alpha to 1 or 0; OnSetup must have
 * run first.
 */
using UnityEngine;

public class TemplateBackground : TemplateBase
{
    private UIPanel mPanel;

    public TemplateBackground()
    {
    }

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        mPanel = gameObject.GetComponent<UIPanel>();
    }

    public void Show()
    {
        mPanel.alpha = 1;
    }

    public void Hide()
    {
        mPanel.alpha = 0;
    }
}
