/// <summary>
/// Raised by a parameter after its value is assigned.
/// </summary>
public delegate void OnChangeParameterEvent(IParameter parameter);
