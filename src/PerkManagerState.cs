/// <summary>
/// Init is 0, the default of a fresh component.
/// </summary>
public enum PerkManagerState
{
    Init,
    Show,
    ShowInMarket,
    Stay,
    Hide,
}
