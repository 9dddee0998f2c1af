/*
 * Detects spikes in the EEG referential channels of the active view and gathers them into one
 * clustered occurrence. CreateProcessWrappersList picks the channels, and CreateProcessData sets
 * up segments, the optional FIR filter and one detection state per channel. ProcessSegment filters
 * each segment and splits it into alternating peaks and troughs whose swing exceeds the
 * sensitivity, storing each extremum as a WaveNode. Each new node triggers CheckNodeSequence,
 * which tests the last five nodes against the wave metric. Channel state carries over between
 * segments, and PostProcessData flushes the rings and merges all spike ticks.
 */
using System;
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Depository = Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using Ralvidor.Win32API;

namespace Ralvidor.Processing
{
	public class SpikeCalculator : OccurrenceDetector
	{
		public Depository.GraphicOccurrence ResultOccurrence { get; private set; } = null;

		public SpikeCalculator(ObsaNor.Session session, SpikeDetectionParameters Params)
			: base(session, Params)
		{
		}
		private SpikeDetectionMethod method;
		private OmniFilteringSpike flt;
		private float fSens = 3f;

		/// <summary>
		/// Per-channel detection state kept across segments: the slope direction (1 rising, -1
		/// falling, 0 before the first swing), the running extremum and its absolute tick, a ring
		/// of recent extrema, the spike ticks found so far and the FIR delay line.
		/// </summary>
		private class ChannelDetectParams
		{
			public int KeyNodeCount { get; private set; }

			private int TotalNodeCount { get; set; }

			public int iSlope;
			public long iExtTic;
			public double fExtValue;

			public bool GlobalStarted = true;	// indicates special case of globally first node point
			public bool LocalStarted = true;	// Indicates a special case of the first node point inside a data block

			/// <summary>
			/// Tick of nodes[3] from the last window that matched; CheckNodeSequence does not test
			/// a window whose nodes[1] has this tick.
			/// </summary>
			public long LastQTick;

			private WaveNode[] Nodes;		// node ringbuffer, dimension: TotalNodeCount
			private int NodePointer;		// Indicates the current(newest) value in the ring, ready to be filled yet

			public List<long> POffsets;		// list of found spike offsets

			public double[] delayline;		// filtering delay line

			/// <summary>
			/// Every slot is filled with a fresh WaveNode, so each slot holds a node before the
			/// first AddNode.
			/// </summary>
			public ChannelDetectParams(int TotalNodeCount = 10, int KeyNodeCount = 5)
			{
				this.TotalNodeCount = TotalNodeCount;
				this.KeyNodeCount = KeyNodeCount;

				Nodes = new WaveNode[TotalNodeCount];
				for (int i = 0; i < TotalNodeCount; i++) { Nodes[i] = new WaveNode(); }

				POffsets = new List<long>();
			}

