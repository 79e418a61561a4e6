namespace FarmFury
{
    /// <summary>
    /// What a collision object is. Units sit at or below Hoove and push their own side; everything above it ignores its own side.
    /// </summary>
    public enum Identity
    {
        Mouse,
        Cow,
        Hoove,
        Shuriken,
        Factory,
        MouseFactory,
        CowFactory,
        Office,
        Decoy,
        Tower,
        FireWall
    }
}
