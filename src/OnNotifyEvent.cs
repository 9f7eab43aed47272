/// <summary>
/// Raised by TemplateNotifier.
/// </summary>
public delegate void OnNotifyEvent(IParameter parameter);
