/*
 * Implements IStorage with no storage: no key is ever found, reads give null, Load returns false
 * and writes do nothing.
 */
using UnityEngine;

public class StoragePlayerPrefsEncripted : MonoBehaviour, IStorage
{
    public bool HasKey(string key)
    {
        return false;
    }

    public object GetValue(string key)
    {
        return null;
    }

    public void SetValue(string key, object value)
    { }

    public bool Load()
    {
        return false;
    }

    public void Save()
    { }
}
