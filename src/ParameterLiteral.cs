/*
 * Holds a text with named placeholders in braces and produces it with each placeholder replaced by
 * the value of a parameter of the same name. Assigning Value only stores the text and flags a
 * rebuild; the work happens lazily on the next read. A full rebuild creates one ParameterBase per
 * placeholder, binds it to a TemplateParameter of that name when one exists, and builds a numbered
 * format string. Later changes to those parameters only mark the output for reformatting.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class ParameterLiteral : IParameter
{	
	private List<IParameter>	mParameters = new List<IParameter>();
	private string				mOutputValueFormat;
	private string				mInputValue;
	private string				mOutputValue;
	/// <summary>
	/// Set when the input text changes; it forces re-extraction and re-binding on the next read.
	/// </summary>
	private bool				mUpdateRequiredFull;
	private bool				mUpdateRequiredBindings;
	private List<IBinding>		mBindings = new List<IBinding>();
	
	public ParameterLiteral() {}
	
	public event OnChangeParameterEvent OnChange;
	
	public string	Name { get; set; }
	
	public object Value
	{
		get
		{ 
			return GetValue(); 
		}
		set
		{
			SetValue(value.ToString());
		}
	}
	
	public bool IsString		{ get { return true;  } }
	public bool IsInteger		{ get { return false; } }
	public bool IsFloat			{ get { return false; } }
	public bool IsBoolean		{ get { return false; } }
	
	public string ValueAsString		{ get { return GetValue(); } }
	public int ValueAsInteger		{ get { return 0; } }
	public float ValueAsFloat		{ get { return 0.0f; } }
	public bool	ValueAsBoolean		{ get { return false; } }
	
	private void SetValue(string value)
	{
		// Assigning the same text again neither flags a rebuild nor raises OnChange.
		if(mInputValue == value)
		{
			return;
		}
		
		mUpdateRequiredFull = true;
		
		mInputValue = value;
		if(OnChange != null)
		{
			OnChange(this);
		}
	}
	
	private string GetValue()
	{
		// Before any text is assigned neither flag is set, so the result is null.
		if(mUpdateRequiredFull == true)
		{
			UpdateFull();
		}
		else if(mUpdateRequiredBindings == true)
		{
			UpdateBindings();
		}
		
		return mOutputValue;
	}
	
	private void UpdateFull()
	{
		// Old subscriptions and bindings are dropped first, so a rebuild leaves no handlers on
		// discarded parameters.
		mParameters.ForEach(p => { p.OnChange -= OnParametersChanged; });
		mBindings.ForEach(b => { b.Dispose(); });
		mBindings.Clear();
		mParameters.Clear();
	
		mParameters.AddRange(ExtractParameters(mInputValue));
		
		mOutputValueFormat = FormatParameters(mInputValue);

		foreach(IParameter parameter in mParameters)
		{
			var templParameter = TemplateRoot.Instance.FindTemplate<TemplateParameter>(parameter.Name);
			if(templParameter != null)
			{
				mBindings.Add(new BindingAuto(templParameter, parameter));
			}
		}
		// Bindings are applied before OnParametersChanged is subscribed, so any value changes they
		// cause here raise no notification.
		mBindings.ForEach(b => { b.ApplyPrimary(); });
		mParameters.ForEach(p => { p.OnChange += OnParametersChanged; });
		
		// Values fill placeholders in order of appearance: "Hi {a} {b}" with a=1 and b=2 becomes
		// format "Hi {0} {1}" and output "Hi 1 2".
		mOutputValue = string.Format(mOutputValueFormat, mParameters.Select(p => p.Value).ToArray());
		
		mUpdateRequiredFull = false;
		mUpdateRequiredBindings = false;
	}
	
	private void OnParametersChanged(IParameter source)
	{
		mUpdateRequiredBindings = true;
		if(OnChange != null)
		{
			OnChange(this);
		}
	}
	
	private void UpdateBindings()
	{
		mOutputValue = string.Format(mOutputValueFormat, mParameters.Select(p => p.Value).ToArray());
	}
	
	private IEnumerable<IParameter> ExtractParameters(string literal)
	{
		List<IParameter> extract = new List<IParameter>();
		
		string[] spliters = literal.Separate("{", "}");
		
		for(int i=0;i<spliters.Count();++i)
		{
			string symbol = spliters[i];
			if(symbol == "{")
			{
				// The element after an opening brace is taken as the parameter name; the closing
				// brace that follows is skipped here and appended as plain text in
				// FormatParameters.
				string name = spliters[++i];
				extract.Add(new ParameterBase()
				{
					Name	= name
				});
			}
		}
		
		return extract;
	}
	
	private string FormatParameters(string literal)
	{
		StringBuilder format = new StringBuilder();
		int formatIndex = 0;
		
		string[] spliters = literal.Separate("{", "}");
		
		for(int i=0;i<spliters.Count();++i)
		{
			string symbol = spliters[i];
			if(symbol == "{")
			{
				format.Append(symbol);
				// Placeholders are numbered from 0 and the name is dropped: "Hi {name}" becomes "Hi {0".
				format.Append(formatIndex++);
				
				string parameter = spliters[++i];
			}
			else
			{
				format.Append(symbol);
			}
		}
		return format.ToString();
	}
	
	~ParameterLiteral()
	{
		mParameters.ForEach(p => { p.OnChange -= OnParametersChanged; });
		mParameters.Clear();
		
		mBindings.ForEach(b => { b.Dispose(); });
		mBindings.Clear();
	}
}
