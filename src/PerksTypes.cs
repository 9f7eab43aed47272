/// <summary>
/// Generic is 0, the default of PerkGeneric's type. Area is the same value: Phone and SlowDown set
/// Area, and PerkGeneric.Wait starts at once the perks it reads as Generic, which need no target.
/// </summary>
public enum PerksTypes
{
    Generic,
    Area = Generic,
    Target,
}
