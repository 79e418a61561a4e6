namespace FarmFury
{
    /// <summary>
    /// Keys of the sound effects in SoundManager.
    /// </summary>
    public enum SEType
    {
        UnitExplosion,
        UnitDeath,
        Select,
        OfficeExplosion,
        FactoryExplosion,
        Upgrade,
        Build,
        CountDown,
        Go,
        Beep,
        MenuMove,
        MenuSelect,
        MenuCancel,
        CharaSelect,
        CharaSelectMove
    }
}
