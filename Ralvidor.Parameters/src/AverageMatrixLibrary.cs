using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
    /// <summary>
    /// Library of average reference matrices.
    /// </summary>
    public class AverageMatrixLibrary : LibraryBase<AverageMatrix>
    {
        public AverageMatrixLibrary()
        {
            Version = 100;
            OrderFileEnabled = true;
        }
    }
}
