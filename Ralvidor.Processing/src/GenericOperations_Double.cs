namespace Ralvidor.Processing
{
    /// <summary>Element operations of a MatrixRack of doubles.</summary>
    public struct GenericOperations_Double : IMatrixOperations<double>
    {
        public double FromDouble(double Value) { return Value; }
        public double ToDouble(double Value) { return Value; }
    }
}
