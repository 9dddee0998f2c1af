using System;
using System.IO;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

namespace Ralvidor.Converters
{
	/// <summary>
	/// Writes the samples as they stand in the document, with no header: for each segment, channel
	/// after channel, that channel's samples of the segment in their stored type (Int16, Int32 or
	/// Single, little-endian). The channels are those the export parameters choose.
	/// </summary>
	public class ExportDataProcessorBinary : ExportDataProcessorBase
	{
		private BinaryWriter writer;

		public ExportDataProcessorBinary(string FileName,
		                                 Session session,
		                                 ExportTypeParametersBase export_parameters,
		                                 GARLARADocument garlaraDoc)
			: base(FileName, session, export_parameters, garlaraDoc)
		{
		}

		protected override bool WriteData(TickInterval interval)
		{
			if (writer == null)
				writer = new BinaryWriter(stream);

			foreach (Wrapper wrapper in ProcessWrappersList)
			{
				var sdata = sreader.GetSegmentedDataBuilder(wrapper.channel_.DataSourceID);
				long count = interval.Length;
				if (sdata is SegmentedDataBuilder<short> sb)
				{
					short[] row = sb.segment_data[wrapper.channel_.DataIndex];
					for (long i = 0; i < Math.Min(count, row.Length); i++) writer.Write(row[i]);
				}
				else if (sdata is SegmentedDataBuilder<int> ib)
				{
					int[] row = ib.segment_data[wrapper.channel_.DataIndex];
					for (long i = 0; i < Math.Min(count, row.Length); i++) writer.Write(row[i]);
				}
				else if (sdata is SegmentedDataBuilder<float> fb)
				{
					float[] row = fb.segment_data[wrapper.channel_.DataIndex];
					for (long i = 0; i < Math.Min(count, row.Length); i++) writer.Write(row[i]);
				}
				if (Cancelled)
					return false;
			}
			writer.Flush();
			return true;
		}
	}
}
