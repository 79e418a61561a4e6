namespace FarmFury
{
    /// <summary>
    /// Who plays the match. Single is the default.
    /// </summary>
    public enum GameMode
    {
        Single,
        Two,
        AIs,
        Arcade
    }
}
