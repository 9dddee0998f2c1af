namespace Ralvidor.Hardware
{
    /// <summary>
    /// Error codes shared by all device layers; HALErrorCode takes the same values.
    /// </summary>
    public enum BaseErrorCode
    {
        None = 0,
        UserCancel = 1,
    }
}
