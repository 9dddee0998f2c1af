/*
 * Lists matrix element types: only none (0), shorts (2), ints (4) and floats (10) are distinct;
 * every other member aliases one of these, so aliases compare equal.
 */
using Ralvidor.Essentials;
using Ralvidor.Win32API;
using System.Xml.Serialization;

namespace Ralvidor.ObsaNor
{
	/// <summary>Перечень режимов работы декодера.</summary>
	public enum MatrixDataType
	{
		none=0,
		[XmlIgnore] SHORT=shorts,
		shorts=2,
		Short=shorts,
		ints=4,
		floats=10,
		// Names the plot view uses for the same sample types.
		Int32=ints,
		CyclicInteger=ints,
		Float=floats,
		Float1d=floats,
		CyclicFloat=floats,
		CyclicDataMatrixFloat=floats,
		INT=ints,
		Int=ints,
		_int16 = shorts, Integer16 = shorts, INT16Data = shorts,
		_int32 = ints, Integer32 = ints, INT32Data = ints,
		SingleData = floats,
		_16_BIT = shorts, _32_BIT = ints, FLOAT = floats, I2 = shorts, I4c = ints,
		MXtypeShort = shorts, MXtypeInt = ints, MXtypeFloat = floats,
		MatrixElement_16 = shorts, MatrixElement_32 = ints, MatrixElement_FLOAT = floats,
		/// <summary>
		/// Long equals ints and Double equals floats, so parsing either name yields 4 or 10.
		/// </summary>
		ShortType = shorts, Long = ints, Double = floats, DoubleType = floats,
		Int16=shorts, FloatType = floats, SingleFloat = floats,
	}
}
