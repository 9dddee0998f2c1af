/*
 * A dense matrix stored row by row, generic over the element type T, where every calculation
 * converts elements to double through the TOperations struct and stores results back with
 * FromDouble. The element-wise operators go through Map and Zip. Products go through Multiply,
 * which can read its left operand transposed without building a transposed copy. Covariance, the
 * Jacobi eigen decomposition, Gram-Schmidt and column normalization build on these and return new
 * matrices, while Copy, SetCol and SetRow write into the existing one.
 */
using System;

namespace Ralvidor.Processing
{
    /// <summary>
    /// A dense matrix, row after row in data (Rows x Cols), with the algebra the ICA solver uses:
    /// products, transposes, covariance, symmetric eigen decomposition and column orthogonalization.
    /// </summary>
    public class MatrixRack<T, TOperations> where TOperations : struct, IMatrixOperations<T>
    {
        /// <summary>
        /// Operations are called on the default value of a struct, so an operations type must work
        /// with no state of its own.
        /// </summary>
        static readonly TOperations ops = default(TOperations);

        public T[] data;
        public int Rows { get; private set; }
        public int Cols { get; private set; }
        public int Size { get { return data.Length; } }

        /// <summary>
        /// Rows * Cols is computed as a long for the array length, while the stored Cols is the int
        /// cast of the argument.
        /// </summary>
        public MatrixRack(int Rows, long Cols)
        {
            this.Rows = Rows;
            this.Cols = (int)Cols;
            data = new T[Rows * Cols];
        }

        /// <summary>
        /// Row-major indexing, so with 3 columns the element (1, 2) sits at index 5.
        /// </summary>
        double Get(int r, int c) { return ops.ToDouble(data[r * Cols + c]); }
        void Set(int r, int c, double v) { data[r * Cols + c] = ops.FromDouble(v); }

        /// <summary>
        /// Map with the identity function serves as a deep copy in Ortogonalize and Normalize.
        /// </summary>
        static MatrixRack<T, TOperations> Map(MatrixRack<T, TOperations> a, Func<double, double> f)
        {
            var m = new MatrixRack<T, TOperations>(a.Rows, a.Cols);
            for (int i = 0; i < a.data.Length; i++) m.data[i] = ops.FromDouble(f(ops.ToDouble(a.data[i])));
            return m;
        }

        static MatrixRack<T, TOperations> Zip(MatrixRack<T, TOperations> a, MatrixRack<T, TOperations> b, Func<double, double, double> f)
        {
            // Zip pairs elements by flat index, so both matrices must have the same shape.
            if (a.Rows != b.Rows || a.Cols != b.Cols) throw new ArgumentException("Matrix sizes differ");
            var m = new MatrixRack<T, TOperations>(a.Rows, a.Cols);
            for (int i = 0; i < a.data.Length; i++) m.data[i] = ops.FromDouble(f(ops.ToDouble(a.data[i]), ops.ToDouble(b.data[i])));
            return m;
        }

        public static MatrixRack<T, TOperations> operator +(MatrixRack<T, TOperations> a, MatrixRack<T, TOperations> b) { return Zip(a, b, (x, y) => x + y); }
        public static MatrixRack<T, TOperations> operator -(MatrixRack<T, TOperations> a, MatrixRack<T, TOperations> b) { return Zip(a, b, (x, y) => x - y); }
        public static MatrixRack<T, TOperations> operator *(MatrixRack<T, TOperations> a, double k) { return Map(a, x => x * k); }
        public static MatrixRack<T, TOperations> operator *(double k, MatrixRack<T, TOperations> a) { return Map(a, x => x * k); }
        public static MatrixRack<T, TOperations> operator /(MatrixRack<T, TOperations> a, double k) { return Map(a, x => x / k); }

        /// <summary>Each element to the power.</summary>
        public static MatrixRack<T, TOperations> operator ^(MatrixRack<T, TOperations> a, int power) { return Map(a, x => Math.Pow(x, power)); }

