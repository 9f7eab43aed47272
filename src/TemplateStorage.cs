using System;
using UnityEngine;

/// <summary>
/// TemplateStorage - Template container to save loading of game data
/// </summary>
public class TemplateStorage : TemplateBase, IStorage
{
	/// <summary>
	/// Type of a storage
	/// </summary>
	private IStorage mStorage;
	
	public TemplateStorage()
	{
	}

	/// <summary>
	/// Setup the storage by storage type
	/// </summary>
	public override void OnSetup(UTXmlParser.Tag tag)
	{
		var type = Tag.FindAttribute("type");
		if (type != null)
		{
			// The type attribute names a component class with the "Storage" prefix; an unknown
			// name yields a null type.
			Type storageType = Type.GetType(string.Concat("Storage", type.Value));
			mStorage = gameObject.AddComponent(storageType) as IStorage;
		}
		else
		{
			// Without a type attribute the data is kept through PlayerPrefs.
			mStorage = gameObject.AddComponent<StoragePlayerPrefs>();
		}
	}
	
	/// <summary>
	/// Checks if store has required key
	/// </summary>
	public bool HasKey(string key)
	{
		// All calls forward to the added component and assume OnSetup ran first.
		return mStorage.HasKey(key);
	}
	
	/// <summary>
	/// Returns value by key
	/// </summary>
	public object GetValue(string key)
	{
		return mStorage.GetValue(key);
	}
	
	/// <summary>
	/// Sets value to the key
	/// </summary>
	public void SetValue(string key, object value)
	{
		mStorage.SetValue(key, value);
	}
	
	/// <summary>
	/// Loads the storage
	/// </summary>
	public bool Load()
	{
		return mStorage.Load();
	}
	
	/// <summary>
	/// Saves the storage
	/// </summary>
	public void Save()
	{
		mStorage.Save();
	}
}
