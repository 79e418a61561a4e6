namespace FarmFury
{
    /// <summary>
    /// Modes of the AI hoover. Basic is the default.
    /// </summary>
    public enum AIHStates
    {
        Basic,
        BalanceRand,
        MouseSingle,
        CowSingle
    }
}
