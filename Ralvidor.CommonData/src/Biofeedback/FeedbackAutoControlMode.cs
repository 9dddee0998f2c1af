namespace Ralvidor.CommonData.Biofeedback
{
    /// <summary>
    /// How the feedback edge and calibration follow the signal: Auto recalibrates the bounds,
    /// Adaptive (FixedEdge) keeps the edge a bias above the recent mean, MainGaugeAbsoluteValue
    /// keeps the edge the operator set.
    /// </summary>
    public enum FeedbackAutoControlMode
    {
        None = 0,
        Auto = 1,
        Adaptive = 2,
        FixedEdge = Adaptive,
        MainGaugeAbsoluteValue = 3,
    }
}
