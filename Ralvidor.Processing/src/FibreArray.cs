using System;
using System.ComponentModel;
using System.Collections;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
namespace Ralvidor.Processing
{
    /// <summary>
    /// Defines 2D array mode. It defines how the two dimensional array will be stored.
    /// </summary>
    public enum FibreArrayMode
    {
        /// <summary>
        /// Indexes of both array coordinates range in the same limit, but array size is reduces dige to omitting cells where x > y.
        /// </summary>
        Triangle,
        /// <summary>
        ///  Just squared matrix
        /// </summary>
        Square,
        /// <summary>
        /// Uses both array coordinates as single index
        /// </summary>
        Linear
    }

    /// <summary>
    /// Two dimensional structure for storing pair of fibres for each combination of electrodes
    /// </summary>
    public class FibreArray:
        ICloneable, IEnumerable
    {
        /// <summary>
        /// Container for two dimensional array of Fibre
        /// </summary>
        private Fibre[] _fibre;

        /// <summary>
        /// This mode defines how the array will be transformed to single dimensional array
        /// </summary>
        private FibreArrayMode mode;
        public FibreArrayMode Mode { get { return mode;}
            private set { mode = value; } }
        
        /// <summary>
        /// Length of array
        /// </summary>
        private int size;
        /// <summary>
        /// Sets the size of fibre array.
        /// May have different semantics dependently on Mode
        /// </summary>
        public int BaseSize {
            get { return size; }
            set
            {
                size = value;
                // The triangle offset table depends on size, so it is rebuilt on every resize in
                // that mode.
                if (mode == FibreArrayMode.Triangle)
                    ComputeAddentials();
            }
        }
        private int length;

        public int Length
        {
            get { return length; }
        }

        public int ComplexSize
        {
            get
            {
                switch (mode)
                {
                    case FibreArrayMode.Linear:
                        return size;
                    case FibreArrayMode.Square:
                        return size*size;
                    case FibreArrayMode.Triangle:
                        // A[size-1] = 0+1+...+(size-1), so the total is size(size+1)/2; for
                        // example size 4 gives 6 + 4 = 10 cells, diagonal included.
                        return size > 0 ? A[size-1]+size : 0;
                    default:
                        return size;

                }
            }
        }

        private void ComputeAddentials()
        {
            // A[i] = i(i+1)/2, the start of row i in the packed triangle.
            A = new int[size];
            int summ = 0;
            for (int i = 0; i < size; i++)
            {
                summ += i;
                A[i] = summ;
            }
        }
        [DefaultValue(0)]
        public int SamplingFrequency { get; set; }


        private int[] A;

        public int GetFibreIndex(int x, int y)
        {
            switch (mode)
            {
                case FibreArrayMode.Linear:
                    // In linear mode y is ignored.
                    return x;
                case FibreArrayMode.Square:
                    return y * size + x;
                case FibreArrayMode.Triangle:
                    // The order of x and y does not matter: (x,y) and (y,x) share one cell.
                    if (x > y) return A[x] + y;
                    else return A[y] + x;
                default:
                    return x;
            }
        }

        public int GetFibreIndex(int x)
        {
            return GetFibreIndex(x, x);
        }

        public Fibre GetFibre(int x, int y)
        {
            int ndx = GetFibreIndex(x, y);
            return _fibre[ndx];
        }

        public Fibre GetFibre(int x)
        {
            return GetFibre(x, x);
        }

        private const int FractionExtenderDefault = 1000; //  Default value of this parameter

        public void SetFibreParameters(int Index, int Fractions, int Length, double Density, int FractionExtender = FractionExtenderDefault)
        {
            _fibre[Index].SetParameters(Fractions, Length, Density, FractionExtender);
            // Length tracks the largest fibre length ever set and never shrinks.
            if (Length > length)
                length = Length;            
        }

        public void CreateFibres(int BaseSize)
        {
            this.BaseSize = BaseSize;
            // A size of 0 leaves _fibre null, so the indexer and Clear have to handle that.
            if (ComplexSize == 0)
            {
                _fibre = null;
                return;
            }
            _fibre = new Fibre[ComplexSize];
            for (int i = 0; i < ComplexSize; i++)
            {
                _fibre[i] = new Fibre();
            }
        }

        public void Clear()
        {
            if(_fibre==null)
                return;
            if (_fibre.Length == 0)
                return;
            foreach (var fibre in _fibre)
            {
                fibre.Clear();
            }

        }

        public FibreArray(int Size, FibreArrayMode Mode)
        {
            this.Mode = Mode;

            this.CreateFibres(Size);
        }

        public Fibre this[int LinearIndex]
        {
            get
            {
                // Out-of-range reads return null, while the setter throws instead.
                if (_fibre != null && LinearIndex >= 0 && LinearIndex < _fibre.Length)
                    return _fibre[LinearIndex];
                else
                    return null;
            }
            set
            {
                _fibre[LinearIndex] = value;
            }
        }

        public object Clone()
        {
            // MemberwiseClone shares the arrays, so both are copied again so the clone can change
            // independently.
            FibreArray result = this.MemberwiseClone() as FibreArray;
            if (A != null)
            {
                result.A = new int[this.A.Length];
                A.CopyTo(result.A, 0);
            }
            if (_fibre != null)
            {
                result._fibre=new Fibre[_fibre.Length];
                for (int i = 0; i < result._fibre.Length; i++)
                {
                    result._fibre[i]=(Fibre)_fibre[i].Clone();
                }
            }
            return result;
        }

        public IEnumerator GetEnumerator()
        {            
            if(_fibre!=null)
                return _fibre.GetEnumerator();
            else
                return new Fibre[0].GetEnumerator();
        }
    }
}
