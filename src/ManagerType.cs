/// <summary>
/// Holds one value, Target, which as 0 is also the default.
/// </summary>
public enum ManagerType
{
    Target,
}
