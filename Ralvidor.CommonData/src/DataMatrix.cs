using System;

namespace Ralvidor.CommonData
{
    /// <summary>A data matrix holding its samples in one array, Rows values a tick.</summary>
    public class DataMatrix<T> : DataMatrixBase where T : struct, IComparable
    {
        public T[] data;

        public DataMatrix()
        {
        }

        public DataMatrix(int Rows, long Cols)
        {
            SetDimensions(Rows, Cols);
        }

        public override void SetDimensions(int rows, long cols)
        {
            base.SetDimensions(rows, cols);
            data = new T[rows * cols];
        }

        public override void Destroy()
        {
            base.Destroy();
            data = null;
        }
    }
}
