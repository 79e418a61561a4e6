namespace FarmFury
{
    /// <summary>
    /// What an AI player is doing.
    /// </summary>
    public enum AIState
    {
        Idle
    }
}
