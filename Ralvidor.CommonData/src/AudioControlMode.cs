namespace Ralvidor.CommonData
{
    /// <summary>
    /// How a presenter's sound follows the feedback.
    /// </summary>
    public enum AudioControlMode
    {
        None = 0,
        Effect = 1,
        Fase = Effect,
        Fade = 2,
        Smooth = Fade,
        Distort = 3,
    }
}