			/// <summary>
			/// Writes into slot NodePointer mod TotalNodeCount, overwriting the node stored
			/// TotalNodeCount additions ago, then moves on; NodePointer itself keeps growing and is
			/// reduced only by the modulo.
			/// </summary>
			public WaveNode AddNode(long Tick, double fValue)
			{
				int Index = NodePointer % TotalNodeCount;
				Nodes[Index] = new WaveNode(Tick, fValue);
				NodePointer++;
				return Nodes[Index];
			}
			/// <summary>
			/// Moves the pointer without writing, so the window read by GetKeyNodeList slides
			/// forward while its newest slot keeps whatever node was stored there earlier.
			/// </summary>
			public void Advance()
			{
				NodePointer++;
			}
			/// <summary>
			/// Meant to be called right after AddNode, so NodePointer - 2 is the slot before the
			/// newest node. With only one node added the index is -1, because the C# remainder
			/// keeps the sign, and WaveNode.Empty is returned.
			/// </summary>
			public WaveNode GetPreviousNode()
			{
				int Index = (NodePointer - 2) % TotalNodeCount;
				if (Index >= 0 && Index < Nodes.Length)
				{
					return Nodes[Index];
				}
				return WaveNode.Empty;
			}
			public bool NodeArrayValid
			{
				get { return (NodePointer - KeyNodeCount) >= 0; }
			}
			/// <summary>
			/// Copies the KeyNodeCount nodes ending just before NodePointer, oldest first, wrapping
			/// at the ring end: with NodePointer 12, 10 slots and 5 key nodes it reads slots 7, 8,
			/// 9, 0, 1. Before KeyNodeCount nodes exist the array keeps default entries.
			/// </summary>
			public WaveNode[] GetKeyNodeArray()
			{
				WaveNode[] Nodes = new WaveNode[KeyNodeCount];
				int rdp = NodePointer - KeyNodeCount;		// read from this pointer

				if (rdp >= 0)
				{
					rdp = rdp % TotalNodeCount;
					for (int i = 0; i < KeyNodeCount; i++)
					{
						Nodes[i] = this.Nodes[rdp];
						rdp++;
						if (rdp >= TotalNodeCount) rdp = 0;
					}
				}

				return Nodes;
			}
			/// <summary>
			/// Same read as GetKeyNodeArray, but before KeyNodeCount nodes exist the list comes
			/// back empty.
			/// </summary>
			public List<WaveNode> GetKeyNodeList()
			{
				List<WaveNode> Nodes = new List<WaveNode>();
				int rdp = NodePointer - KeyNodeCount;		// read from this pointer

				if (rdp >= 0)
				{
					rdp = rdp % TotalNodeCount;
					for (int i = 0; i < KeyNodeCount; i++)
					{
						Nodes.Add(this.Nodes[rdp]);
						rdp++;
						if (rdp >= TotalNodeCount) rdp = 0;
					}
				}

				return Nodes;
			}

			public void AddPOffset(long Tick)
			{
				POffsets.Add(Tick);
			}

			/// <summary>
			/// A non-positive length leaves delayline null; ProcessSegment filters only when the
			/// FIR order is positive.
			/// </summary>
			public void CreateDelayLine(int Length)
			{
				if (Length > 0)
				{
					delayline = new double[Length];
				}
				else
				{
					delayline = null;
				}
			}

		}
		private List<ChannelDetectParams> ChDetectList;


		/// <summary>
		/// Prepares one run and returns false at the first failing step. ResultOccurrence is
		/// cleared, so it is set only by a later CreateClusteredOccurrence.
		/// </summary>
		public override bool CreateProcessData(List<TickInterval> IntervalList)
		{
			SpikeDetectionParameters SDP = (SpikeDetectionParameters)ActiveParams;
			SDP.Validate();
			method = SDP.GetCurrentMethod();
			method.WaveMetric.SetDetectionParameters(session.Parameters.MasterSamplingFrequency);

			SegmentLength = GetDataSourceWindowSamplesMax((Composite)session.ActiveView, 0);
			SegmentShift = 0;
			SegmentVariableLengthEnabled = true;
			SegmentVariableLengthLastEnabled = true;

			CreateSegmentList(IntervalList, session.Depository.ArtifactList);
			if (CheckSegmentList() == false)
			{
				return false;
			}
			if (InitializeSegmentedDataProcessing((Composite)session.ActiveView, SegmentLength) == false)
			{
				return false;
			}

			SubProcessingsCount = SegmentCount + 1;
			SubProcessingsIterationsCount = 1;

			// Replaces the default of 3 with the sensitivity of the current method.
			fSens = method.Sensivity;
			if (CreateFiltering() == false)
			{
				ErrorCode = EEG9ErrorCode.FIRSPEC_INCORRECT;
				return false;
			}

			// Must follow CreateFiltering, because each channel's delay line is sized by the FIR
			// order of flt.
			CreateChannelDetectArray();

			ResultOccurrence = null;
			return true;
		}

		public override void DestroyProcessData()
		{
			base.DestroyProcessData();
			if (flt != null)
			{
				flt.DestroyAllFilters();
			}
		}

