/*
 * On the OnClick message, runs one of three GUIWrapper buy commands, chosen by the Hash string.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonBuySardines : MonoBehaviour
{
    public string Hash = "Junior";

    static Dictionary<string, int> di;

    void OnClick()
    {
        // Hash is matched case-sensitively against exactly "Junior", "Midle" and "Expert"; any
        // other value only logs an error.
        switch (Hash)
        {
            case "Junior":
                GUIWrapper.Instance.CommandButtonBuySardinesJunior.Execute();
                
                break;
            case "Midle":
                GUIWrapper.Instance.CommandButtonBuySardinesMidle.Execute();
                
                break;
            case "Expert":
                GUIWrapper.Instance.CommandButtonBuySardinesExpert.Execute();
                
                break;
            default:
                Debug.LogError("no Hash button");

                break;
            
        }   
    }

}
