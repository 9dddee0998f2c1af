namespace Ralvidor.Processing
{
    /// <summary>How a MatrixRack's element type converts to and from double, in which the matrix computes.</summary>
    public interface IMatrixOperations<T>
    {
        T FromDouble(double Value);
        double ToDouble(T Value);
    }
}