		/// <summary>
		/// A FIR spec is passed only when the method enables FIR and the session has no spec of its
		/// own; otherwise null is passed.
		/// </summary>
		private bool CreateFiltering()
		{
			flt = new OmniFilteringSpike();
			FirSpecification FirSpec = null;
			if (method.FirEnabled && session.Parameters.FirSpec == null)
			{
				FirSpec = method.Fir_Spec;
			}

			return flt.CreateAllFilters(session.Parameters.MasterSamplingFrequency, FirSpec);
		}

		/// <summary>
		/// Builds one detection state per process wrapper and stores its list index in the
		/// wrapper's ProcessorIndex, which is how the later steps find a channel's state. With FIR
		/// order 0 no delay line is made; with no wrappers the list is null and ProcessSegment
		/// returns false.
		/// </summary>
		private void CreateChannelDetectArray()
		{
			int Length = ProcessWrappersList.Count;
			if (Length > 0)
			{
				ChDetectList = new List<ChannelDetectParams>(Length);
			}
			else
			{
				ChDetectList = null;
			}

			int FilterDelayLineOrder = 0;
			if (flt != null)
			{
				FilterDelayLineOrder = flt.GetFIROrder();
			}

			for (int i = 0; i < Length; i++)
			{
				ChannelDetectParams cdp = new ChannelDetectParams(10, 5);
				cdp.CreateDelayLine(FilterDelayLineOrder);
				ChDetectList.Add(cdp);

				ProcessWrappersList[i].ProcessorIndex = i;
			}

		}

		/// <summary>
		/// Wraps each channel with a defined display, EEG referential type, a data index and a data
		/// source. When no wrapper results, the error code separates the case with no qualifying
		/// channel from the case where AddProcessWrapper added none of them.
		/// </summary>
		public override void CreateProcessWrappersList()
		{
			ProcessWrappersList = new List<Wrapper>();
			bool ShowMessages = SpikeCalculator.ShowMessages;
			SpikeDetectionParameters SDP = (SpikeDetectionParameters)ActiveParams;

			int SourceChannelCount = 0;
			foreach (ViewCompositeChannel idxChannel in ((Composite)session.ActiveView).Channels)
			{
				// check channels only
				if (idxChannel.Display == DisplayType.NotDefined || idxChannel.DisplayType == LeadDisplayType.NotDefined)
				{
					continue;	// skip idxChanneland take next one
				}
				if (UIDDefaultsEx.GetType(idxChannel.UID) != UTID.ID_ED_EEG_REFERENTIAL_CHANNEL)
				{
					continue;   // skip non EEG channel
				}
				if (idxChannel.DataIndex == -1)
				{
					continue;	// object not ready
				}
				if (((Composite)session.ActiveView).GetDataSource(idxChannel.DataSourceID) == null)
				{
					continue;  // skip related channel
				}
				SourceChannelCount++;

				AddProcessWrapper(idxChannel, null);
			}

			if (ProcessWrappersList.Count == 0)
			{
				if (SourceChannelCount == 0)
				{
					ErrorCode = EEG9ErrorCode.PROC_NO_CHANNELS;
				}
				else
				{
					ErrorCode = EEG9ErrorCode.PROC_NO_WRAPPED_CHANNELS;
				}
				ErrorMessage = "";
			}

		}

