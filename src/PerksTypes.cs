/// <summary>
/// Generic is 0, the default of PerkGeneric's type.
/// </summary>
public enum PerksTypes
{
    Generic,
    Area,
    Target,
}