        public static MatrixRack<T, TOperations> operator *(MatrixRack<T, TOperations> a, MatrixRack<T, TOperations> b)
        {
            return Multiply(a, false, b);
        }

        /// <summary>This matrix (transposed first where Transposed) times b.</summary>
        public MatrixRack<T, TOperations> TransMul(MatrixRack<T, TOperations> b, bool Transposed)
        {
            return Multiply(this, Transposed, b);
        }

        /// <summary>
        /// With transposeA set, a[k, r] is read in place of a[r, k], which gives aᵀ·b without
        /// allocating a transpose. For example, a 3x2 matrix a with a 3x4 matrix b gives a 2x4
        /// result over an inner length of 3.
        /// </summary>
        static MatrixRack<T, TOperations> Multiply(MatrixRack<T, TOperations> a, bool transposeA, MatrixRack<T, TOperations> b)
        {
            int rows = transposeA ? a.Cols : a.Rows, inner = transposeA ? a.Rows : a.Cols;
            if (inner != b.Rows) throw new ArgumentException("Matrix sizes do not chain");
            var m = new MatrixRack<T, TOperations>(rows, b.Cols);
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < b.Cols; c++)
                {
                    double s = 0;
                    for (int k = 0; k < inner; k++) s += (transposeA ? a.Get(k, r) : a.Get(r, k)) * b.Get(k, c);
                    m.Set(r, c, s);
                }
            return m;
        }

        public MatrixRack<T, TOperations> Transpose()
        {
            // The result has Rows columns, so element (r, c) lands at row c, column r, at index c
            // * Rows + r.
            var m = new MatrixRack<T, TOperations>(Cols, Rows);
            for (int r = 0; r < Rows; r++)
                for (int c = 0; c < Cols; c++) m.data[c * Rows + r] = data[r * Cols + c];
            return m;
        }

        public static MatrixRack<T, TOperations> Diagonalize(double[] values)
        {
            // Off-diagonal entries keep default(T).
            var m = new MatrixRack<T, TOperations>(values.Length, values.Length);
            for (int i = 0; i < values.Length; i++) m.Set(i, i, values[i]);
            return m;
        }

        /// <summary>Covariance of the rows (variables) over the columns (samples): X X^T / Cols.</summary>
        public MatrixRack<T, TOperations> Covariance()
        {
            // No row means are subtracted, so this equals the covariance only when each row
            // already has zero mean; a 2x1000 input gives a 2x2 result.
            return Multiply(this, false, Transpose()) / Cols;
        }

