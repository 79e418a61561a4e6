namespace FarmFury
{
    /// <summary>
    /// Players, numbered from one (GameManager.GetPlayer subtracts one).
    /// </summary>
    public enum PlayerId
    {
        One = 1,
        Two = 2,
        PlayerOne = One,
        PlayerTwo = Two
    }
}
