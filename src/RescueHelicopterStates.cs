/// <summary>
/// Four states; Init is 0, the value before any is assigned.
/// </summary>
public enum RescueHelicopterStates
{
    Init,
    GoToTrap,
    GoToNode,
    GoAway,
}
