/// <summary>
/// Two options; Menu is 0, so an unset field reads Menu.
/// </summary>
public enum StatusOptions
{
    Menu,
    Game,
}
