/// <summary>
/// Init must stay 0: Cage.SetStateNormal tests the state against 0.
/// </summary>
public enum CageStates
{
    Init,
    Normal,
    Sink,
    Destroy,
}