		public override bool PreProcessData(bool StandardMode)
		{
			string ProgressString = GetResourceString("Processing_Progress_Spikes_Detecting_Text");
            FireProgressMeterCommand(ProgressMeterCommand.MC_INFO, 0, ProgressString);
			return true;
		}
		/// <summary>
		/// For each wrapped channel, copies the segment's samples to doubles, filters them in
		/// place, then scans them for extrema. Returns false when there is no detection state or
		/// when cancelled.
		/// </summary>
		protected override bool ProcessSegment(TickInterval interval)
		{
			if (ChDetectList == null) return false;

			bool ShowMessages = SpikeCalculator.ShowMessages;
			SpikeDetectionParameters SDP = (SpikeDetectionParameters)ActiveParams;

			foreach (Wrapper ProcessWrapper in ProcessWrappersList)
			{
				if ((ProcessWrapper.channel_ as ViewCompositeChannel) == null) continue;		// only one variant

				if (ProcessWrapper.ProcessorIndex < 0 || ProcessWrapper.ProcessorIndex > ChDetectList.Count)
					continue;

				ChannelDetectParams CDetParamsCH = ChDetectList[ProcessWrapper.ProcessorIndex];
				ViewCompositeChannel CurrentChannel = ProcessWrapper.channel_ as ViewCompositeChannel;

				// float array
				SegmentedDataBuilder<float> sdb = sreader.GetSegmentedDataBuilder(CurrentChannel.DataSourceID) as SegmentedDataBuilder<float>;
				if (sdb == null)
				{
					if (Cancelled) return false;
					continue;
				}

				// Only the first BlockLength samples are scanned, though the whole array is copied
				// and used for neighbour lookups.
				long BlockLength = Math.Min(interval.Length, sdb.segment_data[CurrentChannel.DataIndex].Length);
				float[] SourceData = sdb.segment_data[CurrentChannel.DataIndex];

				double[] ProcessedData = new double[SourceData.Length];
				//Copy values
				for (int i = 0; i < SourceData.Length; i++)
				{
					ProcessedData[i] = SourceData[i];
				}

				if (flt != null && flt.GetFIROrder() > 0)
				{
					// The channel's delay line is kept between segments and handed to each call.
					flt.ProcessDataFIR(ProcessedData, CDetParamsCH.delayline, 0, BlockLength);
				}

				int _d;
				long rdp = 0;
				// On the first pass of the outer loop the slope left by the previous block is
				// kept, because that block's scan ended without a flip; every later pass follows a
				// flip and reverses the slope.
				CDetParamsCH.LocalStarted = true;
				while (true)
				{
					// Only for the first block ever: slope 0, with the first filtered sample as
					// reference, so the first swing larger than fSens sets the direction.
					if (CDetParamsCH.GlobalStarted)
					{
						CDetParamsCH.iSlope = 0;
						CDetParamsCH.fExtValue = ProcessedData[0];
						CDetParamsCH.GlobalStarted = false;
					}

					if (CDetParamsCH.LocalStarted)
					{
						CDetParamsCH.LocalStarted = false; // disables beeing 'first node in data block' flag
					}
					else
					{
						CDetParamsCH.iSlope = -CDetParamsCH.iSlope;
					}

					bool FlipperFlag = false;	// indicates if from last minimal to current maximal, or vice versa
					double fValue;
					// A flip breaks out before rdp++, so the flipping sample is read again as the
					// first sample of the opposite run. Example with fSens 3 while rising: at
					// extremum 12, sample 9.5 is not below 9 and is ignored, while sample 8 is
					// below 9 and flips; once falling, 8 <= 12 becomes the new minimum.
					do // while (rdp < BlockLength)
					{
						fValue = ProcessedData[rdp];
						if (CDetParamsCH.iSlope == 1)
						{ // inside the rise-part (blue part in the model figure)
							if (fValue >= CDetParamsCH.fExtValue)
							{  // actual value is a new maximum
								CDetParamsCH.iExtTic = rdp + interval.Start; // remember its position
								CDetParamsCH.fExtValue = fValue;
							}
							else if (fValue < (CDetParamsCH.fExtValue - fSens))
							{ // drop greater than 3 micovolts
								FlipperFlag = true;
								break;  // flip the wave
							}
						}

						if (CDetParamsCH.iSlope == -1)
						{ // inside the fall-part (red part in the figure)
							if (fValue <= CDetParamsCH.fExtValue)
							{ // actual value is a new minimum
								CDetParamsCH.iExtTic = rdp + interval.Start; // remember its position
								CDetParamsCH.fExtValue = fValue;
							}
							else if (fValue > (CDetParamsCH.fExtValue + fSens))
 							{ // raise greater than 3 mc
								FlipperFlag = true;
								break;  // flip the wave
							}
						}

						if (CDetParamsCH.iSlope == 0)
						{  // find first extrema
							if (fValue > (CDetParamsCH.fExtValue + fSens))
							{
								CDetParamsCH.iSlope = 1;
								CDetParamsCH.iExtTic = rdp + interval.Start;
								CDetParamsCH.fExtValue = fValue;
							}

							if (fValue < (CDetParamsCH.fExtValue - fSens))
							{
								CDetParamsCH.iSlope = -1;
								CDetParamsCH.iExtTic = rdp + interval.Start;
								CDetParamsCH.fExtValue = fValue;
							}
						}

						rdp++;
					} while (rdp < BlockLength);  // inner while (rdp < BlockLength)

					// No flip means the block ended mid-run; slope and running extremum stay in
					// the channel state for the next segment.
					if (FlipperFlag == false)
					{
						break;	// outer while (true)
					}

					// extrema found, create a node
					WaveNode N = CDetParamsCH.AddNode(CDetParamsCH.iExtTic, CDetParamsCH.fExtValue);
					// Neighbour samples are found by turning absolute ticks back into indexes of
					// this block's array; a neighbour outside the array is left unset.
					WaveNode PN = CDetParamsCH.GetPreviousNode();
					_d = (int)(N.Tick - 1 - interval.Start);
					if (_d >= 0 && _d < ProcessedData.Length) N.PrevValue = ProcessedData[_d];
					_d = (int)(N.Tick + 1 - interval.Start);
					if (_d >= 0 && _d < ProcessedData.Length) N.NextValue = ProcessedData[_d];
					_d = (int)(PN.Tick + 1 - interval.Start);
					if (_d >= 0 && _d < ProcessedData.Length) PN.NextValue = ProcessedData[_d];

					// Each new extremum triggers a check of the latest key-node window.
					CheckNodeSequence(CDetParamsCH, method.WaveMetric);
				} // outer while (true)

				if (Cancelled)
				{
					return false;
				}
			}

			// Invoke progress meter
			FireProgressMeterCommand(ProgressMeterCommand.MC_INVOKE, 0, null);

			if (Cancelled)
			{
				return false;
			}

			if (ShowMessages) Console.WriteLine("SpikeCalc: process segment complete");

			return true;
		}

