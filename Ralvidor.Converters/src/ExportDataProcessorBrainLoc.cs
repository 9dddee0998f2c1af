using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Converters.BrainLoc;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

namespace Ralvidor.Converters
{
	/// <summary>
	/// Writes the EEG and polygraphic channels (at least four) as one BrainLoc data block: the
	/// file definition (header, electrodes, channels, code page), then the samples frame by frame,
	/// one Single (µV) a channel. The block's size in bytes must fit an Int32.
	/// </summary>
	public class ExportDataProcessorBrainLoc : ExportDataProcessorBase
	{
		private const int MinChannelCount = 4;

		private List<Wrapper> included;
		private List<float[]> frames = new List<float[]>();

		public ExportDataProcessorBrainLoc(string FileName,
		                                   Session session,
		                                   ExportTypeParametersBase export_parameters,
		                                   GARLARADocument garlaraDoc)
			: base(FileName, session, export_parameters, garlaraDoc)
		{
		}

		public override bool PreProcessData(bool StandardMode)
		{
			included = new List<Wrapper>();
			foreach (Wrapper W in ProcessWrappersList)
			{
				UTID type = UIDDefaultsEx.GetType(W.channel_.UID);
				if (type == UTID.Eeg || type == UTID.Poly)
					included.Add(W);
			}
			if (included.Count < MinChannelCount)
			{
				ErrorCode = EEG9ErrorCode.BRAINLOC_SELECT4_CHANNELS_FOR_EXPORT;
				return false;
			}
			return true;
		}

		protected override bool WriteData(TickInterval interval)
		{
			if ((frames.Count + interval.Length) * included.Count * sizeof(float) > int.MaxValue)
			{
				ErrorCode = EEG9ErrorCode.BRAINLOC_DATABLOCK_TOO_LARGE;
				return false;
			}
			for (long i = 0; i < interval.Length; i++)
			{
				float[] frame = new float[included.Count];
				for (int c = 0; c < included.Count; c++)
				{
					var box = included[c].GetDataBox();
					if (box != null)
						frame[c] = box.union.data_float[i];
				}
				frames.Add(frame);
			}
			return true;
		}

		public override unsafe bool PostProcessData()
		{
			BrainLocFileDef def = new BrainLocFileDef();
			def.Header.ElectrodeCount = included.Count;
			def.Header.ChannelCount = included.Count;
			def.Header.SampleCount = frames.Count;
			def.Header.SamplingFrequency = (float)SamplingFrequency;
			for (int c = 0; c < included.Count; c++)
			{
				BrainLocElectrode electrode = new BrainLocElectrode();
				FixedBuffers.WriteCPPString(electrode.Name, UIDDefaultsEx.GetDefaultUIDName(included[c].channel_.UID, 0), 8, Encoding.ASCII);
				def.Electrodes.Add(electrode);
				def.Channels.Add(new BrainLocChannel { ElectrodeIndex = c });
			}
			def.Codepage.CodePage = Encoding.ASCII.CodePage;
			def.Serialize(stream);

			BinaryWriter writer = new BinaryWriter(stream);
			foreach (float[] frame in frames)
				foreach (float value in frame)
					writer.Write(value);
			writer.Flush();
			return true;
		}
	}
}
