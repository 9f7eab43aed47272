/// <summary>
/// Init is the set-up state; NodeFront.SetNormalState moves a node from it, Obstacle or Emersion to Normal.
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
