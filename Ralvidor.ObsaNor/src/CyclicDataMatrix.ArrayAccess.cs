/*
 * Keeps a cyclic sample window as a flat, row-major array of T and hands it out as a newly
 * allocated SubHeight by Cols array of int, short or float. Each Access method copies in one
 * Buffer.BlockCopy when the stored element type matches the one asked for, and otherwise casts
 * element by element. A null data array, or one of any other element type, gives null.
 * IncreaseStorage reads how close the stop sample's column lies to the end of the window, and
 * IsAboutGone how far TickCur has run.
 */
using System;
using System.Windows.Forms;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
namespace Ralvidor.ObsaNor
{
    public class CyclicDataMatrix<T> : DataMatrixBase
    {
        /// <summary>
        /// Only Source is set here; data stays null, so every Access method returns null until it
        /// is filled.
        /// </summary>
        public CyclicDataMatrix(DataSource source)
        {
            Source = source;
        }

        /// <summary>
        /// The result is positive only when the stop column wraps to within MaxDelta of the end.
        /// </summary>
        public int IncreaseStorage(long StopSample)
        {
            int Delta = 0;
            int StopCol = this.CyclicIndex(StopSample, this.Cols);
            // Example: Cols 1000 and MaxDelta 50 give a threshold of 950. StopCol 980 returns 980
            // + 50 - 1000 = 30, while StopCol 950 returns 0.
            if (StopCol > this.Cols - this.MaxDelta)
            {
                Delta = StopCol + this.MaxDelta - this.Cols;
                return Delta;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Scans reset is in semihot state.
        /// </summary>
        public bool IsAboutGone()
        {
            // True once the current tick has reached three quarters of the window width.
            return (TickCur >= this.Cols * 0.75d);
        }

        /// <summary>
        /// Counts only the SubHeight rows, so 8 rows by 500 columns gives 4000.
        /// </summary>
        public override long ElementCount
        {
            get { return this.SubHeight * this.Cols; } //determines WindowSamples property of DataSource
        }

        public override int[,] AccessIntArray()
        {
            if (data == null)
            {
                return null;
            }
            // data must hold at least rows*cols elements, or the loops or block copy below throw.
            int rows = (int)this.SubHeight;
            int cols = (int)this.Cols;
            int[,] result = new int[rows, cols];
            if (data is int[])
            {
                // The byte count uses dataBPS, which must match the size of T for the copy to
                // cover the array.
                Buffer.BlockCopy(data as int[], 0, result, 0, rows * cols * dataBPS);
                return result;
            }
            else if (data is short[])
            {
                short[] arg = (data as short[]);
                // Element (i, j) comes from flat index i*cols+j, so with 500 columns, row 2,
                // column 3 is index 1003.
                for (int i = 0; i < rows; i++) 
                {
                    for (int j = 0; j < cols; j++)
                    {
                        result[i, j] = (int)arg[i * cols + j];
                    }
                }
                return result;
            }
            else if (data is float[])
            {
                float[] arg = (data as float[]);
                for (int i = 0; i < rows; i++)
                {
                    for (int j = 0; j < cols; j++)
                    {
                        // The cast truncates toward zero: 2.9 becomes 2 and -2.9 becomes -2.
                        result[i, j] = (int)arg[i * cols + j];
                    }
                }
                return result;
            }
            // Any other element type falls through to null, as in the two methods below.
            return null;
        }

        public override short[,] AccessShortArray()
        {
            if (data == null)
            {
                return null;
            }
            int rows = (int)this.SubHeight;
            int cols = (int)this.Cols;
            short[,] result = new short[rows, cols];
            if (data is int[])
            {
                int[] arg = (data as int[]);
                for (int i = 0; i < rows; i++)
                {
                    for (int j = 0; j < cols; j++)
                    {
                        // In an unchecked context narrowing keeps the low 16 bits, so 70000
                        // becomes 4464.
                        result[i, j] = (short)arg[i * cols + j];
                    }
                }
                return result;
            }
            else if (data is short[])
            {
                // With the same element type this is one block copy, again sized rows*cols*dataBPS
                // bytes.
                Buffer.BlockCopy(data as short[], 0, result, 0, rows * cols * dataBPS);
                return result;
            }
            else if (data is float[])
            {
                float[] arg = (data as float[]);
                for (int i = 0; i < rows; i++)
                {
                    for (int j = 0; j < cols; j++)
                    {
                        result[i, j] = (short)arg[i * cols + j];
                    }
                }
                return result;
            }
            return null;

        }

        public override float[,] AccessFloatArray()
        {
            if (data == null)
            {
                return null;
            }
            int rows = (int)this.SubHeight;
            int cols = (int)this.Cols;
            float[,] result = new float[rows, cols];
            if (data is int[])
            {
                int[] arg = (data as int[]);
                for (int i = 0; i < rows; i++)
                {
                    for (int j = 0; j < cols; j++)
                    {
                        // A float holds 24 significant bits, so an int like 16777217 becomes
                        // 16777216.
                        result[i, j] = (float)arg[i * cols + j];
                    }
                }
                return result;
            }
            else if (data is short[])
            {
                short[] arg = (data as short[]);
                for (int i = 0; i < rows; i++)
                {
                    for (int j = 0; j < cols; j++)
                    {
                        result[i, j] = (float)arg[i * cols + j];
                    }
                }
                return result;
            }
            else if (data is float[])
            {
                Buffer.BlockCopy(data as float[], 0, result, 0, rows * cols * dataBPS);
                return result;
            }
            return null;
        }

        /// <summary>
        /// These three overrides only forward to the base class.
        /// </summary>
        public override void SetDimensions(int initialHeight, long initialWidth)
        { base.SetDimensions(initialHeight, initialWidth); }
        public override void SetSubHeight(int newSubHeight)
        { base.SetSubHeight(newSubHeight); }
        public override void SetMaxDelta()
        { base.SetMaxDelta(); }

        public override void SetTickCount(long newTickCount)
        { throw new Exception("Not implemented yet"); }


        /// <summary>
        /// Its runtime array type, int[], short[] or float[], picks the branch in every Access
        /// method.
        /// </summary>
        public T[] data;
    }
}