		/// <summary>
		/// Advancing each ring KeyNodeCount times, with a check after each step, lets the newest
		/// nodes reach position 1 of a window and be tested.
		/// </summary>
		public override bool PostProcessData()
		{
			if (ShowMessages) Console.WriteLine("SpikeCalc: post process data");

			string ProgressString = GetResourceString("Processing_Progress_Spikes_PostProcessing_Text");
            FireProgressMeterCommand(ProgressMeterCommand.MC_INFO, 0, ProgressString);

			SpikeDetectionParameters SDP = (SpikeDetectionParameters)ActiveParams;
			foreach (Wrapper ProcessWrapper in ProcessWrappersList)
			{
				if (ProcessWrapper.channel_ as ViewCompositeChannel == null) continue;		// only one variant

				if (ProcessWrapper.ProcessorIndex < 0 || ProcessWrapper.ProcessorIndex > ChDetectList.Count)
					continue;

				ChannelDetectParams CDetParamsCH = ChDetectList[ProcessWrapper.ProcessorIndex];

				for (int kn = 0; kn < CDetParamsCH.KeyNodeCount; kn++)
				{
					CDetParamsCH.Advance();
					CheckNodeSequence(CDetParamsCH, method.WaveMetric);
					// new end, but shift to extrema
					CDetParamsCH.iSlope = -CDetParamsCH.iSlope;
				}

			}

			// Milliseconds to ticks: 100 ms at 500 Hz gives 100 * 500 / 1000 = 50 ticks.
			int MergeIntervalTicks = CommonProc.FloorDown(((double)SDP.MergeIntervalThresholdMilliseconds * session.Parameters.MasterSamplingFrequency) / 1000.0);

			System.Threading.Thread.Sleep(200);

			CreateClusteredOccurrence(MergeIntervalTicks);

			// Invoke progress meter
			FireProgressMeterCommand(ProgressMeterCommand.MC_INVOKE, 0, null);
			return true;
		}

