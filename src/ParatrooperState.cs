/// <summary>
/// Holds one value, Init, which as 0 is the default of any unset field.
/// </summary>
public enum ParatrooperState
{
    Init,
}
