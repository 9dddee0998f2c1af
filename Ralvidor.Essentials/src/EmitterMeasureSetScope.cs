/*
 * Byte bit flags; PlusMinus, SpreadFir and StDev alias Spread, Fir and SqrSum.
 */
namespace Ralvidor.Essentials {
	public enum EmitterMeasureSetScope : byte { None = 0, Count = 1, Spread = 2, Sum = 4, Fir = 8, SqrSum = 64, All = 0xff, PlusMinus = Spread, SpreadFir = Fir, StDev = SqrSum }

}
