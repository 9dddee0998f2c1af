/*
 * Walks one row of a CyclicDataMatrix over a column range that may wrap past the last column back
 * to column zero, reading or writing the cell at each step. The constructor reduces both ends
 * modulo the column count. Reset loads a countdown from GetTotalSamples and parks the position one
 * column before the start. Each MoveNext spends one unit of the countdown and advances the column
 * with wraparound, so MoveNext must be called once before Current or WriteAtCurrentPos is used.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Ralvidor.ObsaNor
{
    /// <summary>
    /// The iterator class for CyclicDataMatrix
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CyclicDataMatrixIterator<T> : IIterator<T> where T : struct, System.IComparable
    {


        private long current_tick;
        private long iterated_samples;
        private CyclicDataMatrix<T> source_matrix;
        private int source_row;
        private long start_column, end_column;

        /// <summary>
        /// Iterates over the matrix's own TickStart to TickStop range.
        /// </summary>
        public CyclicDataMatrixIterator(int row, CyclicDataMatrix<T> source_matrix)
            : this(row, source_matrix, source_matrix.TickStart, source_matrix.TickStop)
        {
        }

        public CyclicDataMatrixIterator(int row, CyclicDataMatrix<T> source_matrix, long start_column, long end_column)
        {
            this.current_tick = -1;
            this.iterated_samples = -1;
            this.source_row = -1;
            this.start_column = start_column % source_matrix.Cols;
            this.end_column = end_column % source_matrix.Cols;
            // When the span is a nonzero multiple of Cols, both reduced ends coincide, so the end
            // is moved one lap ahead to give Cols samples instead of zero; for Cols 100, start 50
            // and end 150 reduce to 50 and 50, and the end becomes 150, for a total of 100.
            if (end_column > start_column && this.end_column == this.start_column)
                this.end_column = this.start_column + source_matrix.Cols;
            this.source_matrix = source_matrix;
            this.source_row = row;


            Reset();
        }
        /// <summary>
        /// The method returns the number of samples to be enumerated
        /// </summary>
        /// <returns></returns>
        public long GetTotalSamples()
        {
            // In a non-wrapping range the end is exclusive, so start 10 and end 30 give 20
            // samples.
            if (end_column >= start_column)
                return end_column - start_column;

            // A wrapped range counts from start to the last column plus the columns before end:
            // with Cols 100, start 90 and end 10, this gives 10 + 10 = 20.
            var firstHalfSamples = (source_matrix.Cols - start_column);
            return (end_column + firstHalfSamples);
        }
        /// <summary>
        /// The method moves to the next element
        /// </summary>
        /// <returns></returns>
        public bool MoveNext()
        {
            // The countdown is only refilled by Reset, so after the last sample further calls keep
            // returning false.
            if (iterated_samples <= 0)
            {
                

                return false;
            }
            DecrementCounter();
            IncrementCurrentTick();
            
            return true;
        }

        private void DecrementCounter()
        {
            iterated_samples--;
        }

        private void IncrementCurrentTick()
        {
            current_tick++;
            // A single subtraction is enough because the tick grows by exactly one per call.
            if (current_tick >= source_matrix.Cols)
                current_tick -= source_matrix.Cols;
        }

        private T RetriveDataAtCurrentTick()
        {
            var index = GetDataIndex();
            return source_matrix.data[index];
        }

        public void WriteAtCurrentPos(T value)
        {
            var index = GetDataIndex();

            source_matrix.data[index] = value;
        }

        private long GetDataIndex()
        {
            // Cells are laid out column by column: with Rows 4, tick 3 and row 1, the index is
            // 3*4+1 = 13.
            return current_tick * source_matrix.Rows + source_row;
        }
        /// <summary>
        /// The method performs an iterator reset
        /// </summary>
        public void Reset()
        {
            iterated_samples = GetTotalSamples();
            InitCurrentIndex();

        }

        private void InitCurrentIndex()
        {
            // Starting one before start_column makes the first MoveNext land on it; with start 0
            // the tick is -1 and then becomes 0.
            current_tick = start_column - 1;
        }
        /// <summary>
        /// The 'Dispose' interface.
        /// </summary>
        void IDisposable.Dispose()
        {

        }
        /// <summary>
        /// The property returns the current data value
        /// </summary>
        public T Current
        {
            get
            {
                return RetriveDataAtCurrentTick();
            }
        }
        /// <summary>
        /// The property return the current value expessed as a generic object
        /// </summary>
        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }
    }

}
