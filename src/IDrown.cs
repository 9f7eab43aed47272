/// <summary>
/// Called by NodeFront on each object standing on a node that breaks.
/// </summary>
public interface IDrown
{
    void Drown();
}
