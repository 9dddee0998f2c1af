/*
 * Holds the display settings of one processing window, keyed by ProcType, and maps them to XML
 * through XmlSerializer attributes. Some enums are stored through integer attributes, and
 * runtime-only objects are excluded from the XML. SetDefaults fills in the user-facing choices for
 * the current ProcType and then rebuilds the chunking list. SetMandatory, or Validate with the
 * field's ProcType, sets the private-setter availability flags, and those flags limit what
 * ShowMoreEnabled and AsymmetryPossible return or store. Clone gives the copy its own slice,
 * sub-view and measure lists, while GetSliceLayoutParameters finds or creates slice settings per
 * view mode.
 */
namespace Ralvidor.Parameters
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using System.ComponentModel;


	using Ralvidor.Essentials;
	using Ralvidor.CommonData;

	/// <summary>
	/// Supports ICloneable through the parameterless Clone, which keeps the band and pair objects.
	/// Callers that need them dropped use Clone(false).
	/// </summary>
	public class WindowLayoutParameters : ICloneable
	{
		/// <summary>
		/// Every switch in the class branches on this field. The parameterless constructor, which
		/// XmlSerializer needs, leaves it at the enum's zero value until XML or a caller sets it.
		/// </summary>
		[XmlAttribute( AttributeName = "ProcType" )]
		public ProcessingType ProcType;

		public WindowLayoutParameters()
		{
		}

		/// <summary>
		/// Sets only ProcType. View modes, measure list, chunking and all availability flags stay
		/// unset until SetDefaults and SetMandatory run.
		/// </summary>
		public WindowLayoutParameters( ProcessingType ProcType )
		{
			this.ProcType = ProcType;
		}

		#region Slices and SubVievMode

		/// <summary>
		/// Written as repeated Slice elements with no wrapper element. GetSliceLayoutParameters
		/// creates the list if it is null and appends to it.
		/// </summary>
		[XmlElement( ElementName = "Slice" )]
		public List< SliceLayoutBaseParameters > SliceLayoutParList;

		/// <summary>
		/// Written as the ActiveMode attribute. HorizonalControlForViewModeEnabled reads it, and
		/// SetDefaults overwrites it for every listed ProcType.
		/// </summary>
		[XmlAttribute( AttributeName = "ActiveMode" )]
		public GlobalProcessingViewMode ViewMode;

		[XmlAttribute( AttributeName = "PlotSubMode" )]
		public GlobalSubViewMode PlotSubViewMode
		{
			get { return ( _PlotSubViewMode ); }
			set { _PlotSubViewMode = value; }
		}
		GlobalSubViewMode _PlotSubViewMode;
		[XmlAttribute( AttributeName = "TopoSubMode" )]
		public GlobalSubViewMode TopoSubViewMode
		{
			get { return ( _TopoSubViewMode ); }
			set { _TopoSubViewMode = value; }
		}
		GlobalSubViewMode _TopoSubViewMode;

		[XmlIgnore]
		public GlobalValueProcessingMode AlternateValueMode;

		[XmlIgnore]
		public GlobalSubViewMode DefaultPlotSubViewMode = GlobalSubViewMode.Automatical;

		[XmlIgnore]
		public GlobalSubViewMode DefaultTopoSubViewMode = GlobalSubViewMode.Scalp;

		/// <summary>
		/// Carries AlternateValueMode to XML as a number rather than an enum name. The setter casts
		/// any uint back without a range check, so a number with no named member loads as an
		/// unnamed enum value.
		/// </summary>
		[XmlAttribute( AttributeName = "AltValue" )]
		public uint	_valuemode
		{
			get { return ( (uint)AlternateValueMode ); }
			set { AlternateValueMode = (GlobalValueProcessingMode)value; }
		}


		#endregion

		#region Parameters

		[XmlAttribute( AttributeName = "NormMode" )]
		public NormalizationMode ValueNormMode = NormalizationMode.None;

		/// <summary>
		/// XmlIgnore fields are never read from XML, so after loading they hold their initializer
		/// values, such as Amplitude_μV here, or their type's default.
		/// </summary>
		[XmlIgnore]
		public MeasureUnits VerticalUnits = MeasureUnits.Amplitude_μV;

		[XmlIgnore]
		public MeasureUnits HorizontalUnits = MeasureUnits.Amplitude_μV;

		[XmlAttribute( AttributeName = "RangeMode" )]
		public RangeProcessingMode RangeMode = RangeProcessingMode.Sum;

		[XmlIgnore]
		public PairsMode PairsMode = PairsMode.None;

		/// <summary>
		/// Same number-for-enum pattern as _valuemode, written as the PairsMode attribute.
		/// </summary>
		[XmlAttribute( AttributeName = "PairsMode" )]
		public int _pairsMode
		{
			get { return ( (int)PairsMode ); }
			set { PairsMode = (PairsMode)value; }
		}

		/// <summary>
		/// SetDefaults sets 2 for Coherence and Correlation and 0 for the other listed types.
		/// </summary>
		[XmlAttribute( AttributeName = "PairsAvail" )]
		public int	PairsAvailableMode { get; set; }

		[XmlAttribute( AttributeName = "Asymmetry" )]
		public bool	Asymmetry;

		/// <summary>
		/// Only this file name is written to XML. ActivePairs is not, so after loading it is null
		/// until other code fills it.
		/// </summary>
		[XmlAttribute( AttributeName = "PairsFile" )]
		public string	PairSetCompactFileName;

		[XmlIgnore]
		public PairSet	ActivePairs;

		[XmlAttribute( AttributeName = "BandsFile" )]
		public string	BandSetCompactFileName_;		// extended by '_' so as XmlSerializer wouldn't mess it due to .

		/// <summary>
		/// Not serialized. Clone(false) clears it in the copy, next to ActivePairs.
		/// </summary>
		[XmlIgnore]
		public BandSet	ActiveBands;

		[XmlIgnore]
		public Int32		ValidBandsCount;

		[XmlIgnore]
		public FirSpecification ReservedFirSpec;

		[XmlElement( ElementName = "ManualBand" )]
		public Band	ManualBand;

		[XmlElement( ElementName = "ActiveBand" )]
		public Band	ActiveBand;

		[XmlAttribute( AttributeName = "SyncEEG" )]
		public bool SyncEpochWithEEG = true;

		/// <summary>
		/// Written as repeated MsrID elements. Clone copies it into a new list, and SetDefaults for
		/// Measurement replaces it.
		/// </summary>
		[XmlElement( ElementName = "MsrID" )]
		public List< MeasureID >	MeasureIDList;

		[XmlAttribute( AttributeName = "RelationBand" )]
		public bool RelationBandEnabled;

		[XmlIgnore]
		public bool ExpressionAppeared;

		/// <summary>
		/// A reference shared by MemberwiseClone, so a copy and its original point at the same
		/// ChunkList. SetChunkingDefaults replaces it with a new object each time.
		/// </summary>
		[XmlElement( ElementName = "Chunks" )]
		public ChunkingModeList ChunkList;

		/// <summary>
		/// Appends five IDs without clearing the list. Callers null the list first (SetDefaults) or
		/// call it only when the list is null (SetMandatory), so the five entries appear once.
		/// </summary>
		private void SetDefaultMeasureIDList()
		{
			if ( MeasureIDList == null )
				MeasureIDList = new List< MeasureID >();

			MeasureIDList.Add( MeasureID.Duration );
			MeasureIDList.Add( MeasureID.ImpactsCount );
			MeasureIDList.Add( MeasureID.ImpactRate );
			MeasureIDList.Add( MeasureID.PSD10_1 );
			MeasureIDList.Add( MeasureID.K_indexRMS );
		}

		#endregion

		#region Available options

		/// <summary>
		/// Starts true, so once ShowMoreAvailable is true, ShowMoreEnabled reads true unless
		/// something has assigned false.
		/// </summary>
		private bool	_ShowMoreEnabled = true;

		#region Options

		/// <summary>
		/// DefaultValue does not initialise the property. The auto-property starts false, which
		/// makes ShowMoreEnabled read false until SetMandatory runs.
		/// </summary>
		[XmlIgnore][DefaultValue( true )]
		public bool ShowMoreAvailable { get; private set; }

		/// <summary>
		/// When XmlSerializer writes the object it reads this getter. With ShowMoreAvailable false,
		/// the ShowMore attribute is written as false whatever value is stored.
		/// </summary>
		[XmlAttribute( AttributeName = "ShowMore" )]
		public bool	ShowMoreEnabled 
		{

			get { return ( ShowMoreAvailable ? _ShowMoreEnabled : false ); }
			set
			{
				// The value is stored as given and read back as false while ShowMoreAvailable is
				// false. ShowMoreAvailable is set only by SetMandatory, so a value assigned
				// before SetMandatory runs, as during XML loading, is kept for later.
				_ShowMoreEnabled = value;
			}
		}

		/// <summary>
		/// A bitwise test. It is false for Mapping and for any ProcType sharing a bit with
		/// InstantMeasuresMask, and true for the others.
		/// </summary>
		[XmlIgnore][DefaultValue( true )]
		public Boolean ViewModeAvailable
		{
			get { return ( ProcType != ProcessingType.Mapping && ( ProcType & ProcessingType.InstantMeasuresMask ) == 0 ); }
		}

		#region Chart options

		/// <summary>
		/// Set only by SetMandatory. Correlation turns off histogram mode, Indices turns off
		/// unified mode, and the other types listed turn all four on or all four off.
		/// </summary>
		[XmlIgnore][DefaultValue( true )]
		public Boolean	ChartModeDistrAvailable { get; private set; }
		[XmlIgnore][DefaultValue( true )]
		public Boolean	ChartModeVertAvailable { get; private set; }
		[XmlIgnore][DefaultValue( true )]
		public Boolean	ChartModeUnifiedAvailable { get; private set; }
		[XmlIgnore][DefaultValue( true )]
		public Boolean	ChartModeHystoAvailable { get; private set; }

		/// <summary>
		/// True when any one chart mode is available. Indices, with only Unified off, gives true,
		/// and Mapping, with all four off, gives false.
		/// </summary>
		[XmlIgnore]
		public Boolean	ChartMode_Available
		{
			get
			{
				return ( ChartModeDistrAvailable || ChartModeVertAvailable || ChartModeUnifiedAvailable || ChartModeHystoAvailable );
			}
		}

		#endregion

		[XmlIgnore][DefaultValue( true )]
		public bool	MapsModeAvailable { get; private set; }
		[XmlIgnore][DefaultValue( true )]
		public bool	LigatureModeAvailable { get; private set; }
		[XmlIgnore][DefaultValue( true )]
		public bool	TableModeAvailable { get; private set; }
		[XmlIgnore][DefaultValue( true )]
		public bool	ValueControlAvailable { get; private set; }
		[XmlIgnore][DefaultValue( true )]
		public bool	AsymmetryAvailable { get; private set; }
		[XmlIgnore][DefaultValue( true )]
		public bool PublishAvailable { get; private set; }

		/// <summary>
		/// True only while ViewMode is Plot, which SetDefaults chooses for Spectrum, Coherence,
		/// Correlation, Indices and the two plot-style instant types.
		/// </summary>
		[XmlIgnore]
		public bool HorizonalControlForViewModeEnabled
		{
			get { return ( ViewMode == GlobalProcessingViewMode.Plot ); }
		}

		[XmlIgnore][DefaultValue( true )]
		public bool AsymmetryPossible
		{
			get { return ( _AsymmetryPossible ); }
			set
			{
				// AsymmetryAvailable comes from SetMandatory, so a true value assigned before that
				// call is stored as false.
				_AsymmetryPossible = AsymmetryAvailable ? value : false;
			}
		}
		bool _AsymmetryPossible;

		[XmlIgnore][DefaultValue( true )]
		public bool MapNormalizationAvailable { get; private set; }

		/// <summary>
		/// False when ChunkList is null, as the instant types leave it, or disabled. After
		/// SetChunkingDefaults only Correlation and Mapping give true.
		/// </summary>
		[XmlIgnore]
		public bool ChunkingAvailable { get { return ( ( ChunkList != null && ChunkList.Enabled ) ); } }

		#endregion

		#region Filters options

		/// <summary>
		/// SetMandatory gives 2 to Spectrum, Coherence, Indices, InstantMeasures and
		/// InstantMeasuresBFB, 1 to Correlation, and 0 to Mapping, Measurement and
		/// InstantMeasuresMaps.
		/// </summary>
		[XmlIgnore][DefaultValue( 0 )]
		public Int32 BandsAvailableMode { get; private set; }			//	0 - disabled, 1 - one global band, 2- enabled

		[XmlIgnore][DefaultValue( false )]
		public bool SingleBandsAvailable { get; private set; }

		[XmlIgnore][DefaultValue( false )]
		public bool RelationBandAvailable { get; private set; }

		#endregion

		#endregion

		/// <summary>
		/// A null array clears ChunkList. Any other array builds a new list, so choices held in the
		/// previous ChunkList are dropped, and Enabled is set after PopulateList has filled it.
		/// </summary>
		private void	PopulateChunkingModeList( Boolean Enabled, Single[] seconds )
		{
			if ( seconds == null )
			{
				ChunkList = null;
				return;
			}

			ChunkList = new ChunkingModeList();
			ChunkList.PopulateList( seconds );
			ChunkList.Enabled = Enabled;
		}

		/// <summary>
		/// This method sets up default parameters for given ProcType.
		/// </summary>
		public void SetDefaults()
		{
			// Sets no availability flags. A ProcType outside these cases leaves every field
			// unchanged, but SetChunkingDefaults below still runs.
			switch ( ProcType )
			{
				case ProcessingType.Spectrum:
				ViewMode			   = GlobalProcessingViewMode.Plot;
				PlotSubViewMode		   = GlobalSubViewMode.Automatical;
				TopoSubViewMode		   = GlobalSubViewMode.Scalp;
				RangeMode			   = RangeProcessingMode.Sum;
				PairsAvailableMode	   = 0;
				break;

				case ProcessingType.Coherence:
				ViewMode			   = GlobalProcessingViewMode.Plot;
				PlotSubViewMode		   = GlobalSubViewMode.Automatical;
				TopoSubViewMode		   = GlobalSubViewMode.Scalp;
				RangeMode			   = RangeProcessingMode.Average;
				PairsAvailableMode	   = 2;
				break;

				case ProcessingType.Correlation:
				ViewMode			   = GlobalProcessingViewMode.Plot;
				PlotSubViewMode		   = GlobalSubViewMode.Automatical;
				TopoSubViewMode		   = GlobalSubViewMode.Scalp;
				RangeMode			   = RangeProcessingMode.Average;
				PairsAvailableMode	   = 2;
				break;

				case ProcessingType.Indices:
				ViewMode			   = GlobalProcessingViewMode.Plot;
				PlotSubViewMode		   = GlobalSubViewMode.Automatical;
				TopoSubViewMode		   = GlobalSubViewMode.Scalp;
				RangeMode			   = RangeProcessingMode.Sum;
				PairsAvailableMode	   = 0;
				break;

				case ProcessingType.Mapping:
				ViewMode			   = GlobalProcessingViewMode.Scalp;
				PlotSubViewMode		   = GlobalSubViewMode.Scalp;
				TopoSubViewMode		   = GlobalSubViewMode.Scalp;
				RangeMode			   = RangeProcessingMode.None;
				PairsAvailableMode	   = 0;
				break;

				case ProcessingType.Measurement:
				ViewMode			   = GlobalProcessingViewMode.Table;
				PlotSubViewMode		   = GlobalSubViewMode.Scalp;
				TopoSubViewMode		   = GlobalSubViewMode.Scalp;
				RangeMode			   = RangeProcessingMode.None;
				PairsAvailableMode	   = 0;
				// Measurement gets its measure list here, replacing any earlier list, through the
				// same append path as SetMandatory when the list is null.
				MeasureIDList = null;
				SetDefaultMeasureIDList();
				break;

				case ProcessingType.InstantMeasures:
				// These two types do not touch PlotSubViewMode or TopoSubViewMode, so whatever
				// values were there before remain.
				case ProcessingType.InstantMeasuresBFB:
				ViewMode			   = GlobalProcessingViewMode.Plot;
				RangeMode			   = RangeProcessingMode.None;
				PairsAvailableMode	   = 0;
				break;

				// Only TopoSubViewMode is set here, to InstantMeasures. PlotSubViewMode keeps its
				// earlier value.
				case ProcessingType.InstantMeasuresMaps:
				ViewMode			   = GlobalProcessingViewMode.Scalp;
				TopoSubViewMode		   = GlobalSubViewMode.InstantMeasures;
				RangeMode			   = RangeProcessingMode.None;
				PairsAvailableMode	   = 0;
				break;
			}

			// Runs after the view settings, so every SetDefaults call replaces a ChunkList that
			// was loaded or edited earlier.
			SetChunkingDefaults();
		}

		/// <summary>
		/// This method updates chunking related option when filters settings are changed
		/// </summary>
		public void SetChunkingDefaults()
		{
			// Each array is handed to ChunkingModeList.PopulateList. Correlation and Mapping start
			// enabled, and the other listed types start disabled. A ProcType outside these cases
			// leaves ChunkList untouched.
			switch ( ProcType )
			{
				case ProcessingType.Spectrum:
				PopulateChunkingModeList( false, new Single[] { 0,1,2,3,4,5,6,7,8,9,10,16,32 } );
				break;

				case ProcessingType.Coherence:
				PopulateChunkingModeList( false, new Single[] { 0,10,20,30,40,50,60 } );
				break;

				case ProcessingType.Correlation:
				PopulateChunkingModeList( true, new Single[] { 0,1,2,4,6,8,16 } );
				break;

				case ProcessingType.Indices:
				PopulateChunkingModeList( false, new Single[] { 0,1,2,4,8,16,32 } );
				break;

				case ProcessingType.Mapping:
				PopulateChunkingModeList( true, new Single[] { 0,1 } );
				break;

				case ProcessingType.Measurement:
				PopulateChunkingModeList( false, new Single[] { 0,1,2,3,4,5,10,20,30,60 } );
				break;

				// Instant parameters don't support chunking
				case ProcessingType.InstantMeasures:
				case ProcessingType.InstantMeasuresMaps:
				case ProcessingType.InstantMeasuresBFB:
				// A null array makes PopulateChunkingModeList set ChunkList to null, so
				// ChunkingAvailable reads false for these types.
				PopulateChunkingModeList( false, null );
				break;
			};
		}

		/// <summary>
		/// Uses the ProcType argument, which hides the field of the same name, so the flags follow
		/// the argument even when it differs from this.ProcType. Each listed case assigns all
		/// fifteen flags, and an unlisted type leaves them as they were.
		/// </summary>
		public void SetMandatory( ProcessingType ProcType )
		{
			switch ( ProcType )
			{
				case ProcessingType.Spectrum:
				ShowMoreAvailable	   = true;

				ChartModeDistrAvailable  = true;
				ChartModeVertAvailable	 = true;
				ChartModeUnifiedAvailable = true;
				ChartModeHystoAvailable	 = true;
				MapsModeAvailable		 = true;
				LigatureModeAvailable	 = false;
				TableModeAvailable		 = true;
				ValueControlAvailable	 = true;
				// AsymmetryPossible checks this flag only when it is assigned. A value stored
				// before the flag changes is not re-checked here.
				AsymmetryAvailable		 = true;
				MapNormalizationAvailable = true;
			
				BandsAvailableMode	   = 2;
				SingleBandsAvailable   = false;
				RelationBandAvailable   = true;
				PublishAvailable		= true;
				break;

				case ProcessingType.Coherence:
				ShowMoreAvailable	   = true;

				ChartModeDistrAvailable  = true;
				ChartModeVertAvailable	 = true;
				ChartModeUnifiedAvailable = true;
				ChartModeHystoAvailable	 = true;
				MapsModeAvailable		 = true;
				LigatureModeAvailable	 = true;
				TableModeAvailable		 = true;
				ValueControlAvailable	 = false;
				AsymmetryAvailable		 = false;
				MapNormalizationAvailable = true;
			
				BandsAvailableMode	   = 2;
				SingleBandsAvailable   = false;
				RelationBandAvailable   = true;
				PublishAvailable		= true;
				break;

				case ProcessingType.Correlation:
				ShowMoreAvailable	   = true;

				ChartModeDistrAvailable  = true;
				ChartModeVertAvailable	 = true;
				ChartModeUnifiedAvailable = true;
				ChartModeHystoAvailable	 = false;
				MapsModeAvailable		 = true;
				LigatureModeAvailable	 = true;
				TableModeAvailable		 = true;
				ValueControlAvailable	 = false;
				AsymmetryAvailable		 = false;
				MapNormalizationAvailable = false;
			
				BandsAvailableMode	   = 1;
				SingleBandsAvailable   = true;
				RelationBandAvailable   = false;
				PublishAvailable		= true;
				break;

				case ProcessingType.Indices:
				ShowMoreAvailable	   = true;

				ChartModeDistrAvailable  = true;
				ChartModeVertAvailable	 = true;
				ChartModeUnifiedAvailable = false;
				ChartModeHystoAvailable	 = true;
				MapsModeAvailable		 = true;
				LigatureModeAvailable	 = false;
				TableModeAvailable		 = true;
				ValueControlAvailable	 = false;
				AsymmetryAvailable		 = true;
				MapNormalizationAvailable = true;
			
				BandsAvailableMode	   = 2;
				SingleBandsAvailable   = false;
				RelationBandAvailable   = true;
				PublishAvailable		= true;
				break;

				case ProcessingType.Mapping:
				ShowMoreAvailable	   = true;

				ChartModeDistrAvailable  = false;
				ChartModeVertAvailable	 = false;
				ChartModeUnifiedAvailable = false;
				ChartModeHystoAvailable	 = false;
				MapsModeAvailable		 = true;
				LigatureModeAvailable	 = false;
				TableModeAvailable		 = false;
				ValueControlAvailable	 = false;
				AsymmetryAvailable		 = false;
				MapNormalizationAvailable = true;
			
				BandsAvailableMode	   = 0;
				SingleBandsAvailable   = false;
				RelationBandAvailable   = false;
				PublishAvailable		= true;
				break;

				case ProcessingType.Measurement:
				// Once ShowMoreAvailable is false, ShowMoreEnabled reads false, while the stored
				// _ShowMoreEnabled is kept for a later type that allows it.
				ShowMoreAvailable		= false;

				ChartModeDistrAvailable  = false;
				ChartModeVertAvailable	 = false;
				ChartModeUnifiedAvailable = false;
				ChartModeHystoAvailable	 = false;
				MapsModeAvailable		 = true;
				LigatureModeAvailable	 = false;
				TableModeAvailable		 = true;
				ValueControlAvailable	 = false;
				AsymmetryAvailable		 = false;
				MapNormalizationAvailable = false;
			
				BandsAvailableMode	   = 0;
				SingleBandsAvailable   = false;
				RelationBandAvailable   = false;
				PublishAvailable		= true;
				// Fills the list only when it is null. A list loaded from MsrID elements, even an
				// empty one, is left as it is.
				if ( MeasureIDList == null )
					SetDefaultMeasureIDList();
				break;

				case ProcessingType.InstantMeasures:
				case ProcessingType.InstantMeasuresBFB:
				ShowMoreAvailable		= false;

				ChartModeDistrAvailable  = false;
				ChartModeVertAvailable	 = false;
				ChartModeUnifiedAvailable = false;
				ChartModeHystoAvailable	 = false;
				MapsModeAvailable		 = false;
				LigatureModeAvailable	 = false;
				TableModeAvailable		 = false;
				ValueControlAvailable	 = true;
				AsymmetryAvailable		 = false;
				MapNormalizationAvailable = false;
			
				BandsAvailableMode	   = 2;
				SingleBandsAvailable   = false;
				RelationBandAvailable   = false;
				PublishAvailable		= true;
				break;

				case ProcessingType.InstantMeasuresMaps:
				ShowMoreAvailable		= false;

				ChartModeDistrAvailable  = false;
				ChartModeVertAvailable	 = false;
				ChartModeUnifiedAvailable = false;
				ChartModeHystoAvailable	 = false;
				MapsModeAvailable		 = false;
				LigatureModeAvailable	 = false;
				TableModeAvailable		 = false;
				ValueControlAvailable	 = false;
				AsymmetryAvailable		 = false;
				MapNormalizationAvailable = false;
			
				BandsAvailableMode	   = 0;
				SingleBandsAvailable   = false;
				RelationBandAvailable   = false;
				PublishAvailable		= true;
				break;

			}
		}

		/// <summary>
		/// The availability flags are XmlIgnore and private-set, so an object read from XML needs
		/// this call to get flags matching its ProcType.
		/// </summary>
		public void Validate()
		{
			SetMandatory( ProcType );
			return;
		}

		public WindowLayoutParameters Clone( bool KeepObjects )
		{
			// MemberwiseClone copies field values, so reference fields such as ChunkList and
			// ActiveBands still point at the original's objects until the steps below replace
			// them.
			WindowLayoutParameters w = (WindowLayoutParameters)MemberwiseClone();

			// With KeepObjects false the copy holds no band or pair objects. The original keeps
			// its own.
			if ( !KeepObjects )
			{
				w.ActiveBands = null;
				w.ActivePairs = null;
			}

			if ( SliceLayoutParList != null )
			{
				w.SliceLayoutParList = new List<SliceLayoutBaseParameters>();


				// Each slice is cloned by its own Clone. Then its sub-view list is rebuilt here
				// from clones of the source items, so adding or removing sub-views in the copy
				// does not change the original's list.
				for (int ind = 0; ind < SliceLayoutParList.Count; ind++)
				{
					w.SliceLayoutParList.Add(SliceLayoutParList[ind].Clone() as SliceLayoutBaseParameters);

					if (! KeepObjects)
					{
						// Cleared only on the copy's slice, which is the per-slice match for
						// dropping ActiveBands and ActivePairs above.
						w.SliceLayoutParList[ind].BandPalette = null;
					}
					if (SliceLayoutParList[ind].SubViewModeParsList != null)
					{
						w.SliceLayoutParList[ind].SubViewModeParsList = new List<SubViewModeBaseParameters>();
						foreach (SubViewModeBaseParameters mod in SliceLayoutParList[ind].SubViewModeParsList)
						{
							SubViewModeBaseParameters sw = mod.Clone() as SubViewModeBaseParameters;
							w.SliceLayoutParList[ind].SubViewModeParsList.Add(sw);
						}
					}
					else
					{
						SliceLayoutParList[ind].SubViewModeParsList = null;
					}
				}
			}

			// A new list holding the same items, so adding or removing measures in the copy leaves
			// the original's list unchanged. A null list stays null.
			if ( MeasureIDList != null )
			{
				w.MeasureIDList = new List< MeasureID >();

				foreach ( MeasureID id in MeasureIDList )
					w.MeasureIDList.Add( id );
			}
			else w.MeasureIDList = null;

			return ( w );
		}

		/// <summary>
		/// The ICloneable entry point keeps ActiveBands, ActivePairs and slice palettes in the
		/// copy.
		/// </summary>
		public object Clone()
		{
			return ( Clone( true ) );
		}

		/// <summary>
		/// Builds a new list on each call, in a fixed order per ProcType, without checking the
		/// availability flags. An unlisted ProcType gives an empty list, and the third argument is
		/// 1 only for the Ligature entries.
		/// </summary>
		public List<ViewModeDescription> GetViewModeList()
		{
			List<ViewModeDescription> modeList = new List<ViewModeDescription>();

			switch( ProcType )
			{
			case ProcessingType.InstantMeasures:
			case ProcessingType.InstantMeasuresBFB:
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Table, GlobalSubViewMode.None, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Unified, 0 ));
				break;

			case ProcessingType.InstantMeasuresMaps:
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Scalp, GlobalSubViewMode.InstantMeasures, 0 ));
				break;

			case ProcessingType.Indices:
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Distribution, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Vertical, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Unified, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Histogram, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Scalp, GlobalSubViewMode.Scalp, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Table, GlobalSubViewMode.Table, 0 ));
				break;

			case ProcessingType.Spectrum:
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Distribution, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Vertical, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Unified, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Histogram, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Scalp, GlobalSubViewMode.Scalp, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Table, GlobalSubViewMode.Table, 0 ));
				break;

			case ProcessingType.Correlation:
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Distribution, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Vertical, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Unified, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Histogram, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Scalp, GlobalSubViewMode.Scalp, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Ligature, GlobalSubViewMode.Ligature, 1 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Table, GlobalSubViewMode.Table, 0 ));
				break;

			case ProcessingType.Coherence:
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Distribution, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Vertical, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Unified, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Plot, GlobalSubViewMode.Histogram, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Scalp, GlobalSubViewMode.Scalp, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Ligature, GlobalSubViewMode.Ligature, 1 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Table, GlobalSubViewMode.Table, 0 ));
				break;

			case ProcessingType.Mapping:
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Scalp, GlobalSubViewMode.Scalp, 0 ));
				break;

			case ProcessingType.Measurement:
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Scalp, GlobalSubViewMode.Scalp, 0 ));
				modeList.Add( new ViewModeDescription(GlobalProcessingViewMode.Table, GlobalSubViewMode.Table, 0 ));
				break;
			}
			return modeList;
		}

		/// <summary>
		/// The ProcType argument is not read. The first slice whose ViewMode matches ends the
		/// search, and if it is not a T, 'as' yields null and a new T is created and appended next
		/// to it.
		/// </summary>
		public T GetSliceLayoutParameters<T>( ProcessingType ProcType, GlobalProcessingViewMode ViewMode ) where T : SliceLayoutBaseParameters, new()
		{
			T SliceLayoutParameters = default(T);
			// The list is created when missing, so after this call SliceLayoutParList is never
			// null and holds the returned object.
			if ( SliceLayoutParList == null )
			{
				SliceLayoutParList = new List<SliceLayoutBaseParameters>();
			}
			foreach (SliceLayoutBaseParameters parameters in SliceLayoutParList)
			{
				if ( parameters.ViewMode==ViewMode )
				{
					SliceLayoutParameters = parameters as T;
					break;
				}

			}
			if ( SliceLayoutParameters==null )
			{
				Object SliceLayoutParametersObject = Activator.CreateInstance(typeof(T));
				SliceLayoutParameters = ( T )SliceLayoutParametersObject;
				// The new slice gets its view mode before SetDefaults runs on it, and it is added
				// to the list. The next call with the same ViewMode then finds this instance.
				SliceLayoutParameters.SetSliceLayoutViewMode( ViewMode );
				SliceLayoutParameters.SetDefaults();

				SliceLayoutParList.Add(SliceLayoutParameters);
			}

			return SliceLayoutParameters;
		}


	}




}
