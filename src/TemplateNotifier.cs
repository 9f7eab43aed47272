/*
 * Raises OnNotify with a given parameter, or with a shared default whose name and value are empty
 * strings.
 */
using UnityEngine;

public class TemplateNotifier : TemplateBase
{
  public event OnNotifyEvent OnNotify;
  
  public TemplateNotifier()
  {
  }

  public void Notify()
  {
    if (OnNotify != null) OnNotify(DEFAULT_PARAMETER);
  }

  public void Notify(IParameter parameter)
  {
    if (OnNotify != null) OnNotify(parameter);
  }
  
  private readonly ParameterBase DEFAULT_PARAMETER = new ParameterBase {Name=string.Empty, Value=string.Empty};
}
