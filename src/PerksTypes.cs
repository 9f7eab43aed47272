/// <summary>
/// Generic is 0, the default of PerkGeneric's type.
/// </summary>
public enum PerksTypes
{
    Generic,
    // The area perks (SlowDown, Phone) start on their tap as generic ones: PerkGeneric.Wait activates only Generic.
    Area = Generic,
    Target,
}
