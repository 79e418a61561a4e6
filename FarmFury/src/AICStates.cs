namespace FarmFury
{
    /// <summary>
    /// Modes of the AI build cursor. Basic is the default.
    /// </summary>
    public enum AICStates
    {
        Basic,
        BalanceRand,
        MouseSingle,
        CowSingle,
        MouseBalanced,
        CowBalanced,
        Error
    }
}
