namespace FarmFury
{
    /// <summary>
    /// Keys of the music in SoundManager.
    /// </summary>
    public enum BGMType
    {
        InGame1,
        Menu,
        CharaSelect
    }
}
