/*
 * Makes a UILabel behave as a parameter: values are kept in an inner ParameterBase, written to the
 * label's text and announced through OnChange. Setup applies the text attribute and then creates a
 * binding with a TemplateParameter found through ResolveTemplate.
 */
using UnityEngine;

public class TemplateLabel : TemplateBase, IParameter
{
    private UILabel mLabel;
    private IBinding mBinding;
    private ParameterBase mParameter = new ParameterBase();

    public TemplateLabel()
    {
    }

    public event OnChangeParameterEvent OnChange;

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        // Must run before any Value assignment, since the setter writes to this label.
        mLabel = GetComponent<UILabel>();
        // The name comes from the GameObject name at setup time.
        mParameter.Name = name;

        UTXmlParser.Attribute paramText = tag.FindAttribute("text");
        if (paramText != null)
        {
            Value = paramText.Value;
        }

        UTXmlParser.Attribute paramParameter = tag.FindAttribute("parameter");
        if (paramParameter != null)
        {
            // Searched from this node up through its ancestors and their direct children.
            TemplateParameter source = ResolveTemplate<TemplateParameter>(paramParameter.Value);
            mBinding = new BindingAuto(source, this);
            mBinding.ApplyPrimary();
        }
    }

    #region IParameter
    public string Name
    {
        get
        {
            return mParameter.Name;
        }
    }

    public object Value
    {
        get
        {
            return mParameter.Value;
        }
        set
        {
            // Every assignment updates the text and raises OnChange, even when the value did not
            // change.
            mParameter.Value = value;
            mLabel.text = mParameter.Value.ToString();
            SentOnChange();
        }
    }
    #endregion

    #region IParameter conversion
    public bool IsString
    {
        get
        {
            return mParameter.IsString;
        }
    }

    public bool IsInteger
    {
        get
        {
            return mParameter.IsInteger;
        }
    }

    public bool IsFloat
    {
        get
        {
            return mParameter.IsFloat;
        }
    }

    public bool IsBoolean
    {
        get
        {
            return mParameter.IsBoolean;
        }
    }

    public string ValueAsString
    {
        get
        {
            return mParameter.ValueAsString;
        }
    }


    public int ValueAsInteger
    {
        get
        {
            return mParameter.ValueAsInteger;
        }
    }


    public float ValueAsFloat
    {
        get
        {
            return mParameter.ValueAsFloat;
        }
    }


    public bool ValueAsBoolean
    {
        get
        {
            return mParameter.ValueAsBoolean;
        }
    }
    #endregion
	
	/// <summary>
	/// Equality and hashing are delegated to the inner parameter, so a label compares as that
	/// parameter does.
	/// </summary>
	public override bool Equals(object obj)
	{
		return mParameter.Equals(obj);
	}
	
	
    public override int GetHashCode()
    {
        return mParameter.GetHashCode();
    }

    void SentOnChange()
    {
        if (OnChange != null)
        {
            OnChange(this);
        }
    }
}
