/// <summary>
/// Cage.SetStateNormal proceeds only from Init.
/// </summary>
public enum CageStates
{
    Init,
    Normal,
    Sink,
    Destroy,
}
