namespace FarmFury
{
    /// <summary>
    /// What a ghost places; the same numbers as the first four of ButtonType.
    /// </summary>
    public enum GhostType
    {
        CowFactory,
        MouseFactory,
        Upgrade,
        Special
    }
}
