/// <summary>
/// Called by PoolManager once on each newly pooled object.
/// </summary>
public interface IInit
{
    void Init();
}
