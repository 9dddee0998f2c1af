using System;
using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor
{
	/// <summary>
	/// Cyclic data matrix, attached to the source.
	/// </summary>
	public class CyclicDataMatrix<T> : HostedDataMatrix<T>
		where T : struct, IComparable
	{
		
		public CyclicDataMatrix(int Rows, long Cols)
			: base(Rows, Cols)
		{ }
		
		public CyclicDataMatrix(DataSource HostDataSource)
			: base(HostDataSource)
		{ }
		
		public CyclicDataMatrix() : base()
		{
			
		}

		/// <summary>
		/// Creates iterator.
		/// </summary>
		/// <returns>The iterator.</returns>
		public CyclicDataMatrixIterator<T> CreateIterator(int row)
		{
			return new CyclicDataMatrixIterator<T>(row, this);
		}

		/// <summary>
		/// Creates iterator.
		/// </summary>
		/// <returns>The iterator.</returns>
		/// <param name="row">Row.</param>
		/// <param name="start_column">Start column.</param>
		/// <param name="end_column">End column.</param>
		public CyclicDataMatrixIterator<T> CreateIterator(int row, long start_column, long end_column)
		{
			return new CyclicDataMatrixIterator<T>(row, this, start_column, end_column);
		}
		
		/// <summary>
		/// Gets the data by row and tick universal.
		/// </summary>
		/// <returns>The data by row and tick universal.</returns>
		/// <param name="DataIndex">Row.</param>
		/// <param name="Tick">Column.</param>
		public T GetBoundDataImplicit(int DataIndex, long Tick,
		                     DataReadMode ReadMode = DataReadMode.DrawDetectDirection)
		{
			// data index is supposed to be an data entry index (by row)
			if (Tick < SafeBoundTickStart || Tick >= SafeBoundTickStop)
				if (!ReadNewData(Tick, ReadMode))
					return default(T);
	
			// Storage is column-major and circular: column = Tick % Cols, and each column holds
			// Rows values. With Rows 4, Cols 100, Tick 250 and row 1, the index is 50*4+1 = 201.
			var icol =  (int)(Tick % Cols);

			var index = icol * (int)Rows;

			return data[index + DataIndex];
		}
		
		/// <summary>
		/// Sets the data by row and tick universal.
		/// </summary>
		/// <param name="DataIndex">Row.</param>
		/// <param name="Tick">Tick index.</param>
		/// <param name="Value">Value.</param>
		public void SetDataImplicit(int DataIndex, long Tick, T Value)
		{
			// Writes outside TickStart..TickStop are silently dropped.
			if(Tick < TickStart || Tick >= TickStop)
				return;

			var icol = (int)(Tick % Cols);

			var index = icol * (int)Rows;

			data[index +DataIndex] = Value;
		}

	
	}
}
