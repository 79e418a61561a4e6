namespace FarmFury
{
    /// <summary>
    /// The side bar buttons; the first four have the same numbers as GhostType.
    /// </summary>
    public enum ButtonType
    {
        CowFactory,
        MouseFactory,
        Upgrade,
        Special,
        All,
        None
    }
}
