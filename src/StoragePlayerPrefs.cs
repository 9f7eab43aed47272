/*
 * Stores ints, floats, bools and strings in Unity PlayerPrefs, saving bools as strings. Reads try
 * int, then float, then string, using int.MinValue + 1 as the marker for "not an int" or "not a
 * float"; an empty string reads as null. Writes clear mSaved, and Save flushes to disk only when
 * something was written since the last flush; pause, quit, destroy and disable all call it.
 */
using UnityEngine;

public class StoragePlayerPrefs : MonoBehaviour, IStorage
{
	private const int DEFAULT_INT		= int.MinValue + 1;
	private const int DEFAULT_FLOAT		= int.MinValue + 1;
	private const string DEFAULT_STRING	= "";
	
	private bool mSaved = false;

	public bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public object GetValue(string key)
	{
		int intValue = PlayerPrefs.GetInt(key, DEFAULT_INT);
        if(intValue != DEFAULT_INT)
        {
        	return intValue;
        }

        float floatValue = PlayerPrefs.GetFloat(key, DEFAULT_FLOAT);
        if(floatValue != DEFAULT_FLOAT)
        {
        	return floatValue;
        }

        string strValue = PlayerPrefs.GetString(key, DEFAULT_STRING);
        if(strValue != DEFAULT_STRING)
        {
        	if(strValue.IsBoolean() == true)
        	{
        		return strValue.AsBoolean();
        	}
        	return  strValue;
        }

		return null;
	}

	public void SetValue(string key, object value)
	{
		mSaved = false;
		
		if(value is int)
		{
			PlayerPrefs.SetInt(key, (int)value);
		}
		else
		if(value is float)
		{
			PlayerPrefs.SetFloat(key, (float)value);
		}
		else
		if(value is bool || value is string)
		{
			// Values of other types are not stored.
			PlayerPrefs.SetString(key, value.ToString());
		}
	}
	
	public bool Load()
	{
		return true;
	}

	public void Save()
	{
		if(mSaved == false)
		{
			PlayerPrefs.Save();
			mSaved = true;
		}
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		Save();
	}
	
	void OnApplicationQuit()
	{
		Save();
	}
	
	void OnDestroy()
	{
		Save();
	}
	
	void OnDisable()
	{
		Save();
	}
}
