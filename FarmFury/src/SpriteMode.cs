namespace FarmFury
{
    /// <summary>
    /// The particle texture an effect is made with. SmallDot is the texture EffectManager starts with.
    /// </summary>
    public enum SpriteMode
    {
        SmallDot,
        LargeDot,
        VerticalRectangle,
        HorizontalRectangle,
        noGradientDot,
        Star
    }
}
