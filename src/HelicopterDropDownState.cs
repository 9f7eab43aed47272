/// <summary>
/// Helicopter drop-down phases, with Init first and Dropped last in declaration order.
/// </summary>
public enum HelicopterDropDownState
{
    Init,
    Normal,
    Dropping,
    Dropped,
}
