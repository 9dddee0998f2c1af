namespace Ralvidor.Parameters
{
    /// <summary>Service IDs of the average matrixes the library makes itself.</summary>
    public static class ServiceAverageMatrixID
    {
        public const string Empty = "empty";
    }
}
