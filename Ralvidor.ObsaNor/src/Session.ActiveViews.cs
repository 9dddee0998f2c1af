/*
 * Fills the session's cyclic input matrices from binary sample storage, rebuilds the set of active
 * views from the view spawn list, and classifies primary/referent lead pairs into LeadJointType
 * flags. ReallocateDataShell drives the rebuild in a fixed order while holding
 * SharedParameters.ProcessLock. Input sources are redeployed and their tick ranges re-ensured
 * before CreateActiveViews runs, and filters, view data and offsets are recomputed after it.
 * CreateActiveViews makes one AdvancedViewComposite per ViewSpawnList entry. The first of these is
 * the primary view: ActiveView returns it, and its collapsed sample count is stored in the session
 * parameters. GetJointType and ConformsCommutationElectrodeSystem are static and work only from
 * their arguments and UIDDefaultsEx lookups.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;

using Microsoft.Win32.SafeHandles;

using Ralvidor.CommonData;
using Ralvidor.Win32API;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

using Ralvidor.CommonData.Composite;

using Ralvidor.Essentials;

namespace Ralvidor.ObsaNor
{
public partial class Session
{
	/// <summary>
	/// Copies remStop - remStart visible samples, starting at remStart, from the source's
	/// BinaryLink into its cyclic matrix. Each loop pass reads one chunk of at most
	/// SamplingFrequency samples, and a chunk never runs into a hidden interval of the exclusion
	/// list. Returns false if any step throws, and true otherwise, including when BinaryLink is
	/// null and nothing is read.
	/// </summary>
	private bool TransferRawData(DataSource inputdatasource, long remStart, long remStop)
	{
		// Cols is used as the number of slots in the ring and Rows as the element count per slot.
		// Both stay 0 when DataType matches none of the three branches, and then no copy loop
		// below runs either.
		Int64 dLines = 0;
		Int64 dRows = 0;
		CyclicDataMatrix<Int16> rawmatrix_s = null;
		CyclicDataMatrix<Int32> rawmatrix_i = null;
		CyclicDataMatrix<Single> rawmatrix_f = null;

		if (inputdatasource.DataType == MatrixDataType.shorts)
		{
			rawmatrix_s = ((CyclicDataMatrix<Int16>) (inputdatasource.AccessMatrix()));
			dLines = rawmatrix_s.Cols;
			dRows = rawmatrix_s.Rows;
		}
		else if (inputdatasource.DataType == MatrixDataType.ints)
		{
			rawmatrix_i = ((CyclicDataMatrix<Int32>)(inputdatasource.AccessMatrix()));
			dLines = rawmatrix_i.Cols;
			dRows = rawmatrix_i.Rows;
		}
		else if (inputdatasource.DataType == MatrixDataType.floats)
		{
			rawmatrix_f = ((CyclicDataMatrix<Single>)(inputdatasource.AccessMatrix()));
			dLines = rawmatrix_f.Cols;
			dRows = rawmatrix_f.Rows;
		}

		long sampleCounter;
		long origSampleCounter;
		long nextInterval;
		long loadSamplesRemaining;
		int bufferMax;

		long totalSamples;

		long totalRead = 0;

		origSampleCounter = 0;
		nextInterval = 0;

		if (inputdatasource.ExcludeIntervalList_Link != null)
		{
			// With an exclusion list, remStart is mapped by GetExpandedOffset to a position in the
			// expanded sample stream, which is where reading begins.
			origSampleCounter = inputdatasource.ExcludeIntervalList_Link.GetExpandedOffset(remStart, false);
		}

		// sampleCounter is the destination position in visible samples and indexes the ring;
		// origSampleCounter is the source position in the stored stream.
		sampleCounter = remStart;

		totalSamples = remStop - remStart;

		bufferMax = inputdatasource.SamplingFrequency;
		int buffersize;

		// The scratch buffer holds one chunk of Lines × BytesPerSample × SamplingFrequency bytes;
		// for example, 32 lines of 2-byte samples at 500 Hz give 32,000 bytes.
		buffersize = ((int)inputdatasource.Lines) * inputdatasource.BytesPerSample * (bufferMax);

		Boolean allocateRawBuffer = true;

		// rawdata is a session field kept between calls and is reallocated only when the required
		// size changes, so transfers from sources with the same layout share one buffer.
		if (rawdata != null)
		{
			if (rawdata.Length == buffersize)
			{
				allocateRawBuffer = false;
			}
		}

		if (allocateRawBuffer)
		{
			rawdata = new byte[buffersize];
		}

		try
		{
			try
			{
				if (inputdatasource.BinaryLink != null)
				{
					inputdatasource.BinaryLink.Open();

					Boolean finish_reach = false;

					do
					{

						// GetFirstOpen moves the position past any hidden interval starting there,
						// and GetFirstHidden finds where the next hidden interval begins, so the
						// chunk read in this pass lies wholly in visible data.
						if (inputdatasource.ExcludeIntervalList_Link != null)
						{
							origSampleCounter = inputdatasource.ExcludeIntervalList_Link.GetFirstOpen(origSampleCounter);
							nextInterval = inputdatasource.ExcludeIntervalList_Link.GetFirstHidden(origSampleCounter);
						}
						else
						{
							// With no exclusion list the read position follows the visible
							// samples read so far.
							origSampleCounter = remStart + totalRead;
							nextInterval = -1;
						}

						if (nextInterval == -1)
						{
							// -1 means no further hidden interval, so the chunk may run to the end
							// of the expanded stream; the clamp below keeps it from going past
							// that end.
							nextInterval = inputdatasource.TotalExpandedSampleCount;
						}

						if (nextInterval > inputdatasource.TotalExpandedSampleCount)
						{
							nextInterval = inputdatasource.TotalExpandedSampleCount;
						}

						Int64 Countdiff = nextInterval - origSampleCounter;

						// Caps the chunk at SamplingFrequency samples so that it fits rawdata.
						if (Countdiff > bufferMax)
						{
							Countdiff = bufferMax;
						}

						loadSamplesRemaining = Countdiff;

						// Stops once the requested count is reached. Example without exclusions,
						// with remStart 1000, remStop 1500 and SamplingFrequency 256: pass one
						// reads 256 samples from 1000; pass two finds 256 + 256 ≥ 500, trims the
						// chunk to 244 samples from 1256 and sets finish_reach.
						if (totalRead + Countdiff >= totalSamples)
						{
							Countdiff = totalSamples - totalRead;
							loadSamplesRemaining = Countdiff;
							finish_reach = true;

						}

						// The source byte offset and length assume interleaved storage, with Lines
						// values of BytesPerSample bytes per sample time; rBytesToRead passes the
						// capacity of rawdata.
						Int64 rDataPos = origSampleCounter * inputdatasource.Lines * inputdatasource.BytesPerSample;
						Int64 rDataLen = loadSamplesRemaining * inputdatasource.Lines * inputdatasource.BytesPerSample;
						int rBytesToRead = inputdatasource.Lines * inputdatasource.BytesPerSample * inputdatasource.SamplingFrequency;
						Int64 rBytesRead = 0;

						inputdatasource.BinaryLink.Read(rawdata, rDataLen, rDataPos, rBytesToRead, ref rBytesRead);

						int bytesperline = inputdatasource.Lines * inputdatasource.BytesPerSample;

						if (inputdatasource.DataType == MatrixDataType.shorts)
						{
							// Each sample slot is copied on its own because the ring wraps. The
							// target is slot (sampleCounter + i) modulo the ring length, at dRows
							// 2-byte elements per slot, so a chunk that reaches the last slot
							// continues at slot 0.
							for (long i = 0; i < loadSamplesRemaining; i++)
							{
								long sumSampleCounter = (sampleCounter + i) % dLines;
								long dst = sumSampleCounter * dRows * 2;
								long dst2 = (i) * dRows * 2;

								Buffer.BlockCopy(rawdata, (int) dst2, rawmatrix_s.data, (int) dst, bytesperline);
							}
						}
						else if (inputdatasource.DataType == MatrixDataType.ints)
						{
							// Same per-slot ring copy for 4-byte integer samples.
							for (long i = 0; i < loadSamplesRemaining; i++)
							{
								long sumSampleCounter = (sampleCounter + i) % dLines;
								long dst = sumSampleCounter * dRows * 4;
								long dst2 = (i) * dRows * 4;

								Buffer.BlockCopy(rawdata, (int)dst2, rawmatrix_i.data, (int)dst, bytesperline);
							}
						}
						else if (inputdatasource.DataType == MatrixDataType.floats)
						{
							// Same per-slot ring copy for 4-byte float samples.
							for (long i = 0; i < loadSamplesRemaining; i++)
							{
								long sumSampleCounter = (sampleCounter + i) % dLines;
								long dst = sumSampleCounter * dRows * 4;
								long dst2 = (i) * dRows * 4;

								Buffer.BlockCopy(rawdata, (int)dst2, rawmatrix_f.data, (int)dst, bytesperline);
							}
						}


						// All three counters advance by the chunk size. With an exclusion list,
						// the next pass's GetFirstOpen then moves origSampleCounter over any
						// hidden interval just reached, while sampleCounter stays contiguous.
						sampleCounter += loadSamplesRemaining;
						origSampleCounter += loadSamplesRemaining;
						totalRead += loadSamplesRemaining;

					} while (!finish_reach);
				}
			}
			finally
			{
				// Closes the link whenever it is set, also after Open or Read throws; the outer
				// catch then turns the exception into a false result.
				if (inputdatasource.BinaryLink != null)
				{
					inputdatasource.BinaryLink.Close();
				}
			}
		}
		catch (Exception)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns the primary active view, element 0 of the array built by CreateActiveViews, or null
	/// before that call or after KillActiveView.
	/// </summary>
	[XmlIgnore]
	public AdvancedViewComposite ActiveView
	{
		get
		{
			if (_activeView != null)
			{
				return (_activeView[0]);
			}
			else
			{
				return null;
			}
		}
	}

	/// <summary>
	/// Polls ProcessLock every millisecond until it is clear, then holds it for the whole rebuild
	/// and clears it in the finally block even if a step throws. Order matters: sources are
	/// deployed and each matrix's current TickStart..TickStop range is re-ensured before views are
	/// created from them. Filters, view data and offsets are then recomputed on the new views, and
	/// ForgetActiveProbeIndex runs last.
	/// </summary>
	public void ReallocateDataShell()
	{
		while (SharedParameters.ProcessLock)
	    {
	        Thread.Sleep(1);
	    }

		try
		{
			SharedParameters.ProcessLock = true;

			DeployInputDataSources();

			foreach (DataSource datasource in Input.DataSources)
			{
				DataMatrixBase matrix = (DataMatrixBase) datasource.AccessMatrix();
				EnsureInputDataSourceTickRange(datasource, matrix.TickStart, matrix.TickStop, true, true);
			}

			CreateActiveViews();

			RecomputeAllFilters();
			ProcessAllViewData();

			RecalculateOffsets();

			ForgetActiveProbeIndex();
		}
		finally
		{
			SharedParameters.ProcessLock = false;
		}
	}

	/// <summary>
	/// The stored list is read by the next CreateActiveViews; passing null makes that call build a
	/// default one-entry list.
	/// </summary>
	public void SetViewSpawnModeList(List<ViewSpawnParameters> ViewSpawnList)
	{
		this.ViewSpawnList = ViewSpawnList;
	}

	/// <summary>
	/// Clearing the array makes ActiveView return null, and the next CreateActiveViews then takes
	/// the master group from View alone.
	/// </summary>
	public void KillActiveView()
	{
		_activeView = null;
	}

	/// <summary>
	/// Returns ReservedView while TestSignalActive is set, otherwise View. If the chosen view is
	/// null, a new empty ViewComposite is returned but not stored, so callers never get null but
	/// changes made to that fallback are lost.
	/// </summary>
	[XmlIgnore]
	public ViewComposite TargetView
	{
	    get
	    {
		    ViewComposite RetriveView = View;

			if (this.TestSignalActive)
			{
				RetriveView = ReservedView;
			}

			if (RetriveView == null)
			{
				RetriveView = new ViewComposite();
			}

			return RetriveView;
		}
	}

	/// <summary>
	/// Snapshots view into ViewOriginal only when there is none yet or Forced is true; a null view
	/// changes nothing. The snapshot's commutation electrode list is cleared on every call with a
	/// non-null view, including calls that take no new clone.
	/// </summary>
	public void UpdateOriginalView(ViewComposite view, Boolean Forced)
	{
	    var target = view;
		if (target != null)
		{
		    if (ViewOriginal == null || Forced)
			{
			    ViewOriginal = target.Clone() as ViewComposite;
			}

			if (ViewOriginal != null && ViewOriginal.Commutation!= null && ViewOriginal.Commutation.Electrodes !=null)
			{
				ViewOriginal.Commutation.Electrodes.Clear();
			}
		}
	}


	/// <summary>
	/// Rebuilds _activeView from ViewSpawnList and returns true when DeployActiveViewDataSources
	/// succeeds for at least one view; with View null, nothing changes and false is returned.
	/// </summary>
	public Boolean CreateActiveViews(Boolean KeepPreviousMasterGroup = true)
	{
		int viewCount;
		bool created = false;
		if (this.View != null)
		{
		    LeadGroup masterGroup;
		    // Extract first for further replacement
		    if (KeepPreviousMasterGroup)
		    {
		        // Master group preference is the current primary active view's group, then View's
		        // group, then an empty LeadGroup. It is written into View.GroupManager before lead
		        // groups are validated.
		        masterGroup = new LeadGroup();

		        if (View.GroupManager != null)
		        {
		            masterGroup = View.GroupManager.GetMasterGroup();


		            if (_activeView != null)
		            {
		                if (_activeView[0].GroupManager != null)
		                {
		                    LeadGroup semaphoreLeadGroup = _activeView[0].GroupManager.GetMasterGroup();

		                    if (semaphoreLeadGroup != null)
						    {
							    masterGroup = semaphoreLeadGroup;
						    }
		                }
		                else
		                {
		                    _activeView[0].GroupManager = new LeadGroupManager();
		                }
		            }

		        }
		        else
		        {
		            View.GroupManager = new LeadGroupManager();
		        }

		        View.GroupManager.UpdateMasterGroup(masterGroup);

		    }

		    // Lead groups are validated against the input's commutation once the master group is
		    // settled; views spawned from View share its GroupManager by reference (see below).
		    View.ValidateLeadGroups(Input.Commutation, true);
		    viewCount = 1;
		    // With no list, one default entry is created. When the depository offers a spatial
		    // filter and ICA is off, this also switches the session to ICAAutomatic and spawns the
		    // view in SpacialAsComponents mode, and that change to Parameters persists after the
		    // call.
		    if (this.ViewSpawnList == null)
		    {
			    this.ViewSpawnList = new List<ViewSpawnParameters>();
			    ViewSpawnParameters viewSpawnParameter = new ViewSpawnParameters();
			    if (this.Depository != null && this.Depository.SpacialFilterAvailable && this.Parameters.IcaMode == ICAMode.ICAOff)
			    {
				    this.Parameters.IcaMode = ICAMode.ICAAutomatic;
				    viewSpawnParameter.SpacialMode = SpacialFilterMode.SpacialAsComponents;
			    }
			    this.ViewSpawnList.Add(viewSpawnParameter);
		    }
		    if (this.ViewSpawnList != null && this.ViewSpawnList.Count > 0)
		    {
			    viewCount = this.ViewSpawnList.Count;
		    }
		    // The array has one element per list entry, with a minimum of one. With an empty list
		    // it keeps one blank view and the loop below builds nothing.
		    this._activeView = new AdvancedViewComposite[viewCount];
		    for (int i = 0; i < viewCount; i++)
		    {
			    this._activeView[i] = new AdvancedViewComposite();
		    }
		    // Channel counters are zeroed before the views are built, so values from the previous
		    // build do not carry over; the master session then runs
		    // UpdateInputChannelAvailableAttributes.
		    this.Parameters.EmitterChannelCount = 0;
		    this.Parameters.PositionedChannelCount = 0;
		    this.Parameters.ValidChannelCount = 0;
		    if (this.IsMasterSession)
		    {
			    this.UpdateInputChannelAvailableAttributes();
		    }

		    for (int j = 0; j < this.ViewSpawnList.Count; j++)
		    {
			    // Each entry builds from its ViewOverride if one is set, otherwise from View.
			    ViewComposite viewComposite = this.View;
			    if (this.ViewSpawnList[j].ViewOverride != null)
			    {
				    viewComposite = this.ViewSpawnList[j].ViewOverride;
			    }
			    // Service views (ServiceID TESTSIGNAL or COMPONENTS) always allow invalid
			    // referents, while other views follow the session parameter; only entry 0 is
			    // treated as primary.
			    bool serviceView = (viewComposite.Parameters.ServiceID == "TESTSIGNAL" ? true : viewComposite.Parameters.ServiceID == "COMPONENTS");
			    bool invalidReferentsAllowed = serviceView || this.Parameters.InvalidReferentsAllowed;
			    bool isPrimaryView = j == 0;
			    this._activeView[j] = new AdvancedViewComposite();
			    // Names get a "* " prefix, so a source view named Bipolar becomes "* Bipolar".
			    this._activeView[j].Parameters.Name = string.Concat("* ", viewComposite.Parameters.Name);
			    this._activeView[j].SpacialMode = this.ViewSpawnList[j].SpacialMode;
			    CreateSingleActiveView_(this.Input, viewComposite, this._activeView[j], isPrimaryView, invalidReferentsAllowed);
			    // GroupManager is shared by reference with the source view, not copied.
			    this._activeView[j].GroupManager = viewComposite.GroupManager;

			    // DeployActiveViewDataSources fills actualCollapsedSampleCountMax, which is used
			    // below only for the primary view; created becomes true if any view deploys.
			    var actualCollapsedSampleCountMax = (long) 0;
			    if (this.DeployActiveViewDataSources(this._activeView[j], ref actualCollapsedSampleCountMax))
			    {
				    created = true;
			    }
			    // Now AdvancedDataSource
			    if (this.ViewSpawnList[j].SpacialMode != SpacialFilterMode.SpacialOff && this.Depository.SpacialFilterAvailable)
			    {
				    // Check the match b/w Input channels and Spacial filter scheme
				    if (Depository.Spacial.Validate(Input.Channels.Count))
				    {
					    // When Depository.Spacial accepts the input channel count, the filter and
					    // this entry's mode go to every data source whose transform has an input
					    // source; sources without one are skipped.
					    if (_activeView[j].DataSources != null)
					    {
						    foreach (DataSource dataSource in this._activeView[j].DataSources)
						    {
							    if (dataSource.Trans == null || dataSource.Trans.input_ds == null)
							    {
								    continue;
							    }
							    dataSource.Trans.SetSpacialFilter(Depository.Spacial, this.ViewSpawnList[j].SpacialMode);
						    }
					    }
				    }
				    else
				    {
					    // On a mismatch, the entry's mode is set to SpacialOff in ViewSpawnList
					    // itself, so later rebuilds from the same list skip the spatial filter;
					    // transforms get a null filter.
					    ViewSpawnList[j].SpacialMode = SpacialFilterMode.SpacialOff;
					    if (_activeView[j].DataSources != null)
					    {
						    foreach (DataSource dataSource in this._activeView[j].DataSources)
						    {
							    if (dataSource.Trans == null || dataSource.Trans.input_ds == null)
							    {
								    continue;
							    }
							    dataSource.Trans.SetSpacialFilter(null, this.ViewSpawnList[j].SpacialMode);
						    }
					    }
				    }
			    }
				// Only the primary view sets the session's collapsed sample maximum. The locked
				// copy follows it only for non-autonomous input, and on the master session the
				// locked value, new or kept, is pushed to the depository.
				if (isPrimaryView)
				{
					this.Parameters.TotalCollapsedSampleCountMax = actualCollapsedSampleCountMax;
					if (!this.Input.Autonomous)
					{
						this.Parameters.LockedTotalCollapsedSampleCountMax = actualCollapsedSampleCountMax;
					}
					if (this.IsMasterSession)
					{
						this.Depository.LockedTotalCollapsedSampleCountMax = this.Parameters.LockedTotalCollapsedSampleCountMax;
					}
				}
			}

		    return created;


	    }
	    return created;
	}

	/// <summary>
	/// Non-electrode UIDs conform, and so does any UID when the input has no commutation. An
	/// electrode conforms when every one of its subtype bits lies in the EEG subtypes of the
	/// commutation system. GetJointType uses this to choose between a Missing error and
	/// ErrorUnknown or WarningUnsuitableChannel.
	/// </summary>
	private static Boolean ConformsCommutationElectrodeSystem(InputComposite input, UID uid)
	{
		UTID utid;
		utid = UIDDefaultsEx.GetType(uid);
		if (utid == UTID.Electrode)
		{
			USTID ustid;
			ustid = UIDDefaultsEx.GetSubType(uid);
			if (input.Commutation != null)
			{
				if ((UIDDefaultsEx.GetEegSubTypes(input.Commutation.GetCommSystem()) & ustid) != ustid)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Builds a LeadJointType bit set for the pair in three passes: checks on the primary, checks
	/// on the referent, then a switch on the primary type that adds mode-specific errors and one
	/// category bit such as Standard or Unstandard_Bipolar. Flags are only ORed in, so setting a
	/// flag twice is harmless. CheckMode relaxes the ActiveViewGroup and Undefined checks, and
	/// AllowPrimaryAsReferent lifts several ErrorImproperType checks.
	/// </summary>
	public static LeadJointType GetJointType(InputComposite input, UID primary_uid, UID ref_uid, ReferentKitEx refkit, Boolean CheckMode = false, bool AllowPrimaryAsReferent = false)
	{
		LeadJointType output = 0;
		// A lead against itself is coincident, except ActiveViewGroup, which may appear on both
		// sides.
		if (primary_uid == ref_uid && primary_uid != UID.ActiveViewGroup)
		{
			output |= LeadJointType.ErrorCoincident;
		}

		// The mode is taken, in order, from the refkit main mode for the PRJ pairs, from the
		// primary channel, from the referent channel, or from the refkit. It drives the
		// mode-specific checks in the final switch.
		ReferentOperationMode semaphoreReferentMode = ReferentOperationMode.Unregistered;

		UTID primary_utid = UIDDefaultsEx.GetType(primary_uid);

		InputCompositeChannel primary_inputChannel = null;
		if (UIDDefaultsEx.IsEmitter(primary_utid))
		{
			var nonConventionalModeSet = false;

			// For PRJ with A2, or PRJx with A1, and only when SimpleJoinedSeparatedPresent is set,
			// the PRJz channel stands in as primary and the refkit main mode replaces the
			// channel's own.
			if (refkit.SimpleJoinedSeparatedPresent)
			{
				semaphoreReferentMode = refkit.GetMainMode();

				if (
					(primary_uid == UID.ElectrodePRJ && ref_uid == UID.ElectrodeA2) ||
					(primary_uid == UID.ElectrodePRJx && ref_uid == UID.ElectrodeA1)
				)
				{
					InputCompositeChannel ch_PRJ = null;
					ch_PRJ = input.GetChannel(UID.ElectrodePRJz);

					if (ch_PRJ != null)
					{
						primary_inputChannel = ch_PRJ;
					}
					else
					{
						output |= LeadJointType.ErrorMissingEmitter;
					}

					nonConventionalModeSet = true;
				}
			}



			if (!nonConventionalModeSet)
			{
				primary_inputChannel = input.GetChannel(primary_uid);

				if (primary_inputChannel != null)
				{
					semaphoreReferentMode = primary_inputChannel.RefMode;

					// An instrumental primary is an error whose kind depends on DeviceIndex. On
					// device 0 it is ErrorSlaveElectrode when the refkit has more than one entry,
					// otherwise ErrorBusyElectrode; on any other device it is ErrorSlaveDevice.
					if (semaphoreReferentMode == ReferentOperationMode.Instrumental)
					{
						if (primary_inputChannel.DeviceIndex == 0)
						{
							if (refkit.Count > 1)
							{
								output |= LeadJointType.ErrorSlaveElectrode;
							}
							else
							{
								output |= LeadJointType.ErrorBusyElectrode;
							}
						}
						else
						{
							output |= LeadJointType.ErrorSlaveDevice;
						}
					}

					if (primary_inputChannel.Registered == 0)
					{
						output |= LeadJointType.ErrorNonregEmitter;
					}
				}
				else
				{

					// A channel absent from the input is ErrorMissingEmitter when it fits the
					// commutation's electrode system, otherwise ErrorUnknown.
					if (ConformsCommutationElectrodeSystem(input, primary_uid))
					{
						output |= LeadJointType.ErrorMissingEmitter;
					}
					else
					{
						output |= LeadJointType.ErrorUnknown;
					}
				}
			}

			// Within the emitter branch, PRJ with A1 and PRJx with A2 are flagged coincident
			// whether or not the refkit path above was taken.
			if (primary_uid == UID.ElectrodePRJ && ref_uid == UID.ElectrodeA1)
			{
				output |= LeadJointType.ErrorCoincident;
			}
			else if (primary_uid == UID.ElectrodePRJx && ref_uid == UID.ElectrodeA2)
			{
				output |= LeadJointType.ErrorCoincident;
			}
		}
		else if ((primary_uid != UID.ActiveViewGroup) || (!CheckMode))
		{
			// A PatientData primary is accepted only as VideoSynchro, or as REFDefault with
			// AllowPrimaryAsReferent. A REF-channel primary needs AllowPrimaryAsReferent, and
			// Undefined or other types are errors. In CheckMode an ActiveViewGroup primary skips
			// this block.
			if (primary_utid == UTID.PatientData)
			{
				if (primary_uid == UID.REFDefault)
				{
					if (!AllowPrimaryAsReferent)
					{
						output |= LeadJointType.ErrorImproperType;
					}
				}
				else if (primary_uid != UID.VideoSynchro)
				{
					output |= LeadJointType.ErrorImproperType;
				}
			}
			else if (primary_utid == UTID.REFChannel)
			{
				if (!AllowPrimaryAsReferent)
				{
					output |= LeadJointType.ErrorImproperType;
				}
			}
			else if (primary_utid == UTID.Undefined)
			{
				output |= LeadJointType.ErrorSegregatedUndefined;
			}
			else
			{
				output |= LeadJointType.ErrorUnknown;
			}
		}

		UTID ref_utid = UIDDefaultsEx.GetType(ref_uid);

		InputCompositeChannel ref_inputChannel = null;

		if (UIDDefaultsEx.IsEmitter(ref_utid))
		{
			// These checks mirror the primary ones, with two differences: the instrumental check
			// is skipped for an ActiveViewGroup primary, and a DataSourceID different from the
			// primary channel's only warns.
			ref_inputChannel = input.GetChannel(ref_uid);

			if (ref_inputChannel != null)
			{
				if ((primary_inputChannel != null) && (ref_inputChannel.DataSourceID != primary_inputChannel.DataSourceID))
				{
					// not same ADs
					output |= LeadJointType.WarningAmplifierMismatch;
				}

				if ((primary_uid != UID.ActiveViewGroup) && (ref_inputChannel.RefMode == ReferentOperationMode.Instrumental))
				{
					if (ref_inputChannel.DeviceIndex == 0)
					{
						if (refkit.Count > 1)
						{
							output |= LeadJointType.ErrorSlaveElectrode;
						}
						else
						{
							output |= LeadJointType.ErrorBusyElectrode;
						}
					}
					else
					{
						output |= LeadJointType.ErrorSlaveDevice;
					}
				}

				// The referent's own mode is used only when the primary left the mode NotSet or
				// Unregistered.
				if ((semaphoreReferentMode == ReferentOperationMode.NotSet) || (semaphoreReferentMode == ReferentOperationMode.Unregistered))
				{
					semaphoreReferentMode = ref_inputChannel.RefMode;
				}

				if (ref_inputChannel.Registered == 0)
				{
					output |= LeadJointType.ErrorNonregReferent;
				}
			}
			else
			{
				if (ConformsCommutationElectrodeSystem(input, ref_uid))
				{
					output |= LeadJointType.ErrorMissingReferent;
				}
				else
				{
					output |= LeadJointType.WarningUnsuitableChannel;
				}
			}

			// PRJ-family referents also warn when they are present.
			if (ref_uid == UID.ElectrodePRJz || ref_uid == UID.ElectrodePRJ || ref_uid == UID.ElectrodePRJx)
			{
				output |= LeadJointType.WarningUnsuitableChannel;
			}
		}
		else if (ref_utid == UTID.REFChannel)
		{
			// For REF channels, an unregistered mode is resolved from the refkit, first through
			// GetAppropriate and then through GetAnyAcceptable if it is still Unregistered.
			if (semaphoreReferentMode == ReferentOperationMode.Unregistered)
			{
				semaphoreReferentMode = refkit.GetAppropriate(ref_uid);
				if (semaphoreReferentMode == ReferentOperationMode.Unregistered)
				{
					semaphoreReferentMode = refkit.GetAnyAcceptable(ref_uid);
				}
			}


			// REFDefault works only under ConventionalRef, while REF with no usable mode is a
			// warning rather than an error.
			if (ref_uid == UID.REFDefault)
			{
				if (semaphoreReferentMode != ReferentOperationMode.ConventionalRef)
				{
					output |= LeadJointType.ErrorInsufficientChannel;
				}
			}
			else if (ref_uid == UID.REF)
			{
				if ((semaphoreReferentMode == ReferentOperationMode.Unregistered) || (semaphoreReferentMode == ReferentOperationMode.Instrumental) || (semaphoreReferentMode == ReferentOperationMode.NotSet))
				{
					output |= LeadJointType.WarningInsubstantialREF;
				}
			}
			else if (semaphoreReferentMode != ReferentOperationMode.Instrumental)
			{
				// GetInvolveFactors tells which of AA, A1 and A2 contribute, and each contributing
				// electrode must exist and be registered; a missing A1 or A2 also sets
				// WarningAAElectrodeDisabled. For a registered A1 or A2, the low 16 bits of its
				// state are compared with the primary's DeviceIndex, and any difference warns of
				// an amplifier mismatch.
				GenericAlign primaryAlign = GenericAlign.Unknown;

				if (primary_inputChannel != null)
				{
					primaryAlign = primary_inputChannel.Align;
				}

				UIDDefaultsEx.ReferentInvolveFactors ivFactors;
				ivFactors = UIDDefaultsEx.GetInvolveFactors(primary_uid, ref_uid, primaryAlign, semaphoreReferentMode);

				REFChannelStates refstates = refkit.GetStates();

				if (ivFactors.AAInvolveFactor != 0.0F)
				{
					if ((refstates.AAState & REFState.Exists) > 0)
					{
						if ((refstates.AAState & REFState.Registered) == 0)
						{
							output |= LeadJointType.ErrorNonregREFElectrode;
						}
					}
					else
					{
						output |= LeadJointType.WarningAAElectrodeDisabled;
					}
				}

				if (ivFactors.A1InvolveFactor != 0.0F)
				{
					if ((refstates.A1State & REFState.Exists) > 0)
					{
						if ((refstates.A1State & REFState.Registered) == 0)
						{
							output |= LeadJointType.ErrorNonregREFElectrode;
						}
						else
						{
							if (primary_inputChannel != null && primary_inputChannel.DeviceIndex != ((int)refstates.A1State & 0xFFFF))
							{
								output |= LeadJointType.WarningAmplifierMismatch;
							}

						}
					}
					else
					{
						output |= LeadJointType.WarningAAElectrodeDisabled;
					}
				}

				if (ivFactors.A2InvolveFactor != 0.0F)
				{
					if ((refstates.A2State & REFState.Exists) > 0)
					{
						if ((refstates.A2State & REFState.Registered) == 0)
						{
							output |= LeadJointType.ErrorNonregREFElectrode;
						}
						else
						{
							if (primary_inputChannel != null && primary_inputChannel.DeviceIndex != ((int)refstates.A2State & 0xFFFF))
							{
								output |= LeadJointType.WarningAmplifierMismatch;
							}

						}
					}
					else
					{
						output |= LeadJointType.WarningAAElectrodeDisabled;
					}
				}


				// A1A2 also warns when A1 and A2 carry different low-16-bit values, for example 0
				// and 1.
				if ((ref_uid == UID.ElectrodeA1A2) && (((int)refstates.A1State & 0xFFFF) != ((int)refstates.A2State & 0xFFFF)))
				{
					output |= LeadJointType.WarningAmplifierMismatch;
				}
			}
			else
			{
				// Under instrumental mode, the REF warning is added only when the matching
				// instrumental error from the primary checks is absent. Device 0 checks the busy
				// and slave electrode bits, device 1 checks ErrorSlaveDevice, and other device
				// indices add nothing.
				if (primary_inputChannel != null)
				{
					if (primary_inputChannel.DeviceIndex == 0)
					{
						// In this branch WarningInsubstantialREF is set unless either error
						// bit is already present.
						if ((output & (LeadJointType.ErrorBusyElectrode | LeadJointType.ErrorSlaveElectrode)) == 0)
						{
							output |= LeadJointType.WarningInsubstantialREF;
						}
					}
					else if (primary_inputChannel.DeviceIndex == 1)
					{
						if ((output & LeadJointType.ErrorSlaveDevice) == 0)
						{
							output |= LeadJointType.WarningInsubstantialREF;
						}
					}
				}
				else if (((int)output & 0xF000) == 0)
				{
					output |= LeadJointType.WarningInsubstantialREF;
				}
			}
		}
		else if (ref_uid != UID.VideoORD)
		{
			// ActiveViewGroup as referent is a recursion error outside CheckMode. VideoORD passes
			// this block silently and is classified in the switch below.
			if (ref_uid == UID.ActiveViewGroup)
			{
				if (!CheckMode)
				{
					output |= LeadJointType.ErrorRecursion;
				}
			}
			else
			{
				output |= LeadJointType.WarningUnsuitableChannel;
			}
		}

		switch (primary_utid)
		{
			case UTID.Undefined:
			case UTID.Electrode:
			{
				// Undefined primaries stop here outside CheckMode; in CheckMode they are
				// classified like electrodes.
				if (primary_utid == UTID.Undefined && !CheckMode)
				{
					output |= LeadJointType.ErrorSegregatedUndefined;
					break;
				}

				// Example: an electrode primary whose mode resolved to ConventionalRef, paired
				// with the REF-channel UID REF, gets no warning in the REF-channel block, gets
				// ErrorInsufficientChannel from the ConventionalRef case, and gets Standard from
				// the category step below.
				if (semaphoreReferentMode != ReferentOperationMode.Unregistered)
				{
					switch (semaphoreReferentMode)
					{
						case ReferentOperationMode.Monopolar:
						{
							if ((ref_uid == UID.ElectrodeA1) || (ref_uid == UID.ElectrodeA2) || (ref_uid == UID.ElectrodeA1A2))
							{
								output |= LeadJointType.ErrorInsufficientChannel;
							}

							break;
						}
						case ReferentOperationMode.Differential:
						case ReferentOperationMode.Instrumental:
						{
							break;
						}
						case ReferentOperationMode.DifferentialA2:
						{
							if (primary_uid == UID.ElectrodePRJ && ref_utid != UTID.Electrode && ref_uid != UID.ElectrodeA2 && !AllowPrimaryAsReferent && !CheckMode)
							{
								output |= LeadJointType.ErrorImproperType;
							}

							if (ref_uid == UID.REF)
							{
								output |= LeadJointType.ErrorInsufficientChannel;
							}

							break;
						}
						case ReferentOperationMode.DifferentialA1:
						{
							if (primary_uid == UID.ElectrodePRJx && ref_utid != UTID.Electrode && ref_uid != UID.ElectrodeA1 && !AllowPrimaryAsReferent && !CheckMode)
							{
								output |= LeadJointType.ErrorImproperType;
							}

							if (ref_uid == UID.REF)
							{
								output |= LeadJointType.ErrorInsufficientChannel;
							}

							break;
						}
						case ReferentOperationMode.DigitalDifferential:
						case ReferentOperationMode.AverageRef:
						case ReferentOperationMode.ConventionalRef:
						{
							if (ref_uid == UID.REF)
							{
								output |= LeadJointType.ErrorInsufficientChannel;
							}

							break;
						}
						case ReferentOperationMode.Digital:
						{
							if ((ref_uid == UID.ElectrodeA1) || (ref_uid == UID.ElectrodeA2) || (ref_uid == UID.REF))
							{
								output |= LeadJointType.ErrorInsufficientChannel;
							}

							if ((primary_uid == UID.ElectrodePRJ || primary_uid == UID.ElectrodePRJx) && !AllowPrimaryAsReferent)
							{
								output |= LeadJointType.ErrorImproperType;
							}

							break;
						}
						case ReferentOperationMode.CZReferent:
						{
							if (primary_uid == UID.ElectrodeCZ && !AllowPrimaryAsReferent)
							{
								output |= LeadJointType.ErrorImproperType;
							}

							if (ref_uid == UID.ElectrodeCZ)
							{
								output |= LeadJointType.ErrorInsufficientChannel;
							}

							break;
						}
						default:
						{
							if ((semaphoreReferentMode & ReferentOperationMode.UID) > 0)
							{
								UID primary_uid_m = semaphoreReferentMode.GetUID();

								if (primary_uid_m == UID.REF)
								{
									output |= LeadJointType.ErrorInsufficientChannel;
								}

								if (ref_uid == UID.REF)
								{
									output |= LeadJointType.ErrorInsufficientChannel;
								}

								if ((primary_uid == primary_uid_m) && (ref_uid != UID.ElectrodeA1 && ref_uid != UID.ElectrodeA2 && ref_utid != UTID.Electrode) && (!AllowPrimaryAsReferent))
								{
									output |= LeadJointType.ErrorImproperType;
								}
							}
							break;
						}
					}

					if (ref_uid == UID.REFDefault && semaphoreReferentMode != ReferentOperationMode.ConventionalRef)
					{
						output |= LeadJointType.ErrorInsufficientChannel;
					}
				}

				// A referent of electrode or bipolar type gives Unstandard_Bipolar, plus
				// WarningStateMismatch when the two types differ. A REF channel gives Standard,
				// PatientData or Undefined give Unstandard_Emitter, and anything else gives a
				// state mismatch.
				if (ref_utid == UTID.Electrode || ref_utid == UTID.Bipolar)
				{
					output |= LeadJointType.Unstandard_Bipolar;

					if (primary_uid != UID.ActiveViewGroup && primary_utid != ref_utid)
					{
						output |= LeadJointType.WarningStateMismatch;
					}
				}
				else if (ref_utid == UTID.REFChannel)
				{
					output |= LeadJointType.Standard;
				}
				else if (ref_utid == UTID.PatientData)
				{
					output |= LeadJointType.Unstandard_Emitter;
				}
				else if (ref_utid == UTID.Undefined)
				{
					output |= LeadJointType.Unstandard_Emitter;
				}
				else
				{
					output |= LeadJointType.WarningStateMismatch;
				}
				break;
			}

			case UTID.Bipolar:
			case UTID.Digital:
			case UTID.Auxiliary:
			{
				// Bipolar, digital and auxiliary primaries count as bipolar with a referent of the
				// same type. VideoORD, Undefined and REFDefault referents count as
				// Unstandard_Emitter, and other PatientData and all remaining types count as a
				// mismatch.
				if (ref_utid == primary_utid)
				{
					output |= LeadJointType.Unstandard_Bipolar;
				}
				else if (ref_utid == UTID.PatientData)
				{
					if (ref_uid != UID.VideoORD)
					{
						output |= LeadJointType.WarningStateMismatch;
					}
					else
					{
						output |= LeadJointType.Unstandard_Emitter;
					}
				}
				else if (ref_utid == UTID.Undefined)
				{
					output |= LeadJointType.Unstandard_Emitter;
				}
				else if (ref_uid == UID.VideoORD)
				{
					output |= LeadJointType.Unstandard_Emitter;
				}
				else if (ref_uid == UID.REFDefault)
				{
					output |= LeadJointType.Unstandard_Emitter;
				}
				else
				{
					output |= LeadJointType.WarningStateMismatch;
				}

				if (semaphoreReferentMode == ReferentOperationMode.CZReferent)
				{
					if (primary_uid == UID.ElectrodeCZ && !AllowPrimaryAsReferent)
					{
						output |= LeadJointType.ErrorImproperType;
					}

				}

				break;
			}

			case UTID.PatientData:
			{
				output |= LeadJointType.Unstandard_Patient;
				break;
			}

			case UTID.REFChannel:
			{
				// A REF channel is a valid primary only as UID.REF in Differential mode with
				// AllowPrimaryAsReferent.
				if (semaphoreReferentMode == ReferentOperationMode.Differential && primary_uid == UID.REF && AllowPrimaryAsReferent)
				{
					output |= LeadJointType.Unstandard_Emitter;
				}
				else
				{
					output |= LeadJointType.ErrorImproperType;
				}
				break;
			}

			default:
			{
				// Unknown primary types are errors, except an ActiveViewGroup primary in
				// CheckMode.
				if (primary_uid != UID.ActiveViewGroup || !CheckMode)
				{
					output |= LeadJointType.ErrorUnknown;
				}
				break;
			}
		}
		return output;
	}
}
}
