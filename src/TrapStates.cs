/// <summary>
/// Three states; Init is 0, the value before any is assigned.
/// </summary>
public enum TrapStates
{
    Init,
    Move,
    Stop,
}
