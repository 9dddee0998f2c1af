/*
 * Holds an array of MeasureSet entries, one per channel, sized when the object is constructed.
 */
using Ralvidor.CommonData;
namespace Ralvidor.Processing
{
	public class MeasureSetDataCut
	{
		public MeasureSet[] Set;
		public MeasureSetDataCut(int ChannelCount) {
			Set = new MeasureSet[ChannelCount];
		}
	}
}
