/// <summary>
/// Nine hunter phases: Init, movement and call states, three catch stages, Fall, Win.
/// </summary>
public enum HunterStates
{
    Init,
    Normal,
    Slow,
    TelephoneConversation,
    PreCatch,
    Catching,
    Catch,
    Fall,
    Win,
}
