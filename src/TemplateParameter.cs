/*
 * A named value template that wraps a ParameterBase. Numeric writes are clamped to an optional min
 * and max, OnChange is raised, and the value is written to an optional TemplateStorage under the
 * game object's name. OnSetup sets the value attribute first, then a stored value when the key
 * exists, and reads min and max last, so neither starting value is clamped.
 */
using System; 
using UnityEngine;

public class TemplateParameter : TemplateBase, IParameter
{
  private ParameterBase mParameter = new ParameterBase();
  private IStorage mStorage;

  private float? mMin = null;
  private float? mMax = null;

  public override void OnSetup(UTXmlParser.Tag tag)
  {
    var value = Tag.FindAttribute("value");

    if (value != null)
    {
      Value = Parameter.Parse(value.Value);
    }
    else
    {
      Value = string.Empty;
    }

    var storage = Tag.FindAttribute("storage");
    if (storage != null)
    {
      mStorage = TemplateRoot.Instance.FindTemplate<TemplateStorage>(storage.Value);
      if (mStorage.HasKey(name))
      {
        Value = mStorage.GetValue(name);
      }
    }

    var min = Tag.FindAttribute("min");
    if (min != null)
    {
      mMin = min.Value.AsFloat();
    }

    var max = Tag.FindAttribute("max");
    if (max != null)
    {
      mMax = max.Value.AsFloat();
    }
  }

  /// <summary>
  /// The game object's name, which is also the storage key.
  /// </summary>
  public string Name { get { return gameObject.name; } }
  public object Value { get { return mParameter.Value; } set { SetValue(value); } }
    
  public bool IsString { get { return mParameter.IsString; } }
  public bool IsInteger { get { return mParameter.IsInteger; } }
  public bool IsFloat { get { return mParameter.IsFloat; } }
  public bool IsBoolean { get { return mParameter.IsBoolean; } }

  public string ValueAsString { get { return mParameter.ValueAsString; } }
  public int ValueAsInteger { get { return mParameter.ValueAsInteger; } }
  public float ValueAsFloat { get { return mParameter.ValueAsFloat; } }
  public bool ValueAsBoolean { get { return mParameter.ValueAsBoolean; } }

  public event OnChangeParameterEvent OnChange;

  /////////////////
  // Methods
  /////////////////

  public override bool Equals(object obj)
  {
    // Delegates to the wrapped value, and SetValue relies on the same comparison to skip writes
    // that change nothing.
    return mParameter.Equals(obj);
  }

  public override int GetHashCode()
  {
    return mParameter.GetHashCode();
  }

  ///////////////////
  // Private methods
  ///////////////////

  private void SetValue(object value)
  {
    // An unchanged value raises no event and writes nothing to storage.
    if (mParameter.Equals(value)) return;

    if (value is int)
    {
      // Bounds are cast to int and reaching one counts: with max 9.7, both 12 and 9 become 9.
      if (mMax != null && (int)value >= (int)mMax)
      {
        mParameter.Value = (int)mMax;
      }
      else if (mMin != null && (int)value <= (int)mMin)
      {
        mParameter.Value = (int)mMin;
      }
      else
      {
        mParameter.Value = value;
      }
    }
    else if (value is float)
    {
      if (mMax != null && (float)value >= mMax)
      {
        mParameter.Value = mMax;
      }
      else if (mMin != null && (float)value <= mMin)
      {
        mParameter.Value = mMin;
      }
      else
      {
        mParameter.Value = value;
      }
    }
    else
    {
      // Strings, booleans and other types are stored without clamping.
      mParameter.Value = value;
    }

    // Listeners run before the storage write.
    SentOnChange();

    SaveValueToStorage();
  }

  private void SentOnChange()
  {
    if (OnChange != null) OnChange(this);
  }

  private void SaveValueToStorage()
  {
    if (mStorage != null)
    {
      mStorage.SetValue(name, Value);
    }
  }
}
