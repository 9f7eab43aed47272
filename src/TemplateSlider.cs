using System;
using UnityEngine;

/// <summary>
/// TemplateSlider - provides access to UISlider
/// </summary>
public class TemplateSlider : TemplateBase, IParameter
{
	/// <summary>
	/// Value does change event
	/// </summary>
	public event OnChangeParameterEvent OnChange;

    /// <summary>
    /// Slider
    /// </summary>
	private UISlider mSlider;

	/// <summary>
	/// Binding type
	/// </summary>
	private IBinding mBinding;

	/// <summary>
	/// Stores the data
	/// </summary>
	private ParameterBase mParameter = new ParameterBase();
	
	public TemplateSlider()
	{
	}

	/// <summary>
	/// Initialize template
	/// </summary>
	public override void OnSetup(UTXmlParser.Tag tag)
	{
		mSlider = gameObject.GetComponent<UISlider>();
		// Slider moves feed back through Value, so the parameter and OnChange listeners track user
		// input.
		mSlider.onChange.Add(new EventDelegate(UISliderValueChanged));
		
		// set the name of the parameter on the slider name
		mParameter.Name = name;
		
        // update parameter if parameter was set up
        var parameter = tag.FindAttribute("parameter");
        if (parameter != null)
        {
        	// find parameter
            var boundParameter = this.ResolveTemplate<TemplateParameter>(parameter.Value);
			
            // bind parameter
			mBinding = new BindingAuto(boundParameter, this);
			// ApplyPrimary pushes the bound parameter's value into the slider at setup.
			mBinding.ApplyPrimary();
        }
	}

	public string Name{ get{ return mParameter.Name; } }
	public object Value{ get{ return mParameter.Value; }
		set
		{
			mParameter.Value = value;
			// Setting Value moves the slider, which fires onChange and calls Value again with the
			// same number; listeners can be notified twice.
			mSlider.value = mParameter.ValueAsFloat;
			SentOnChange();
		}
	}
	public bool IsString{ get{ return mParameter.IsString; } }
	public bool IsInteger{ get{ return mParameter.IsInteger; } }
	public bool IsFloat{ get{ return mParameter.IsFloat; } }
	public bool IsBoolean{ get{ return mParameter.IsBoolean; } }
	public string ValueAsString{ get{ return mParameter.ValueAsString; } }
	public int ValueAsInteger{ get{ return mParameter.ValueAsInteger; } }
	public float ValueAsFloat{ get{ return mParameter.ValueAsFloat; } }
	public bool ValueAsBoolean{ get{ return mParameter.ValueAsBoolean; } }
	
	private void SentOnChange()
	{
		if (OnChange != null)
		{
			OnChange(this);
		}
	}

	public override bool Equals(object obj)
	{
		// Equality and hashing delegate to the stored parameter, so a slider compares as its value
		// holder does.
		return mParameter.Equals(obj);
	}
	public override int GetHashCode()
	{
		return mParameter.GetHashCode();
	}
	
	private void UISliderValueChanged()
	{
		Value = mSlider.value;
	}
}
