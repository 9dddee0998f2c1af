/*
 * Describes a graphic occurrence as display attributes on top of Occurrence: style, layer,
 * altitude, colours, text, icon and link. Each is written as an XML attribute, either directly or
 * through a string wrapper property over an XmlIgnore field. Every non-default constructor runs
 * the same three steps in order. It copies the static parameters from an occurrence type or a
 * template, then sets offsets and an optional OccurrenceTail, then calls SetDefaultAttributes. The
 * shown text is built by GetDisplayedTitle and GetDisplayedTitleText, and UpdateDisplayedTitle
 * caches it in displayedText, which DisplayedText and ToString return.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using Ralvidor.Essentials;

namespace Ralvidor.ObsaNor.Depository
{
	[Serializable()]
	public class GraphicOccurrence : Occurrence
	{
		[XmlAttribute(AttributeName = "Style")]
		public OccurrenceDisplayStyle DispStyle = OccurrenceDisplayStyle.TextOnLine;

		[XmlAttribute(AttributeName = "Layer")]
		public int Layer;
		/// <summary>
		/// ValidateAltitude clamps Altitude and the tail's AltitudeStart and AltitudeStop into the
		/// range 0 to AltitudeMax.
		/// </summary>
		public const int AltitudeMin = 0;
		public const int AltitudeMax = 10000;
		[XmlAttribute(AttributeName = "Alt")]
		public int Altitude;
		/// <summary>
		/// LinkMode is not serialized directly; it is read and written through the "Link" attribute
		/// by _LinkMode.
		/// </summary>
		[XmlIgnore]
		public LabelLinkMode LinkMode;
		[XmlAttribute(AttributeName = "Text")]
		public string Text;

		/// <summary>
		/// These limits are used by GetDisplayedTitleText: the text is cut to 400 characters, then
		/// passed to GetSpletString when it is longer than the 32-character line limit.
		/// </summary>
		private const int DisplayedTextLengthTotalMax = 400;
		private const int DisplayedTextLengthLineMax = 32;
		[XmlAttribute(AttributeName = "UID")]
		public UID Link_UID = UID.NONE;
		[XmlAttribute(AttributeName = "RUID")]
		public UID Link_RUID = UID.NONE;

		/// <summary>
		/// The value -1 means no icon; the getter then returns null, so XmlSerializer leaves the
		/// attribute out. A value that does not parse resets the field to -1 instead of the 0 that
		/// TryParse leaves behind.
		/// </summary>
		[XmlAttribute(AttributeName = "Icon")]
		public string __IconIndex {
			get {
				if( IconIndex == -1 )
					return null;
				return IconIndex.ToString();
			}
			set {
				if( !int.TryParse( value, out IconIndex ) )
					IconIndex = -1;
			}
		}
		[XmlIgnore]
		public int IconIndex = -1;
		[XmlAttribute(AttributeName = "Link")]
		public string _LinkMode {
			// Only Interval, Start, Stop and Sync are written; any other mode gives null, so the
			// attribute is omitted and reads back as NONE.
			get {
				if( LinkMode == LabelLinkMode.Interval || LinkMode == LabelLinkMode.Start ||
				    LinkMode == LabelLinkMode.Stop || LinkMode == LabelLinkMode.Sync ) {
					return LinkMode.ToString();
				}
				return null;
			}
			set {
				// A missing attribute, or text that is not a LabelLinkMode name, leaves the mode
				// at NONE.
				if( value == null ) {
					LinkMode = LabelLinkMode.NONE;
					return;
				}
				LabelLinkMode mode;
				if( Enum.TryParse<LabelLinkMode>( value, out mode ) )
					LinkMode = mode;
				else
					LinkMode = LabelLinkMode.NONE;
			}
		}
		[XmlAttribute(AttributeName = "TextColor")]
		public string FontRGBStr {
			get {
				return CommonProc.DWORDToStr( TextColor, 16u );
			}
			set {
				TextColor = CommonProc.StrToDWORD( value, 16u );
			}
		}
		[XmlIgnore]
		public uint TextColor;
		[XmlAttribute(AttributeName = "BackColor")]
		public string BackRGBStr {
			get{ 
				return CommonProc.DWORDToStr( BackColor, 16u );
			}
			set {
				BackColor = CommonProc.StrToDWORD( value, 16u );
			}
		}
		[XmlIgnore]
		public uint BackColor;
		[XmlAttribute(AttributeName = "FrameColor")]
		public string FrameRGBStr {
			get {
				return CommonProc.DWORDToStr( FrameColor, 16u );
			}
			set {
				FrameColor = CommonProc.StrToDWORD( value, 16u );
			}
		}

		[XmlIgnore]
		public uint FrameColor;
		[XmlIgnore]
		public string DisplayedText { get { return displayedText; } }

		/// <summary>
		/// Holds the last result of UpdateDisplayedTitle; it stays empty until one of those
		/// overloads is called.
		/// </summary>
		[XmlIgnore]
		private string displayedText = "";

		public GraphicOccurrence() : base()
		{
		}

		/// <summary>
		/// Resets the type-dependent state to defaults for an occurrence built from a bare type. It
		/// must run before SetAllocationParameters, which reads GlobalType.
		/// </summary>
		private void SetParameters( GlobalOccurrenceType occtype )
		{
			this.GlobalType = occtype;
			this.Text = "";
			this.Name = "none";
			this.DispStyle = OccurrenceDisplayStyle.TextOnLine;
			this.Layer = 0;
			this.TextColor = 0xFF000000u;
			this.BackColor = 0xFFFFFFFFu;
			this.FrameColor = 0xFF000000u;
			ServiceMode = ServiceOccurrenceMode.NONE;
		}

		public string GetThumbnailName()
		{
			return GetThumbnailName( this.IconIndex, this.GlobalType );
		}

		/// <summary>
		/// Only LABEL and PROBE have thumbnails; for example, index 3 on a LABEL gives "Label_03".
		/// Index -1 or any other type gives null.
		/// </summary>
		public static string GetThumbnailName( int Index, GlobalOccurrenceType GlobalType )
		{
			if( Index != -1 ) {
				switch( GlobalType ) {
					case GlobalOccurrenceType.LABEL:
						return string.Format( "Label_{0:D2}", Index );
					case GlobalOccurrenceType.PROBE:
						return string.Format( "Probe_{0:D2}", Index );
					default:
						break;
				}
			}
			return null;
		}

		/// <summary>
		/// Does the reverse of GetThumbnailName: "Probe_12" splits on '_' to "12", which gives 12.
		/// The prefix is not checked against the type, and a short, null or non-numeric name gives
		/// -1.
		/// </summary>
		private int GetIconIndex( string Thumbnail )
		{
			//Label_00  and Probe_00 - find "_"
			if( GlobalType == GlobalOccurrenceType.LABEL ||
			   GlobalType == GlobalOccurrenceType.PROBE ) {
				if( !string.IsNullOrEmpty( Thumbnail ) && Thumbnail.Length > 3 ) {
					var ThumbnailParts = Thumbnail.Split( new char[]{ '_' } );
					string TS = null;
					if( ThumbnailParts != null && ThumbnailParts.Length > 1 ) {
						TS = ThumbnailParts[ 1 ];
					}
					if( TS != null ) {
						int v = 0;
						if( int.TryParse( TS, out v ) ) {
							return v;
						}
					}
				}
			}
			return -1;
		}
		//copy static properties only
		private void SetParameters( OccurrenceTemplate template )
		{
			// Copies only the template's static properties; offsets, tail and links are set
			// afterwards by SetAllocationParameters.
			this.GlobalType = template.GlobalType;
			this.Text = template.Text;
			this.Name = template.Parameters.Name;
			this.ID = template.ID;
			this.DispStyle = template.DispStyle;
			this.Layer = template.Layer;
			this.TextColor = template.TextColor;
			this.BackColor = template.BackColor;
			this.FrameColor = template.FrameColor;
			// Turns the template's thumbnail name back into an icon index; this works only for
			// LABEL and PROBE types.
			this.IconIndex = GetIconIndex( template.Parameters.Thumbnail );
			ServiceMode = ServiceOccurrenceMode.NONE;
		}

		/// <summary>
		/// Sets the start offset, and builds a tail only when an interval is wanted. All link state
		/// is reset here, so a new occurrence never carries link data.
		/// </summary>
		private void SetAllocationParameters( bool IntervalEnabled, long ExpandedOffsetStart, long ExpandedOffsetStop, IntervalVisibilityState IntervalState)
		{
			this.ExpandedOffset = ExpandedOffsetStart;
			// Types that are interval entities always get a tail, even when the caller passed
			// false.
			if( !IntervalEnabled && this.GlobalType.IsIntervalEntity() ) {
				IntervalEnabled = true;
			}
			if( IntervalEnabled ) {
				this.Tail = new OccurrenceTail( ExpandedOffsetStart, ExpandedOffsetStop );
				this.Tail.IntervalState = (int)IntervalState;
			} else {
				this.Tail = null;
			}
			LinkRestrictions = null;
			LinkMode = LabelLinkMode.NONE;
			Link_UID = UID.NONE;
			Link_RUID = UID.NONE;
		}

		/// <summary>
		/// This overload and the next pass the type to the base constructor; the template overloads
		/// rely on the parameterless base and set GlobalType in SetParameters.
		/// </summary>
		public GraphicOccurrence( GlobalOccurrenceType occtype ) : base( occtype )
		{
			SetParameters( occtype );
			SetAllocationParameters( false, 0, 0, IntervalVisibilityState.UNINITIALIZED );
			SetDefaultAttributes();
		}

		public GraphicOccurrence( GlobalOccurrenceType occtype , long ExpandedOffsetStart, long ExpandedOffsetStop, IntervalVisibilityState IntervalState ) : base( occtype )
		{
			SetParameters( occtype );
			SetAllocationParameters( true, ExpandedOffsetStart, ExpandedOffsetStop, IntervalState );
			SetDefaultAttributes();
		}

		/// <summary>
		/// A template with IntervalPresent above zero gets a visible tail spanning 0 to 0;
		/// otherwise the tail depends only on the type.
		/// </summary>
		public GraphicOccurrence( OccurrenceTemplate template ) 
		{
			SetParameters( template );
			if( template.IntervalPresent > 0 ) {
				SetAllocationParameters( true, 0, 0, IntervalVisibilityState.ENABLED_VISIBLE );
			} else {
				SetAllocationParameters( false, 0, 0, IntervalVisibilityState.UNINITIALIZED );
			}
			SetDefaultAttributes();
		}

		public GraphicOccurrence( OccurrenceTemplate template, long ExpandedOffsetStart, long ExpandedOffsetStop, IntervalVisibilityState IntervalState )
		{
			SetParameters( template );
			SetAllocationParameters( true, ExpandedOffsetStart, ExpandedOffsetStop, IntervalState );
			SetDefaultAttributes();
		}

		/// <summary>
		/// Copies the master's span when it has a tail; otherwise both ends collapse to the
		/// master's ExpandedOffset. With no master the span is 0 to 0 and visible.
		/// </summary>
		public GraphicOccurrence( OccurrenceTemplate template, GraphicOccurrence MasterOcc )
		{
			SetParameters( template );
			long ExpandedOffsetStart = 0;
			long ExpandedOffsetStop = 0;
			IntervalVisibilityState IntervalState = IntervalVisibilityState.ENABLED_VISIBLE;
			if( MasterOcc != null ) {
				if( MasterOcc.Tail != null ) {
					ExpandedOffsetStart = MasterOcc.Tail.ExpandedOffsetStart;
					ExpandedOffsetStop = MasterOcc.Tail.ExpandedOffsetStop;
					IntervalState = (IntervalVisibilityState)MasterOcc.Tail.IntervalState;
				} else {
					ExpandedOffsetStart = ExpandedOffsetStop = MasterOcc.ExpandedOffset;
				}
			}
			// Passing true here always creates a tail, so the this.Tail check below holds in every
			// case.
			SetAllocationParameters( true, ExpandedOffsetStart, ExpandedOffsetStop, IntervalState );
			this.Altitude = 0;
			// The else belongs to the inner if: a master without a tail passes only its Altitude.
			// A master with a tail copies both tail altitudes, and Altitude follows AltitudeStart.
			if( MasterOcc != null )
				if( MasterOcc.Tail != null && this.Tail != null ) {
					Altitude = this.Tail.AltitudeStart = MasterOcc.Tail.AltitudeStart;
					this.Tail.AltitudeStop = MasterOcc.Tail.AltitudeStop;
				} else {
					this.Altitude = MasterOcc.Altitude;
				}
			SetDefaultAttributes();
		}
		/// <summary>
		/// Builds a one-line summary: the shown text, status, style and, when there is a tail, the
		/// collapsed span, the interval state as 8 hex digits and the collapsed flag.
		/// </summary>
		public string GetDescription()
		{
			StringBuilder strb = new StringBuilder();
			strb.Append( DisplayedText );
			strb.Append( " st=" ).Append( Status );
			strb.Append( " ds=" ).Append( DispStyle );
			if( Tail != null ) {
				strb.Append( " [" ).Append( Tail.CollapsedOffsetStart );
				strb.Append( "-" ).Append( Tail.CollapsedOffsetStop ).Append( "] " );
				strb.Append( Tail.IntervalState.ToString( "X8" ) );
				strb.Append( " " ).Append( Tail.IsCollapsed() );
			}
			return strb.ToString();
		}
		/// <summary>
		/// Only PROBE occurrences get the time prefix, and only when AddTimeEnabled is set.
		/// </summary>
		public override string GetDisplayedTitle( bool AddTimeEnabled, bool ShowMillisecondsEnabled )
		{
			StringBuilder BuilderText = new StringBuilder();
			if( GlobalType == GlobalOccurrenceType.PROBE ) {
				if( AddTimeEnabled ) {
					BuilderText.Append( GetDisplayedTitleTime( this.AbsoluteDateTime, ShowMillisecondsEnabled ) ).Append( " " );
				}
			}
			BuilderText.Append( GetDisplayedTitleText( Text ) );
			return BuilderText.ToString();
		}

		public override string GetDisplayedTitleText( string _text )
		{
			// Falls back to Name when no text is given.
			string BText = _text;
			if( string.IsNullOrEmpty( BText ) ) {
				BText = this.Name;
			}
			int LENGTH = DisplayedTextLengthLineMax;
			// Text containing '|' lowers the line limit to 0, so any non-empty text of that kind
			// goes to GetSpletString.
			if( BText.Contains( "|" ) )
				LENGTH = 0;
			// Truncation and splitting apply only to LABEL and STIMULUS occurrences in the
			// TextOnLine style; for example, 50 characters without '|' become GetSpletString(text,
			// 32).
			if( GlobalType == GlobalOccurrenceType.LABEL || GlobalType == GlobalOccurrenceType.STIMULUS ) {
				if( DispStyle == OccurrenceDisplayStyle.TextOnLine ) {
					if( BText.Length > DisplayedTextLengthTotalMax )
						BText = BText.Substring( 0, DisplayedTextLengthTotalMax );
					if( BText.Length > LENGTH ) {
						BText = CommonProc.GetSpletString( BText, LENGTH );
					}
				}
			}
			return BText;
		}

		public override string GetDisplayedTitleText()
		{
			return GetDisplayedTitleText( Text );
		}

		public override string GetDisplayedTitleTime( DateTime dateTime, bool ShowMillisecondsEnabled )
		{
			string TimeVal = "";
			if( ShowMillisecondsEnabled ) {
				// The milliseconds are added after the culture-formatted long time string as
				// ".fff".
				TimeVal = string.Format( "{0}{1}", dateTime.ToLongTimeString(), dateTime.ToString( ".fff" ) );
			} else {
				TimeVal = dateTime.ToLongTimeString();
			}
			return TimeVal;
		}

		/// <summary>
		/// Recomputes the cached title and returns true only when it differs from the previous
		/// value.
		/// </summary>
		public bool UpdateDisplayedTitle( bool AddTimeEnabled, bool ShowMillisecondsEnabled )
		{
			string OldVal = displayedText;
			displayedText = this.GetDisplayedTitle( AddTimeEnabled, ShowMillisecondsEnabled ); 
			return OldVal != displayedText;
		}
		/// <summary>
		/// Unlike the other overload, this one formats the caller's text and gives no time prefix
		/// or change flag.
		/// </summary>
		public void UpdateDisplayedTitle( string _titleText )
		{
			displayedText = GetDisplayedTitleText( _titleText );
		}
		/// <summary>
		/// For example, a tail with Start 12000 and Stop 500 first gets Start clamped to 10000,
		/// then the two are swapped to 500 and 10000, and Altitude becomes 500.
		/// </summary>
		private void ValidateAltitude()
		{
			if( this.Tail != null ) {
				if( this.Tail.AltitudeStart < 0 ) {
					this.Tail.AltitudeStart = 0;
				}
				if( this.Tail.AltitudeStart > AltitudeMax ) {
					this.Tail.AltitudeStart = AltitudeMax;
				}
				if( this.Tail.AltitudeStop < 0 ) {
					this.Tail.AltitudeStop = 0;
				}
				if( this.Tail.AltitudeStop > AltitudeMax ) {
					this.Tail.AltitudeStop = AltitudeMax;
				}
				if( Tail.AltitudeStart > Tail.AltitudeStop ) {
					int t = Tail.AltitudeStart;
					Tail.AltitudeStart = Tail.AltitudeStop;
					Tail.AltitudeStop = t;
				}
				Altitude = (int)Tail.AltitudeStart;
			}
			// Altitude is clamped again because an occurrence without a tail keeps its own value.
			if( Altitude < 0 ) {
				Altitude = 0;
			}
			if( Altitude > AltitudeMax ) {
				Altitude = AltitudeMax;
			}
		}
		public override string ToString()
		{
			return DisplayedText;
		}
	}
}
