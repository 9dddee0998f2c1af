/*
 * Holds a dashboard's configuration: settings that XML serialization writes (the "Calc" list and
 * two attributes) plus runtime-only state marked XmlIgnore. It also prepares each trend slot
 * layout against shared libraries of band sets, averaging matrices and gradient scales.
 * GetCalculationParameters finds or lazily creates one calculation-parameter entry per base trend
 * kind. The Prepare* methods make a TrendSlotLayout's file names, loaded library items and modes
 * agree, with CheckBands and SetupMatrix checking names before the lookups. A cache of time-point
 * draw data is kept for drawing, Clone deep-copies the lists, and Implant copies the mode and
 * common settings before calling the base.
 */
using Ralvidor.CommonData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
	// ========================================================================================
	public class DashboardConfigParameters : DashboardConfigParametersBase, IParametersBase
	{
		// ========================================================================================
		[XmlIgnore]
		private DashboardMode _panelMode;
		/// <summary>
		/// Not serialized, so the mode comes only from the constructor or Implant; after XML
		/// loading through the parameterless constructor it holds the enum's zero value until one
		/// of those sets it.
		/// </summary>
		[XmlIgnore]
		public DashboardMode PanelMode
		{
			get { return _panelMode; }
			set { _panelMode = value; }
		}

		[XmlIgnore]
		public int TotalPositionCount;

		[XmlIgnore]
		public bool UpdateButtonEnabled;
		[XmlIgnore]
		public bool IsPublishing;
		[XmlIgnore]
		public bool AlignerMargin;

		[XmlIgnore]
		public long TotalSamplesMaxOverride;

		[XmlIgnore]
		public ScrollPositionBoundsDual TelescopeVirtualBounds;

	/// <summary>
	/// The libraries below are XmlIgnore, so they must be assigned at runtime; while they are null,
	/// the band, matrix and scale preparation steps that check for null skip their lookups.
	/// </summary>
	[XmlIgnore]
	public TrendDescriptionLibrary TrendDescList;
	[XmlIgnore]
	public GradientScaleLibrary GradientScaleList;
	[XmlIgnore]
	public BandSetLibrary BandSetList;
	[XmlIgnore]
	public AverageMatrixLibrary MatrixList;
	[XmlIgnore]
	public FirSpecificationLibrary FirSpecList;

	/// <summary>
	/// Each entry is written as a repeated "Calc" element, with one entry per normalized trend kind
	/// as built by GetCalculationParameters.
	/// </summary>
	[XmlElement(ElementName = "Calc")]
	public List<TrendCalculationParameters> TrendCalcParList;

	[XmlIgnore]
	public bool TrendsForSessionAvailable = true;

	// ----------------------------------------------- >
	[XmlIgnore]
	public DerivationPanelInfoValueMode Common_DerPanelInfoMode = DerivationPanelInfoValueMode.FullDescription;
	/// <summary>
	/// Serialized proxy that stores the enum as an int attribute; the setter casts without range
	/// checking, so an unknown number in the XML is kept as is.
	/// </summary>
	[XmlAttribute(AttributeName = "DerPanelMode")]
	public int _Common_DerPanelInfoMode
	{
		get { return (int)Common_DerPanelInfoMode; }
		set { Common_DerPanelInfoMode = (DerivationPanelInfoValueMode)value; }
	}

	/// <summary>
	/// The default combines three view-operation flags; ViewOperation values are cast to the wider
	/// ViewOperationEx so they can be OR-ed with the extended flag.
	/// </summary>
	[XmlIgnore]
	public ViewOperationEx Common_BoardScrollOperation = (ViewOperationEx)ViewOperation.MoveViewportToVisiblePositionThreshold | (ViewOperationEx)ViewOperation.DynamicTelescopeBounds | (ViewOperationEx)ViewOperationEx.VerticalScrollBarPresent;
	/// <summary>
	/// Serialized proxy that stores the flag set as a long attribute, so flags beyond int range
	/// still round-trip.
	/// </summary>
	[XmlAttribute(AttributeName = "ScrollOperation")]
	public long _Common_BoardScrollOperation
	{
		get { return (long)Common_BoardScrollOperation; }
		set { Common_BoardScrollOperation = (ViewOperationEx)value; }
	}

	[XmlIgnore]
	public ScrollSliderDrawMode SliderDrawMode = ScrollSliderDrawMode.RightBottom | ScrollSliderDrawMode.AroundArrows | ScrollSliderDrawMode.Full;

	[XmlIgnore]
	public bool DetectVisibleEnabled = true;
	[XmlIgnore]
	public bool DerPanelModeButtonEnabled = true;

	[XmlIgnore]
	public bool NavigationButtonsEnabled = true;
	/// <summary>
	/// Set only by SetTimePointList, which keeps the caller's list reference; Clone copies it item
	/// by item.
	/// </summary>
	[XmlIgnore]
	private List<TimePoint> TimePointList;

	// ----------------------------------------------- >
	[XmlIgnore]
	private List<Ralvidor.CommonData.TimePointDrawData> TimePointDrawDataList;

	/// <summary>
	/// Never assigned here, so it stays false, and CheckBands therefore always fills in a default
	/// band-set name when a slot has neither bands nor a name.
	/// </summary>
	private bool AllowBandNotSelected;
	// ----------------------------------------------- >
	// ========================================================================================
	public DashboardConfigParameters(DashboardMode panelMode)
	{
		// Sets the field directly rather than through the PanelMode property; both do the same
		// thing.
		this._panelMode = panelMode;
	}

	// ========================================================================================
	[XmlIgnore]
	private bool LayoutAdvancedModeActive
	{
		get
		{
			if (this.Layout == null) return false;
			return (this.Layout.AdvancedModeEnabled);
		}
		set
		{
			if (this.Layout == null) return;
			this.Layout.AdvancedModeEnabled = value;
		}
	}

	[XmlIgnore]
	public bool AdvancedModeActive
	{
		get
		{
			// Advanced mode exists only for DataPlot dashboards: in any other mode the getter
			// reports false and the setter leaves the layout untouched.
			if (this._panelMode != DashboardMode.DataPlot) return false;
			return (LayoutAdvancedModeActive);
		}
		set
		{
			if (this._panelMode != DashboardMode.DataPlot) return;
			LayoutAdvancedModeActive = value;
		}
	}

	// ========================================================================================
	public DashboardConfigParameters()
	{
	}

	// ========================================================================================
	[XmlIgnore]
	private double SystemScaleFactor_ = 1.0;
	[XmlIgnore]
	public double SystemScaleFactor
	{
		get { return this.SystemScaleFactor_; }
	}

	/// <summary>
	/// Changing the factor affects every scaled width read afterwards, because MasterWideness,
	/// SimpleWideness and GetScaledPixels multiply on each call instead of caching.
	/// </summary>
	public void SetSystemScaleFactor(double SystemScaleFactor)
	{
		this.SystemScaleFactor_ = SystemScaleFactor;
		ScaleBaseDimensions();
	}

	// ========================================================================================
	public int GetScaledPixels(int Pixels)
	{
		// The product is truncated toward zero, not rounded: with a factor of 1.5, 9 pixels gives
		// 13.5 and returns 13.
		return ((int)(Pixels * this.SystemScaleFactor_));
	}

	// ========================================================================================
	[XmlIgnore]
	public int MasterBaseWideness_ = 24;
	/// <summary>
	/// Example: base 24 at a factor of 1.25 gives 30; SimpleWideness with base 20 at the same
	/// factor gives 25.
	/// </summary>
	[XmlIgnore]
	public int MasterWideness { get { return ((int)(this.MasterBaseWideness_ * this.SystemScaleFactor_)); } }
	[XmlIgnore]
	public int SimpleBaseWideness_ = 20;
	[XmlIgnore]
	public int SimpleWideness { get { return ((int)(this.SimpleBaseWideness_ * this.SystemScaleFactor_)); } }
	[XmlIgnore]
	public int BorderThickness = 1;
	[XmlIgnore]
	public int EdgeBeginLength = 8;
	[XmlIgnore]
	public int EdgeEndLength = 8;

	// ========================================================================================
	// ========================================================================================
	private void ScaleBaseDimensions()
	{
		return;
	}

	// ========================================================================================
	public void SetupTrendKindParameters(TrendKindParameters KindPars)
	{
		// Fills the kind's CalcParams slot; the value can be null for kinds that have no
		// calculation parameters, such as BTBracket.
		TrendCalculationParameters CP = this.GetCalculationParameters(KindPars.Kind);
		KindPars.CalcParams = CP;
	}

	// ========================================================================================
	// ========================================================================================
	private TrendKind GetBaseKindCalculationParameters(TrendKind Kind_)
	{
		// Every spectrum-family kind maps to the single key AutoSpectrum with index 0, so all of
		// them share one calculation-parameter entry.
		switch (Kind_.BaseType)
		{
			case TrendBaseDataType.Spectrum:
			case TrendBaseDataType.Spectrum2:
			case TrendBaseDataType.AEEG2:
			case TrendBaseDataType.Spectrum3:
			case TrendBaseDataType.AutoSpectrum:
				return new TrendKind(TrendBaseDataType.AutoSpectrum, 0);
		}
		// The FFT shard's band, density and index kinds are calculated on the same spectra.
		return (Kind_.ShardBaseDataType == TrendBaseDataType.FFT) ? new TrendKind(TrendBaseDataType.AutoSpectrum, 0) : Kind_;
	}

	// ========================================================================================
	// ========================================================================================
	public TrendCalculationParameters GetCalculationParameters(TrendKind Kind_)
	{
		// A missing list, for example after loading XML without "Calc" elements, is replaced by an
		// empty one so the lookup below can run.
		if (this.TrendCalcParList == null)
		{
			this.TrendCalcParList = new List<TrendCalculationParameters>();
		}

		// Lookup uses the normalized kind: a Spectrum2 request therefore finds or creates the
		// AutoSpectrum entry.
		TrendKind ActKind_ = this.GetBaseKindCalculationParameters(Kind_);
		TrendCalculationParameters CalcPars = null;

		foreach (TrendCalculationParameters CalcP in this.TrendCalcParList)
		{
			if (CalcP.Kind.TheSameAs(ActKind_))
			{
				CalcPars = CalcP;
				break;
			}
		}

		// No entry matched, so one is built from the base type; a base type not listed in the
		// switch leaves CalcPars null and nothing is stored.
		if (CalcPars == null)
		{
			switch (ActKind_.BaseType)
			{
				case TrendBaseDataType.BodyPos: CalcPars = new TrendBodyPosCalculationParameters(ActKind_); break;
				case TrendBaseDataType.MarkedEvents: CalcPars = new TrendDataEventsCalculationParameters(ActKind_); break;
				case TrendBaseDataType.HRex: CalcPars = new TrendHRExCalculationParameters(ActKind_); break;
				case TrendBaseDataType.Amplitude:
				case TrendBaseDataType.Chaser:
					CalcPars = new TrendChaserCalculationParameters(ActKind_);
					break;
				case TrendBaseDataType.Impedance: CalcPars = new TrendImpedanceCalculationParameters(ActKind_); break;
				case TrendBaseDataType.AmpChaser: CalcPars = new TrendAmpChaserCalculationParameters(ActKind_); break;
				// BTBracket deliberately gets no calculation parameters, so the method returns
				// null for it and adds nothing to the list.
				case TrendBaseDataType.BTBracket: CalcPars = null; break;
				case TrendBaseDataType.BFB: CalcPars = new TrendBFBCalculationParameters(ActKind_); break;
				case TrendBaseDataType.BFB2: CalcPars = new TrendBFBCalculationParameters(ActKind_); break;
				case TrendBaseDataType.Ke: CalcPars = new TrendChaserCalculationParameters(ActKind_); break;
				// The three Shredder variants share one class and differ only in portion length:
				// 10, 200 and 500 milliseconds.
				case TrendBaseDataType.Shredder: CalcPars = new TrendShredderCalculationParameters(ActKind_) { ShredderPortionMilliseconds = 10 }; break;
				case TrendBaseDataType.Shredder2: CalcPars = new TrendShredderCalculationParameters(ActKind_) { ShredderPortionMilliseconds = 200 }; break;
				case TrendBaseDataType.Shredder3: CalcPars = new TrendShredderCalculationParameters(ActKind_) { ShredderPortionMilliseconds = 500 }; break;
				case TrendBaseDataType.Spectrum: CalcPars = new TrendSpectrumCalculationParameters(ActKind_); break;
				case TrendBaseDataType.Spectrum2: CalcPars = new TrendSpectrumCalculationParameters(ActKind_); break;
				case TrendBaseDataType.Spectrum3: CalcPars = new TrendSpectrumCalculationParameters(ActKind_); break;
				case TrendBaseDataType.AEEG2: CalcPars = new TrendSpectrumCalculationParameters(ActKind_); break;
				case TrendBaseDataType.AutoSpectrum: CalcPars = new TrendSpectrumCalculationParameters(ActKind_); break;
				case TrendBaseDataType.AEEG3: CalcPars = new TrendAEEGCalculationParameters (ActKind_); break;
				case TrendBaseDataType.DC: CalcPars = new TrendDCCalculationParameters(ActKind_); break;
				case TrendBaseDataType.Battery: CalcPars = new TrendBatteryCalculationParameters(ActKind_); break;
			}
			// Defaults are applied only to a freshly created entry, before it is stored, so
			// entries loaded from XML keep their saved values.
			if (CalcPars != null)
			{
				CalcPars.SetDefaults();
				this.TrendCalcParList.Add(CalcPars);
			}
		}
		// Runs on every call, including for existing entries: the kind parameters for the
		// original, not the normalized, kind are attached and the mandatory values reapplied, so a
		// shared spectrum entry carries whichever kind last requested it.
		if (CalcPars != null)
		{
			var KindPars = this.GetTrendKindParameters(Kind_, true);
			CalcPars.SetKindParameters(KindPars);
			CalcPars.SetMandatory();
		}
		return CalcPars;
	}

	// ========================================================================================
	// ========================================================================================
	public void ResetTimeLine()
	{
		// Assumes Layout is set; the time line is zeroed, then the cached draw data is dropped
		// because it was computed for the old time line.
		Layout.TimeLinePar.PageInputSecondsLimit = 0.0;
		Layout.TimeLinePar.SetTotalSeconds(0.0, true);
		this.ClearTimePointDrawDataList();
	}

	// ========================================================================================
	public void SetTimePointList(List<TimePoint> TimePointList)
	{
		this.TimePointList = TimePointList;
	}
	// ========================================================================================
	// ======================================================================================== 

	public void ClearTimePointDrawDataList()
	{
		// Nulling the list drops all cached entries at once; AddTimePointDrawData recreates it on
		// demand.
		TimePointDrawDataList = null;
	}
	// ======================================================================================== 
	public void ClearTimePointDrawData(Int32 ID)
	{
		if (TimePointDrawDataList == null) return;
		// Removes every cached entry for the ID, whatever its width, limit or offset.
		TimePointDrawDataList.RemoveAll(x => x.ID == ID);
	}
	// ======================================================================================== 
	public List<TimeDrawPoint> GetTimePointDrawDataList(Int32 ID, Int32 AreaWidth, Int32 AreaLimit, Int64 OriginOffset)
	{
		// Returns a cached point list only when an entry for this ID has the same area width and
		// origin offset and was built for at least the requested area limit.
		if (TimePointDrawDataList == null || TimePointDrawDataList.Count == 0) return null;
		List<TimePointDrawData> ToRemove = new List<TimePointDrawData>();
		foreach (TimePointDrawData TDD in TimePointDrawDataList)
		{
			// Entries for other IDs are neither used nor removed.
			if (TDD.ID != ID) continue;
			if (TDD.AreaWidth == AreaWidth && TDD.OriginOffset == OriginOffset)
			{
				// Example: an entry built with AreaLimit 800 serves a request for 600, but a
				// request for 1000 skips it and ends with null.
				if (TDD.AreaLimit < AreaLimit)
				{
					continue;
				}
				return TDD.PointList;
			}
			else
			{
				// An entry for this ID with a different width or offset is stale and queued for
				// removal, since the list cannot be changed while foreach enumerates it.
				ToRemove.Add(TDD);
				continue;
			}
		}
		// Reached only when no entry was returned, so stale entries are pruned only on a cache
		// miss.
		foreach (TimePointDrawData TDD in ToRemove)
		{
			TimePointDrawDataList.Remove(TDD);
		}
		return null;
	}
	// ======================================================================================== 
	public void AddTimePointDrawData(Int32 ID, Int32 AreaWidth, Int32 AreaLimit, Int64 OriginOffset, List<TimeDrawPoint> _list)
	{
		if (TimePointDrawDataList == null)
		{
			// Adding does not replace older entries for the same key; a later lookup returns the
			// first qualifying entry in list order.
			TimePointDrawDataList = new List<Ralvidor.CommonData.TimePointDrawData>();
		};
		Ralvidor.CommonData.TimePointDrawData TDD = new Ralvidor.CommonData.TimePointDrawData(ID, AreaWidth, AreaLimit, OriginOffset, _list);
		TimePointDrawDataList.Add(TDD);
	}
	// ======================================================================================== 
	// ========================================================================================
	public void PrepareBands(TrendSlotLayout SlotLayout)
	{
		// Slot kinds that need no bands are left entirely untouched.
		if (!(SlotLayout.KindPars.RequiresBands)) return;

		// Makes the slot's file name consistent first, either dropping mismatched bands or
		// choosing a default name, before the library lookup.
		CheckBands(SlotLayout);
		if (this.BandSetList != null)
		{
			BandSet BA = null;
			if (!string.IsNullOrEmpty(SlotLayout.BandsCompactFileName))
			{
				BA = this.BandSetList.GetLibraryItem_ByFileName(SlotLayout.BandsCompactFileName, false);
			}
			// The stored name did not resolve in the library, so it is cleared and CheckBands runs
			// again to choose a default name, which is then looked up.
			if (BA == null)
			{
				SlotLayout.BandsCompactFileName = null;
				CheckBands(SlotLayout);
				if (!string.IsNullOrEmpty(SlotLayout.BandsCompactFileName))
				{
					BA = this.BandSetList.GetLibraryItem_ByFileName(SlotLayout.BandsCompactFileName, false);
				}
			}
			if (BA != null)
			{
				// Body-position bands are requested only for Spectrum, Spectrum2 and Spectrum3;
				// AutoSpectrum and AEEG2 slots build bands without them.
				bool BodyPosBands = (SlotLayout.Kind.BaseType == TrendBaseDataType.Spectrum3 || SlotLayout.Kind.BaseType == TrendBaseDataType.Spectrum2 || SlotLayout.Kind.BaseType == TrendBaseDataType.Spectrum);
				RequiredBandsMode BandMode = SlotLayout.GetBandsMode();
				SlotLayout.ActiveBands = BA.CreateBandsForTrend(ColumnEnabledState.EnabledChecked, BandMode, BodyPosBands);
			}
			// The name follows what was actually built: it becomes the library item's compact file
			// name when ActiveBands exist and null otherwise.
			SlotLayout.BandsCompactFileName = SlotLayout.ActiveBands == null ? null : BA.Parameters.CompactFileName;
		}
	}

	// ========================================================================================
	public bool PrepareChannels(TrendSlotLayout SlotLayout)
	{
		// Returns true only when a matrix was just loaded from the library into the slot, so
		// callers can react to a newly attached matrix.
		if (!(SlotLayout.KindPars.RequiresChannel)) return false;

		bool MatrixCreated = false;
		// SetupMatrix runs first and may already switch the slot to ChannelList, so the lookup
		// below happens only for a named matrix that is not yet loaded.
		if (SlotLayout.ChannelConfigMode == TrendChannelConfigurationMode.Matrix)
		{
			SetupMatrix(SlotLayout);
			if (SlotLayout.AvMatrix == null && this.MatrixList != null)
			{
				AverageMatrix mtx = null;
				if (!string.IsNullOrEmpty(SlotLayout.MatrixCompactFileName))
				{
					mtx = this.MatrixList.GetLibraryItem_ByFileName(SlotLayout.MatrixCompactFileName, false);
				}
				if (mtx != null)
				{
					// The slot receives the result of Clone on the library item rather than the
					// library item itself.
					SlotLayout.AvMatrix = mtx.Clone() as AverageMatrix;
					MatrixCreated = true;
				}
				else
				{
					// An unresolvable matrix name makes the slot fall back to a plain channel list
					// with no matrix.
					SlotLayout.MatrixCompactFileName = null;
					SlotLayout.AvMatrix = null;
					SlotLayout.ChannelConfigMode = TrendChannelConfigurationMode.ChannelList;
				}
			}
		}
		// A kind that requires a channel may not stay in NoChannels mode, so it is promoted to
		// ChannelList.
		if (SlotLayout.ChannelConfigMode == TrendChannelConfigurationMode.NoChannels)
		{
			SlotLayout.ChannelConfigMode = TrendChannelConfigurationMode.ChannelList;
		}
		return MatrixCreated;
	}

	// ========================================================================================
	public void PrepareValueScale(TrendSlotLayout SlotLayout)
	{
		// Spectrum-family slots accept only three value modes; any other stored mode is forced to
		// Range.
		if (SlotLayout.Kind.BaseType == TrendBaseDataType.Spectrum
			|| SlotLayout.Kind.BaseType == TrendBaseDataType.Spectrum2
			|| SlotLayout.Kind.BaseType == TrendBaseDataType.AEEG2
			|| SlotLayout.Kind.BaseType == TrendBaseDataType.Spectrum3
			|| SlotLayout.Kind.BaseType == TrendBaseDataType.AutoSpectrum)
		{
			if (SlotLayout.ValueMode != DataValueMode.ActiveData
				&& SlotLayout.ValueMode != DataValueMode.Range
				&& SlotLayout.ValueMode != DataValueMode.FullRange)
			{
				SlotLayout.ValueMode = DataValueMode.Range;
			}
		}
		// Runs for every kind, after any mode change, so the scale adjustment is validated against
		// the final value mode.
		SlotLayout.ValidateValueScaleAdjust(null);
	}

	// ========================================================================================
	public void PrepareGradientScale(TrendSlotLayout SlotLayout, InputDefaultParameters InputDefPars)
	{
		// Kinds without gradient scaling lose any adjustment object left on the slot.
		TrendKindParameters KindPars = SlotLayout.KindPars;
		if (!(KindPars.RequiresGradientScaleAdjust))
		{
			SlotLayout.Adj_GradientScale = null;
			return;
		}
		// The existing adjustment is reused only when its ID matches the slot's current ID;
		// otherwise one is fetched from the kind parameters, which reports whether it was newly
		// created.
		int ScaleID = SlotLayout.GetGradientScaleAdjustID();
		bool _create = true;
		if (SlotLayout.Adj_GradientScale != null)
		{
			if (SlotLayout.Adj_GradientScale.ID == ScaleID)
			{
				_create = false;
			}
		}

		bool ScaleCreated = false;
		if (_create)
		{
			ScaleCreated = false;
			SlotLayout.Adj_GradientScale = KindPars.GetGradientScaleAdjust(ScaleID, out ScaleCreated);
		}
		if (SlotLayout.Adj_GradientScale == null)
		{
			return;
		}
		var AdjScale = SlotLayout.Adj_GradientScale;
		// Preset normalization ranges and a named service scale are applied only to a newly
		// created adjustment, so values the user changed earlier survive later calls.
		if (ScaleCreated)
		{
			string SelID = null;
			switch (KindPars.Kind.BaseType)
			{
				case TrendBaseDataType.BodyPos:
					SelID = "rgb"; AdjScale.Norm_From = 0.0f; AdjScale.Norm_To = 50.0f; break;
				case TrendBaseDataType.BTBracket:
					AdjScale.Norm_From = 0.0f; AdjScale.Norm_To = 100.0f; break;
				case TrendBaseDataType.Spectrum:
				case TrendBaseDataType.AutoSpectrum:
					SelID = "planet"; AdjScale.Norm_From = 0.0f; AdjScale.Norm_To = 1.0f; break;
			}
			if (SelID != null)
			{
				GradientScale BS = this.GradientScaleList.GetServiceItem(SelID, false, false, true, AddItemFlags.All);
				if (BS != null)
				{
					AdjScale.CompactFileName = BS.Parameters.CompactFileName;
					AdjScale.ActiveScale = BS;
				}
			}
		}

		// Normalization bounds, unlike the presets above, are reapplied on every call for these
		// kinds.
		switch (KindPars.Kind.BaseType)
		{
			case TrendBaseDataType.BodyPos:
				AdjScale.SetNormalizationBounds(0.0f, 0.0f, 1.0f, 5000.0f, 1.05f);
				break;
			case TrendBaseDataType.BTBracket:
				AdjScale.SetNormalizationBounds(0.0f, 100.0f, 0.0f, 10.0f, 10.0f, 1000.0f, 1.1f);
				break;
			case TrendBaseDataType.Spectrum:
			case TrendBaseDataType.AutoSpectrum:
				AdjScale.SetNormalizationBounds(0.0f, 5.0e-5f, 5.0e-5f, 100.0f, 1.1f);
				break;
		}

		GradientScale ScaleBA = AdjScale.ActiveScale;
		string CompactName = AdjScale.CompactFileName;
		bool _adopted = false;
		// Impedance scales are resolved against the input defaults' stored scale name and
		// threshold; without input defaults nothing is adopted and the adjustment keeps its
		// current scale.
		if (KindPars.Kind.BaseType == TrendBaseDataType.Impedance)
		{
			if (InputDefPars != null)
			{
				CompactName = InputDefPars.ImpedanceScaleCompactFileName;
				// CheckScale may replace both the scale and its name through the ref arguments;
				// the returned flag says whether the result should be adopted.
				_adopted = GradientScaleList.CheckScale(ref ScaleBA, ref CompactName, true,
					GradientScaleTypeFlag.Impedance, GradientDeployMode.Automatic, InputDefPars.ImpedanceThresholdValue);
				InputDefPars.ImpedanceScaleCompactFileName = CompactName;
				if (_adopted)
				{
					InputDefPars.ImpedanceScaleCompactFileName = CompactName;
					InputDefPars.ActiveImpedanceScale = ScaleBA;
				}
			}
		}
		else
		{
			_adopted = GradientScaleList.CheckScale(ref ScaleBA, ref CompactName, true, 
				GradientScaleTypeFlag.Standard, GradientDeployMode.Automatic);
		}
		// Only an adopted result overwrites the adjustment's scale and name.
		if (_adopted)
		{
			AdjScale.ActiveScale = ScaleBA;
			AdjScale.CompactFileName = CompactName;
		}
	}

	// ========================================================================================
	public void PrepareColors(TrendSlotLayout SlotLayout)
	{
		// Color validation is delegated entirely to the kind parameters.
		SlotLayout.KindPars.ValidateColors();
	}

	// ========================================================================================
	// ========================================================================================
	public GradientScale AdoptImpedanceGradientScale(TrendKindParameters KindPars, InputDefaultParameters InputDefPars)
	{
		// Applies only to impedance kinds and always uses adjustment ID 0; returns null when the
		// kind differs, no adjustment exists or the scale library is not set.
		if (KindPars.Kind.BaseType != TrendBaseDataType.Impedance) { return null; }
		int ID = 0;
		GradientScale Scale = null;

		bool ScaleCreated = false;
		GradientScaleAdjust SI = KindPars.GetGradientScaleAdjust(ID, out ScaleCreated);
		if (SI != null)
		{
			GradientScale ScaleBA = SI.ActiveScale;
			// Starts from the input defaults' stored name so CheckScale can resolve it; with no
			// input defaults the name is null.
			string CompactName = InputDefPars != null ? InputDefPars.ImpedanceScaleCompactFileName : null;
			bool _adopted = false;
			if (this.GradientScaleList != null)
			{
				// Without input defaults CheckScale is not called, so the adjustment's current
				// scale is returned unchanged.
				if (InputDefPars != null)
				{
					_adopted = GradientScaleList.CheckScale(ref ScaleBA, ref CompactName, true,
						GradientScaleTypeFlag.Impedance, GradientDeployMode.Automatic, InputDefPars.ImpedanceThresholdValue);
					if (_adopted)
					{
						InputDefPars.ImpedanceScaleCompactFileName = CompactName;
						InputDefPars.ActiveImpedanceScale = ScaleBA;
					}
				}
				if (_adopted)
				{
					SI.CompactFileName = CompactName;
					SI.ActiveScale = ScaleBA;
				}
				Scale = SI.ActiveScale;
			}
		}
		return Scale;
	}

	// ========================================================================================
	private BandSet GetDefaultBands(TrendKindParameters KindPars)
	{
		// Band sets qualify when they share any type flag with this mask: AEEG2 kinds use the
		// AEEG2 flag, all others Standard.
		BandSetType UsefulFlags = BandSetType.Standard;
		if (KindPars.Kind.BaseType == TrendBaseDataType.AEEG2)
		{
			UsefulFlags = BandSetType.AEEG2;
		}
		// The most recently used set wins if it still exists and has a matching type; otherwise
		// the remembered name is cleared.
		if (!string.IsNullOrEmpty(KindPars.RecentBandsCompactFileName))
		{
			BandSet BA = this.BandSetList.GetLibraryItem_ByFileName(KindPars.RecentBandsCompactFileName, false);
			if (BA != null)
			{
				if ((BA.SetType & UsefulFlags) > 0)
				{
					return BA;
				}
			}
			KindPars.RecentBandsCompactFileName = null;
		}
		if (string.IsNullOrEmpty(KindPars.RecentBandsCompactFileName))
		{
			// Falls back to a fixed identifier per kind; the identifier itself is what gets
			// remembered as the recent name when it resolves.
			String DefIdentifier = null;
			switch (KindPars.Kind.BaseType)
			{
				case TrendBaseDataType.Spectrum2:
				case TrendBaseDataType.Spectrum3:
					DefIdentifier = "Standard";
					break;
				case TrendBaseDataType.Spectrum:
				case TrendBaseDataType.AutoSpectrum:
					DefIdentifier = "Standard";
					break;
				case TrendBaseDataType.AEEG2:
					DefIdentifier = "10";
					break;
			}
			BandSet BA = this.BandSetList.GetItem(DefIdentifier);
			if (BA != null)
			{
				KindPars.RecentBandsCompactFileName = DefIdentifier;
				return BA;
			}
		}
		// Next any qualifying set in the library, then the library's default item for the flags,
		// each remembered by its compact file name.
		BandSet BA_ = this.BandSetList.GetAnyItem(UsefulFlags);
		if (BA_ != null)
		{
			KindPars.RecentBandsCompactFileName = BA_.Parameters.CompactFileName;
			return BA_;
		}
		BandSet BA__ = this.BandSetList.GetDefaultItem(UsefulFlags, true);
		if (BA__ != null)
		{
			KindPars.RecentBandsCompactFileName = BA__.Parameters.CompactFileName;
			return BA__;
		}
		// Last resort is a new empty BandSet, so callers always receive an object whose Parameters
		// they read.
		return new BandSet();
	}
	// ========================================================================================
	public void CheckBands(TrendSlotLayout slotLayout)
	{
		TrendKindParameters KindPars = slotLayout.KindPars;
		// Kinds that need no bands end with both the name and the bands cleared.
		if (KindPars.BandsMode == RequiredBandsMode.NotRequired)
		{
			slotLayout.BandsCompactFileName = null;
			slotLayout.ActiveBands = null;
			return;
		}
		if (this.BandSetList == null) return;
		// Loaded bands whose file name differs from the slot's stored name are dropped, so the
		// name is what decides which bands are loaded later.
		if (slotLayout.ActiveBands != null)
		{
			if (slotLayout.ActiveBands.Parameters.CompactFileName != slotLayout.BandsCompactFileName)
			{
				slotLayout.ActiveBands = null;
			}
		}
		// This only chooses a name; loading the matching bands is left to PrepareBands.
		if (AllowBandNotSelected == false)
		{
			if (slotLayout.ActiveBands == null)
			{
				if (string.IsNullOrEmpty(slotLayout.BandsCompactFileName))
				{
					BandSet _BA = GetDefaultBands(KindPars);
					slotLayout.BandsCompactFileName = _BA.Parameters.CompactFileName;
				}
			}
		}
	}
	// ========================================================================================
	public void SetupMatrix(TrendSlotLayout slotLayout)
	{
		// Kinds without matrix support are reset to a plain channel list with no matrix or matrix
		// name.
		if (!(slotLayout.KindPars.ChannelMatrixSupported))
		{
			slotLayout.MatrixCompactFileName = null;
			slotLayout.AvMatrix = null;
			slotLayout.ChannelConfigMode = TrendChannelConfigurationMode.ChannelList;
			return;
		}
		if (this.MatrixList == null) return;
		// A loaded matrix whose file name no longer matches the stored name is dropped, leaving
		// the name to decide what PrepareChannels loads.
		if (slotLayout.AvMatrix != null)
		{
			if (slotLayout.AvMatrix.Parameters.CompactFileName != slotLayout.MatrixCompactFileName)
			{
				slotLayout.AvMatrix = null;
			}
		}
		// With neither a matrix nor a name there is nothing to load, so the slot falls back to
		// ChannelList; a name without a matrix is left for PrepareChannels.
		if (slotLayout.AvMatrix == null)
		{
			if (string.IsNullOrEmpty(slotLayout.MatrixCompactFileName))
			{
				slotLayout.MatrixCompactFileName = null;
				slotLayout.AvMatrix = null;
				slotLayout.ChannelConfigMode = TrendChannelConfigurationMode.ChannelList;
			}
		}
	}
	// ========================================================================================
	public void ValidateCalcParams()
	{
		// Each stored entry validates itself; a missing list becomes empty so later lookups can
		// add to it.
		if (this.TrendCalcParList != null)
		{
			foreach (TrendCalculationParameters TCP in TrendCalcParList)
			{
				TCP.Validate();
			}
		}
		else
		{
			this.TrendCalcParList = new List<TrendCalculationParameters>();
		}
	}
	// ======================================================================================== 

	// ========================================================================================
	// ========================================================================================
	void IParametersBase.Validate(bool ForceReset)
	{
		// Validation order is layout, then kinds, then calculation parameters.
		ValidateLayout();
		this.ValidateKinds();
		ValidateCalcParams();
	}

	/// <summary>
	/// A one-shot option: Clone resets it to All on this object after each use, so a restricted
	/// clone must set it again beforehand.
	/// </summary>
	[XmlIgnore]
	public DashboardCloneOptions CloneOptions = DashboardCloneOptions.All;
	public override object Clone()
	{
		DashboardConfigParameters Clone = base.Clone() as DashboardConfigParameters;
		// When calculation parameters are not to be cloned, the clone shares this object's list
		// instance, so changes through either object are seen by both.
		if ((CloneOptions & DashboardCloneOptions.DisableCloneCalculationParameters) == 0)
		{
			if (TrendCalcParList != null)
			{
				Clone.TrendCalcParList = new List<TrendCalculationParameters>();
				foreach (TrendCalculationParameters TCP in TrendCalcParList)
				{
					Clone.TrendCalcParList.Add(TCP.Clone() as TrendCalculationParameters);
				}
			}
			else
			{
				Clone.TrendCalcParList = null;
			}
		}
		else
		{
			Clone.TrendCalcParList = TrendCalcParList;
		}
		// Time points and cached draw data are copied item by item through each item's Clone, and
		// a null list stays null in the clone.
		if (TimePointList != null)
		{
			Clone.TimePointList = new List<TimePoint>();
			foreach (TimePoint TP in TimePointList)
			{
				Clone.TimePointList.Add(TP.Clone() as TimePoint);
			}
		}
		else
		{
			Clone.TimePointList = null;
		}
		if (TimePointDrawDataList != null)
		{
			Clone.TimePointDrawDataList = new List<TimePointDrawData>();
			foreach (TimePointDrawData TDD in TimePointDrawDataList)
			{
				Clone.TimePointDrawDataList.Add(TDD.Clone() as TimePointDrawData);
			}
		}
		else
		{
			Clone.TimePointDrawDataList = null;
		}
		// Resets the option on this source object, not on the clone.
		CloneOptions = DashboardCloneOptions.All;
		return Clone;
	}

	// ========================================================================================
	public void Implant(DashboardConfigParameters Pars, bool EntireModeEnabled)
	{
		// The panel mode and the two common settings are copied here before the base implant runs;
		// the panel mode is not serialized, so this is one of the ways it is set.
		this._panelMode = Pars._panelMode;
		this.Common_BoardScrollOperation = Pars.Common_BoardScrollOperation;
		this.Common_DerPanelInfoMode = Pars.Common_DerPanelInfoMode;
		base.Implant(Pars, EntireModeEnabled);
		return;
	}
	// ========================================================================================
}
}
