namespace Ralvidor.Parameters
{
    /// <summary>Service IDs of the gradient scales the library makes itself.</summary>
    public static class ServiceGradientScaleID
    {
        public const string Default = "default";
    }
}
