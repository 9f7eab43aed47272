/*
 * Exposes Instance, set in Awake, and two SaveResult overloads: one takes level, goods and sardine
 * strings, the other a category and action.
 */
using UnityEngine;

public class MarketSoldForAnalytics : MonoBehaviour
{
    public static MarketSoldForAnalytics Instance;

    void Awake()
    {
        Instance = this;
    }


    public void SaveResult(string currentlevel, string purchasedGoods, string leftSardines)
    {
    }

    public void SaveResult(string category, string action)
    {
    }

    private TemplateAnalytics mAnalytics;
}
