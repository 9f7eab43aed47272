/*
 * Holds perk state and fires perks. Each perk pulls a pooled PerkGeneric by hash from
 * PoolManagerPerk and calls its Init with a fresh PerkSlot. The static Instance is set in Start,
 * so other code can reach it only after Start has run. Some perks toggle IsPerksActive, and a
 * delayed reset later forces it back to false.
 */
using System;
using UnityEngine;

public class Perks : MonoBehaviour
{
    public static Perks Instance;

    public bool IsPerksActive;

    /// <summary>
    /// Screen.width / 2 is integer division: a width of 1081 gives 540, and subtracting 150 leaves
    /// 390.
    /// </summary>
    public float WidthBoxInterval = (Screen.width / 2) - 150;
    public float HeightBoxInterval = (Screen.height / 2) - 200;
    public float BoxSize = 300;
    public float BoxSize2 = 300;

    public float FirstButtonIntervalTop;
    public float FirstButtonSizeWidth;
    public float FirstButtonSizeHeight;
    public float SecondButtonIntervalTop;
    public float SecondButtonSizeWidth;
    public float SecondButtonSizeHeight;
    public float ThirdButtonIntervalTop;
    public float ThirdButtonSizeWidth;
    public float ThirdButtonSizeHeight;
    public float FourthButtonIntervalTop;
    public float FourthButtonSizeWidth;
    public float FourthButtonSizeHeight;
    public float FifthButtonIntervalTop;
    public float FifthButtonSizeWidth;
    public float FifthButtonSizeHeight;

    private void Start ()
    {
        Instance = this;
    }

    private void SlowdownPerk ()
    {
        PerkGeneric perk = (PerkGeneric)PoolManagerPerk.Instance.GetObjectByHash ("SlowDown");
        perk.Init (new PerkSlot ());
    }

    public void ExemptionPerk ()
    {
        // This is a toggle, not a set: two calls in a row leave the flag where it started.
        IsPerksActive = !IsPerksActive;

        // PoolManagerPerk needs a pool with hash "Exemption"; if none matches, GetObjectByHash
        // returns null.
        PerkGeneric perk = (PerkGeneric)PoolManagerPerk.Instance.GetObjectByHash ("Exemption");
        perk.Init (new PerkSlot ());
    }

    private void PhonePerk ()
    {
        PerkGeneric perk = (PerkGeneric)PoolManagerPerk.Instance.GetObjectByHash ("Phone");
        perk.Init (new PerkSlot ());
    }

    private void RescuePerk ()
    {
        IsPerksActive = !IsPerksActive;

        PerkGeneric perk = (PerkGeneric)PoolManagerPerk.Instance.GetObjectByHash ("Rescue");
        perk.Init (new PerkSlot ());
    }

    private void HelicopterDropDownPerk ()
    {
        IsPerksActive = !IsPerksActive;

        PerkGeneric perk = (PerkGeneric)PoolManagerPerk.Instance.GetObjectByHash ("HelicopterDropDown");
        perk.Init (new PerkSlot ());
    }

    private void ResetPerks ()
    {
        IsPerksActive = false;
    }

    public void InvokeResetPerk ()
    {
        // ResetPerks is handed to PerksPauseController with a 0.5 delay, tied to this gameObject.
        PerksPauseController.Instance.InvokeTimer (gameObject, new Action (ResetPerks), 0.5f);
    }
}
