namespace FarmFury
{
    /// <summary>
    /// Effects that keep emitting until destroyed.
    /// </summary>
    public enum PersistentEffects
    {
        ParticleFountain
    }
}
