/// <summary>
/// Six slot states; Init is 0, the value before any is assigned.
/// </summary>
public enum PerkSlotState
{
    Init,
    Empty,
    Full,
    Active,
    Using,
    Devastation,
}
