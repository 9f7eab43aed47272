/*
 * Exposes a UIToggle checkbox as an IParameter. The checked state is turned into a value held in
 * mParameter, and the "onenabled" or "ondisabled" expression runs on every state change. With
 * "inverted" the mapping flips, so a checked toggle counts as off. When a "parameter" attribute
 * names a TemplateParameter, a BindingAuto links it to this object and the on/off values are made
 * to match that parameter's type. Writes through Value go the other way: the value decides whether
 * the toggle is checked, and listeners hear of it through OnChange.
 */
using UnityEngine;
using System;

public class TemplateToggle : TemplateBase, IParameter
{
    UIToggle mToggle;
    IBinding mBinding;
    bool mInverted;
    IExpression mOnEnabled;
    IExpression mOnDisabled;
    ParameterBase mParameter = new ParameterBase();
    /// <summary>
    /// The values written into mParameter for the on and off states. They start as plain booleans
    /// and are replaced with type-matched values once a bound parameter or a set value is known.
    /// </summary>
    ParameterBase mParameterTrue = new ParameterBase { Value = true };
    ParameterBase mParameterFalse = new ParameterBase { Value = false };

    // Public

    public event OnChangeParameterEvent OnChange;

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        mToggle = gameObject.GetComponent<UIToggle>();
        // Registered first, so every later change of the toggle, including the ones made by
        // SetValue, passes through UIToggleValueChanged.
        mToggle.onChange.Add(new EventDelegate(UIToggleValueChanged));
        mParameter.Name = name;
        var paramInverted = tag.FindAttribute("inverted");
        if (paramInverted != null)
        {
            // Only the text "true", in any letter case, turns inversion on; any other text or a
            // missing attribute leaves it off.
            mInverted = paramInverted.Value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        // OnEnabled
        var paramOnEnabled = tag.FindAttribute("onenabled");
        if (paramOnEnabled != null)
        {
            mOnEnabled = Expression.Create(this, paramOnEnabled.Value);
        }
        else
        {
            // Without the attribute an expression is still created from this object alone, and
            // UIToggleValueChanged calls Execute on both fields without checking them.
            mOnEnabled = Expression.Create(this);
        }

        // OnDisabled
        var parameOnDisabled = tag.FindAttribute("ondisabled");
        if (parameOnDisabled != null)
        {
            mOnDisabled = Expression.Create(this, parameOnDisabled.Value);
        }
        else
        {
            mOnDisabled = Expression.Create(this);
        }

        // Bound after the expressions exist, as the initial push can already run the handler.
        var attrParameter = tag.FindAttribute("parameter");
        if (attrParameter != null)
        {
            var parameter = ResolveTemplate<TemplateParameter>(attrParameter.Value);

            // The on value reuses the bound parameter's current value when that already counts as
            // true, and otherwise a typed default is used. An integer parameter holding 5 gives an
            // on value of 5 and an off value of 0.
            mParameterTrue.Value = CreateTrueValue(parameter);
            mParameterFalse.Value = CreateFalseValue(parameter);

            mBinding = new BindingAuto(parameter, this);
            mBinding.ApplyPrimary();
        }

        // Runs the handler once with the toggle's present state, so mParameter, the matching
        // expression and OnChange reflect it right after setup, with or without a binding.
        UIToggleValueChanged();
    }


    // IParameter impl

    public string Name { get { return mParameter.Name; } }

    /// <summary>
    /// Assignments go through SetValue, which also moves the toggle to match.
    /// </summary>
    public object Value { get { return mParameter.Value; } set { SetValue(value); } }

    public bool IsString { get { return mParameter.IsString; } }

    public bool IsInteger { get { return mParameter.IsInteger; } }

    public bool IsFloat { get { return mParameter.IsFloat; } }

    public bool IsBoolean { get { return mParameter.IsBoolean; } }

    public string ValueAsString { get { return mParameter.ValueAsString; } }

    public int ValueAsInteger { get { return mParameter.ValueAsInteger; } }

    public float ValueAsFloat { get { return mParameter.ValueAsFloat; } }

    public bool ValueAsBoolean { get { return mParameter.ValueAsBoolean; } }

