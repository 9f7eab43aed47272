/// <summary>
/// Seven states; Init is 0, the value an unset field of this type holds.
/// </summary>
public enum VictimStates
{
    Init,
    Normal,
    Run,
    RunToNormal,
    Slow,
    Fall,
    Win,
}
