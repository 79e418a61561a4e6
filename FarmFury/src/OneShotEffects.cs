namespace FarmFury
{
    /// <summary>
    /// Bursts that spawn all their particles at once.
    /// </summary>
    public enum OneShotEffects
    {
        FireWork,
        FireWork3D
    }
}
