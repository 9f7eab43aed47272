/*
 * Opens a web page for the first input. A TemplateUrl with that name shows its own browser;
 * otherwise the text itself is passed to Application.OpenURL as the address.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandShowBrowser : ExpressionCommand
{
    private object mUrl;

    public ExpressionCommandShowBrowser() { }

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        // With no inputs nothing happens, and inputs after the first are ignored. mUrl is
        // reassigned on every call.
        if(input.Any())
        {
            string name = input.First().ValueAsString;

            TemplateUrl templateUrl = TemplateRoot.Instance.FindTemplate<TemplateUrl>(name);
            if(templateUrl != null) mUrl = templateUrl;
            else mUrl = name;

            if(mUrl is string)
                Application.OpenURL(mUrl as string);
            else if(mUrl is TemplateUrl)
                (mUrl as TemplateUrl).ShowBrowser();
        }
    }
}
