namespace FarmFury
{
    /// <summary>
    /// What a special ability is paid with.
    /// </summary>
    public enum AbilityCostType
    {
        Money,
        Quantity,
        Time
    }
}
