namespace Ralvidor.CommonData
{
    /// <summary>
    /// Identifies a montage (commutation profile).
    /// </summary>
    public enum CommutationProfileCode
    {
        None = 0,
        ActiveByDefault = 1,
    }
}
