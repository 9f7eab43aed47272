/// <summary>
/// Four helicopter phases: an Init value, then Down, Drop and Up.
/// </summary>
public enum HelicopterStates
{
    Init,
    Down,
    Drop,
    Up,
}
