/// <summary>
/// Init must stay 0: NodeFront.SetNormalState tests the state against 0.
/// </summary>
public enum NodeStates
{
    Init,
    Normal,
    Emersion,
    Obstacle,
    Destroing,
    Destroyed,
}
