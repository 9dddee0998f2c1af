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
		Short = shorts, ShortType = shorts, Long = ints, Double = floats, DoubleType = floats, FloatType = floats, SingleFloat = floats,
	}
}