        /// <summary>
        /// Eigen decomposition of this symmetric matrix (Jacobi rotations): the eigenvalues into
        /// values, the eigenvectors as the columns of the result.
        /// </summary>
        public MatrixRack<T, TOperations> EigenValueDecomposition(ref double[] values)
        {
            int n = Rows;
            // a works on a double copy of the matrix, and v starts as the identity and collects
            // every rotation.
            double[,] a = new double[n, n], v = new double[n, n];
            for (int r = 0; r < n; r++)
            {
                v[r, r] = 1;
                for (int c = 0; c < n; c++) a[r, c] = Get(r, c);
            }
            // The loop runs at most 100 sweeps and stops early once the sum of squares above the
            // diagonal drops below 1e-22.
            for (int sweep = 0; sweep < 100; sweep++)
            {
                double off = 0;
                for (int p = 0; p < n; p++)
                    for (int q = p + 1; q < n; q++) off += a[p, q] * a[p, q];
                if (off < 1e-22) break;
                for (int p = 0; p < n; p++)
                    for (int q = p + 1; q < n; q++)
                    {
                        if (a[p, q] == 0) continue;
                        // t is the tangent of the rotation angle that zeroes a[p, q]; when theta
                        // is 0 the sign is taken as 1, so t = 1 and the rotation is 45 degrees.
                        double theta = (a[q, q] - a[p, p]) / (2 * a[p, q]);
                        double t = Math.Sign(theta == 0 ? 1 : theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
                        double cos = 1 / Math.Sqrt(t * t + 1), sin = t * cos;
                        // The same rotation is applied to the columns and then the rows of a,
                        // which keeps it symmetric, and to the columns of v.
                        for (int k = 0; k < n; k++)
                        {
                            double akp = a[k, p], akq = a[k, q];
                            a[k, p] = cos * akp - sin * akq;
                            a[k, q] = sin * akp + cos * akq;
                        }
                        for (int k = 0; k < n; k++)
                        {
                            double apk = a[p, k], aqk = a[q, k];
                            a[p, k] = cos * apk - sin * aqk;
                            a[q, k] = sin * apk + cos * aqk;
                        }
                        for (int k = 0; k < n; k++)
                        {
                            double vkp = v[k, p], vkq = v[k, q];
                            v[k, p] = cos * vkp - sin * vkq;
                            v[k, q] = sin * vkp + cos * vkq;
                        }
                    }
            }
            // Eigenvalues are read off the diagonal in index order without sorting, so values[i]
            // pairs with column i of the result.
            values = new double[n];
            var result = new MatrixRack<T, TOperations>(n, n);
            for (int i = 0; i < n; i++)
            {
                values[i] = a[i, i];
                for (int k = 0; k < n; k++) result.Set(k, i, v[k, i]);
            }
            return result;
        }

        /// <summary>Gram-Schmidt over the columns: each column made orthogonal to the ones before it.</summary>
        public MatrixRack<T, TOperations> Ortogonalize()
        {
            var m = Map(this, x => x);
            // Each projection uses column c as already reduced by the earlier columns. For
            // example, columns (1,0) and (1,1) give dot 1 and norm 1, so the second becomes (0,1).
            // Columns are not rescaled here, and a zero column p is skipped.
            for (int c = 0; c < Cols; c++)
                for (int p = 0; p < c; p++)
                {
                    double dot = 0, norm = 0;
                    for (int r = 0; r < Rows; r++) { dot += m.Get(r, c) * m.Get(r, p); norm += m.Get(r, p) * m.Get(r, p); }
                    if (norm == 0) continue;
                    for (int r = 0; r < Rows; r++) m.Set(r, c, m.Get(r, c) - dot / norm * m.Get(r, p));
                }
            return m;
        }

        /// <summary>Each column scaled to unit length (zero columns stay).</summary>
        public MatrixRack<T, TOperations> Normalize()
        {
            // A column (3, 4) has norm 5 and becomes (0.6, 0.8).
            var m = Map(this, x => x);
            for (int c = 0; c < Cols; c++)
            {
                double norm = 0;
                for (int r = 0; r < Rows; r++) norm += m.Get(r, c) * m.Get(r, c);
                norm = Math.Sqrt(norm);
                if (norm == 0) continue;
                for (int r = 0; r < Rows; r++) m.Set(r, c, m.Get(r, c) / norm);
            }
            return m;
        }

        public void Copy(MatrixRack<T, TOperations> Source)
        {
            // Copies as many elements as the shorter array holds and leaves Rows and Cols
            // unchanged, so flat order decides where the values land.
            Array.Copy(Source.data, data, Math.Min(data.Length, Source.data.Length));
        }

        public void SetCol(int Col, T[] Values)
        {
            // Values must hold at least Rows elements, one per row of column Col.
            for (int r = 0; r < Rows; r++) data[r * Cols + Col] = Values[r];
        }

        public void SetRow(int Row, T[] Values)
        {
            // Copies Cols elements from the start of Values into the row's contiguous block, which
            // starts at Row * Cols.
            Array.Copy(Values, 0, data, Row * Cols, Cols);
        }
    }
}
