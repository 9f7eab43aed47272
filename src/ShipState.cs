/// <summary>
/// Five states; Init is 0, the value an unset field of this type holds.
/// </summary>
public enum ShipState
{
    Init,
    GoToNode,
    CreateHunter,
    Rotate,
    GoTostart,
}
