/// <summary>
/// Two directions; Forward is 0, so an unset field reads Forward.
/// </summary>
public enum PlayDirection
{
    Forward,
    Backward,
}
