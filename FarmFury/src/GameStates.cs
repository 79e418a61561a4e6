namespace FarmFury
{
    /// <summary>
    /// The screens the game state manager switches between.
    /// </summary>
    public enum GameStates
    {
        Play,
        Menu,
        Pause,
        GameOver,
        Transition,
        SplashScreen,
        Tutorial,
        CharacterSelect,
        Arcade
    }
}
