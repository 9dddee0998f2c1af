using Ralvidor.Essentials;
using Ralvidor.Win32API;

namespace Ralvidor.ObsaNor
{
	/// <summary>Перечень режимов работы декодера.</summary>
	public enum MatrixDataType
	{
		none=0,
		/// <summary>
		/// The values are not sequential flags, so compare with equality only.
		/// </summary>
		shorts=2,
		ints=4,
		floats=10,

		// names other parts use
		SHORT=shorts,
		Short=shorts,
		INT=ints,
		Int=ints,
		Float=floats,
		Int16=shorts,
		Int32=ints,
		CyclicInteger=ints,
		Float1d=floats,
		CyclicFloat=floats,
		CyclicDataMatrixFloat=floats,
	}
}
