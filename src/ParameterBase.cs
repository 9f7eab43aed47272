/*
 * Holds a named value of any type and raises OnChange every time Value is assigned, including from
 * the two-argument constructor. The typed accessors return the value only when its runtime type
 * matches, and otherwise a default of empty string, 0, 0f or false. Equals compares against
 * another IParameter or a raw bool, int, float or string, but only when both sides have the same
 * type.
 */
using System;
using UnityEngine;

public class ParameterBase : IParameter
{
	private object mValue;
	
	public ParameterBase()
	{
		Name	= string.Empty;
	}

	public ParameterBase(string name)
	{
		Name	= name;
	}

	public ParameterBase(string name, object value)
	{
		Name	= name;
		Value	= value;
	}

	public event OnChangeParameterEvent OnChange;

	public string Name { get; set; }
	public object Value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			// Fires even when the new value equals the old one.
			SentOnChange();
		}
	}

	public bool IsString    { get { return mValue is string; } }
	public bool IsInteger   { get { return mValue is int;    } }
	public bool IsFloat     { get { return mValue is float;  } }
	public bool IsBoolean   { get { return mValue is bool;   } }

	public string ValueAsString	    { get { return (mValue is string) ? (string)mValue : string.Empty; } }
	public int ValueAsInteger       { get { return (mValue is int   ) ? (int   )mValue : 0; } }
	public float ValueAsFloat       { get { return (mValue is float ) ? (float )mValue : 0f; } }
	public bool ValueAsBoolean      { get { return (mValue is bool  ) ? (bool  )mValue : false; } } 

	public override bool Equals(object obj)
	{
		// Two nulls compare equal; a parameter holding null against a non-null object falls
		// through to false.
		if(Value == null && obj == null) return true;
		if(obj  == null) return false;

		IParameter other = obj as IParameter;

		if(other != null)
		{
			// Types are matched pairwise, so an int 1 never equals a float 1f and the comparison
			// falls through to the final false.
			if(IsBoolean && other.IsBoolean)
			{
				return ValueAsBoolean == other.ValueAsBoolean;
			}
			else
			if(IsInteger && other.IsInteger)
			{
				return ValueAsInteger == other.ValueAsInteger;
			}
			else
			if(IsFloat && other.IsFloat)
			{
				return ValueAsFloat == other.ValueAsFloat;
			}
			else
			if(IsString && other.IsString)
			{
				return ValueAsString.Equals(other.ValueAsString, StringComparison.InvariantCulture);
			}
		}
		else
		{
			if(IsBoolean && obj is bool)
			{
				return ValueAsBoolean == (bool)obj;
			}
			else
			if(IsInteger && obj is int)
			{
				return ValueAsInteger == (int)obj;
			}
			else
			if(IsFloat && obj is float)
			{
				return ValueAsFloat == (float)obj;
			}
			else
			if(IsString && obj is string)
			{
				return ValueAsString.Equals((string)obj, StringComparison.InvariantCulture);
			}
		}

		return false;
	}

	public override int GetHashCode()
	{
		if(Value == null) return 0;
		return Value.GetHashCode();
	}

	private void SentOnChange()
	{
		if(OnChange != null)
		{
			OnChange(this);
		}
	}
}