    /// <summary>
    /// Equality is handed to mParameter, and GetHashCode follows it so the two stay consistent.
    /// </summary>
    public override bool Equals(object obj)
    {
        return mParameter.Equals(obj);
    }

    public override int GetHashCode()
    {
        return mParameter.GetHashCode();
    }

    // Private

    void SentOnChange()
    {
        if (OnChange != null)
            OnChange(this);
    }

    void UIToggleValueChanged()
    {
        // Picks the stored value from the checked state; with inversion a checked toggle stores
        // the off value, so inverted, checked and bound to integer 5 stores 0.
        if (mInverted)
            mParameter.Value = mToggle.value ? mParameterFalse.Value : mParameterTrue.Value;
        else
            mParameter.Value = mToggle.value ? mParameterTrue.Value : mParameterFalse.Value;

        // The expression follows the same mapping: the enabled one runs whenever the resulting
        // state counts as on.
        if (mInverted == true)
        {
            if (mToggle.value)
                mOnDisabled.Execute();
            else
                mOnEnabled.Execute();
        }
        else
        {
            if (mToggle.value)
                mOnEnabled.Execute();
            else
                mOnDisabled.Execute();
        }

        SentOnChange();
    }

    /// <summary>
    /// Tests truth by type, in the order float, integer, boolean, string: nonzero numbers, true and
    /// non-empty strings count as true, and a value of none of these types counts as false.
    /// </summary>
    bool IsParameterTrue(IParameter parameter)
    {
        if (parameter.IsFloat)
        {
            return parameter.ValueAsFloat != 0f;
        }
        else if (parameter.IsInteger)
        {
            return parameter.ValueAsInteger != 0;
        }
        else if (parameter.IsBoolean)
        {
            return parameter.ValueAsBoolean;
        }
        else if (parameter.IsString)
        {
            return !string.IsNullOrEmpty(parameter.ValueAsString);
        }

        return false;
    }

    /// <summary>
    /// Returns the value to store when on. A value that is already true is kept, so a bound 3 or
    /// "yes" comes back unchanged; otherwise the type's own true value is used, and an untyped
    /// parameter gets the boolean true.
    /// </summary>
    object CreateTrueValue(IParameter parameter)
    {
        if (IsParameterTrue(parameter))
            return parameter.Value;

        if (parameter.IsFloat)
        {
            return 1f;
        }
        else if (parameter.IsInteger)
        {
            return 1;
        }
        else if (parameter.IsBoolean)
        {
            return true;
        }
        else if (parameter.IsString)
        {
            return " "; // test parameter has to be nonempty as empty is false
        }

        return true;
    }

    /// <summary>
    /// Returns the type's zero, false or empty string, each of which IsParameterTrue reads as
    /// false; an untyped parameter gets the boolean false.
    /// </summary>
    object CreateFalseValue(IParameter parameter)
    {
        if (parameter.IsFloat)
        {
            return 0f;
        }
        else if (parameter.IsInteger)
        {
            return 0;
        }
        else if (parameter.IsBoolean)
        {
            return false;
        }
        else if (parameter.IsString)
        {
            return string.Empty;
        }

        return false;
    }

    void SetValue(object value)
    {
        // An equal value returns at once, so the toggle is not touched and no event is raised.
        if (mParameter.Equals(value))
            return;

        mParameter.Value = value;
        // The on/off pair is rebuilt from the new value, so when the toggle handler writes
        // mParameter back it stores this same value rather than a typed default.
        mParameterTrue.Value = CreateTrueValue(mParameter);
        mParameterFalse.Value = CreateFalseValue(mParameter);

        // Setting the toggle raises UIToggleValueChanged, which writes mParameter again, runs
        // the matching expression and raises OnChange; only an unflipped toggle raises it here.
        bool wasChecked = mToggle.value;
        // Not inverted, a value of 0 leaves the toggle unchecked; inverted, the same 0 checks it.
        mToggle.value = mInverted ? !IsParameterTrue(mParameter) : IsParameterTrue(mParameter);

        if (mToggle.value == wasChecked)
            SentOnChange();
    }
}
