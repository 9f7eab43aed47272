/*
 * Turns a text token into a bool, int or float when it parses as one, trying them in that order,
 * and otherwise keeps the string; null or empty input gives string.Empty.
 */
using UnityEngine;

public static class Parameter
{
	public static object Parse(string parameter)
	{
		object value = string.Empty;

		if(string.IsNullOrEmpty(parameter) == true)
		{
			return value;
		}

		if(parameter.IsBoolean())
		{
			value = parameter.AsBoolean();
		}
		else if(parameter.IsInteger())
		{
			value = parameter.AsInteger().Value;
		}
		else if(parameter.IsFloat())
		{
			value = parameter.AsFloat().Value;
		}
		else
		{
			value = parameter;
		}
		
		return value;

	}
}
