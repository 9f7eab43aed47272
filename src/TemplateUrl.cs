/*
 * Holds up to three URLs read from the "default", "playmarket" and "gamecenter" attributes and
 * opens one in the browser on request. Each URL stays an empty string when its attribute is
 * missing.
 */
using UnityEngine;
using System.Linq;

public class TemplateUrl : TemplateBase
{
    string mURLDefault = string.Empty;
    string mURLPlayMarket = string.Empty;
    string mURLGameCenter = string.Empty;

    // Public

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        var paramDefault = tag.FindAttribute("default");
        if (paramDefault != null)
        {
            mURLDefault = paramDefault.Value;
        }

        var paramPlaymarket = tag.FindAttribute("playmarket");
        if (paramPlaymarket != null)
        {
            mURLPlayMarket = paramPlaymarket.Value;
        }

        var paramGamecenter = tag.FindAttribute("gamecenter");
        if (paramGamecenter != null)
        {
            mURLGameCenter = paramGamecenter.Value;
        }
    }

    public void ShowBrowser()
    {
        // Enumerable.Any on a string is true when it has at least one character, so a non-empty
        // playmarket URL is opened in place of the default.
        if (Enumerable.Any(mURLPlayMarket))
        {
            Application.OpenURL(mURLPlayMarket);
        }
        else
        {
            Application.OpenURL(mURLDefault);
        }
    }
}