		/// <summary>
		/// Ticks from all channels are sorted, shifted back by half the FIR order (32 for order 64)
		/// and mapped through the exclude interval list. A single-tick cluster starts when a tick
		/// lies at least MergeIntervalTicks after the head cluster's start; ticks inside that
		/// window add nothing. With 50 ticks and the head at 1000, tick 1030 is merged and tick
		/// 1050 starts a new cluster.
		/// </summary>
		private void CreateClusteredOccurrence(int MergeIntervalTicks)
		{
			Depository.GraphicOccurrence Occ = session.Depository.GetClusteredOccurrence(GlobalOccurrenceType.GOC_FPHASE, UIDDefaults.UID_SD_SPIKE, UIDDefaults.UID_SD_SPIKE, true, true, true);

			List<long> POffsetList = new List<long>();

			foreach (Wrapper ProcessWrapper in ProcessWrappersList)
			{
				if (ProcessWrapper.channel_ as ViewCompositeChannel == null) continue;		// only composite channels

				if (ProcessWrapper.ProcessorIndex < 0 || ProcessWrapper.ProcessorIndex > ChDetectList.Count)
					continue;

				ChannelDetectParams CDetParamsCH = ChDetectList[ProcessWrapper.ProcessorIndex];

				POffsetList.AddRange(CDetParamsCH.POffsets);
			}

			POffsetList.Sort();

			// Apply shift offset by negative value (FIR centre)

			int FilterDelayLineCentre = 0;
			if (flt != null)
			{
				int FilterDelayLineOrder = flt.GetFIROrder();
				if (FilterDelayLineOrder > 0)
				{
					FilterDelayLineCentre = FilterDelayLineOrder / 2;
				}
			}

			Depository.TailCluster head = null;
			foreach (long POffset in POffsetList)
			{
				long POffsetShifted = POffset - FilterDelayLineCentre;
				// Ticks not beyond the FIR centre would become zero or negative and are dropped.
				if (POffsetShifted > 0)
				{
					long ExpandedTick = session.Depository.ExcludeIntervalList.GetExpandedOffset(POffsetShifted, false);

					Depository.TailCluster cluster = null;
					if (head == null || ExpandedTick >= head.ExpandedOffsetStart + MergeIntervalTicks)
					{
						// create new head
						if (cluster == null && ExpandedTick > 0)
						{
							cluster = new Depository.TailCluster(Occ.Tail.Clusters.DefaultClusterID, ExpandedTick, ExpandedTick + 1);
							Occ.Tail.Clusters.Items.Add(cluster);
						}
						// If ExpandedTick is not positive, no cluster is made and head becomes
						// null, so the next tick opens a new cluster.
						head = cluster;
					}
				}
			}

			ResultOccurrence = Occ;
		}

		/// <summary>
		/// Runs only once the ring has advanced at least KeyNodeCount times. The tick of nodes[1]
		/// is recorded when the metric accepts the window and that tick is later than nodes[0],
		/// which fails when the flush brings slots holding older nodes into view.
		/// </summary>
		private void CheckNodeSequence(ChannelDetectParams _chD, SpikeWaveMetric metric)
		{
			if (_chD.NodeArrayValid)
			{
				List<WaveNode> nodes = _chD.GetKeyNodeList();
				long P100Tick = nodes[1].Tick;
				if (P100Tick != _chD.LastQTick && metric.ConformsFast(nodes))
				{
					if (P100Tick > nodes[0].Tick)
					{
						_chD.AddPOffset(P100Tick);
					}
					// Two nodes later this node sits at nodes[1], and that window is not tested.
					_chD.LastQTick = nodes[3].Tick;     // strict condition for 'next metric check trigger'
				}
			}
		}
	}
}
