namespace FarmFury
{
    /// <summary>
    /// The six characters, numbered as their art and GameManager.CharacterNames; Size is the count and means no character.
    /// </summary>
    public enum CharacterType
    {
        Heal = 0,
        Speed = 1,
        Main = 2,
        Decoy = 3,
        FireWall = 4,
        Ninja = 5,
        Size = 6,
        Healer = Heal
    }
}
