/*
 * Collects electrodes into arrangement sections and then lays those sections out as rectangles
 * around a main rectangle, first in proportional units and then in scaled view coordinates.
 * ElectrodeArrangeSection takes items through IntergrateUIDEX in one of three modes: a UID grid, a
 * fixed-column list, or a list that wraps rows by available width. Each mode records its rows as
 * ArrangeLine objects, and GetLocationIndices maps a UID back to a column and row.
 * HeadElectrodeLayout reads the sections of its ElectrodeArrange, builds rectangles in
 * DeployLayoutRects, picks the main one and places the rest on each side of it. SetTransform reads
 * CenterLayoutRect and the overall bounds, so it needs a successful DeployLayoutRects run first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;

using Ralvidor.Essentials;

namespace Ralvidor.EEG9.Controls.HeadControl_
{
	public static class ElectrodeArrangeSectionTypeExtentions
	{
		/// <summary>
		/// True only for the eight left and right complex variants; ComplexCenterV is not among
		/// them.
		/// </summary>
		public static bool IsComplex( this ElectrodeArrangeSectionType sectionType )
		{
			return (
				sectionType == ElectrodeArrangeSectionType.ComplexValidL1 ||
				sectionType == ElectrodeArrangeSectionType.ComplexValidL2 ||
				sectionType == ElectrodeArrangeSectionType.ComplexValidR1 ||
				sectionType == ElectrodeArrangeSectionType.ComplexValidR2 ||
				sectionType == ElectrodeArrangeSectionType.ComplexInvalidL1 ||
				sectionType == ElectrodeArrangeSectionType.ComplexInvalidL2 ||
				sectionType == ElectrodeArrangeSectionType.ComplexInvalidR1 ||
				sectionType == ElectrodeArrangeSectionType.ComplexInvalidR2
			);
		}

		/// <summary>
		/// DeployLayoutRects uses this to keep flexible bottom rects from pushing the overall
		/// bottom edge down, and SetTransform uses it to replace their height.
		/// </summary>
		public static bool IsFlexible( this ElectrodeArrangeSectionType sectionType )
		{
			return (
				sectionType == ElectrodeArrangeSectionType.BioFlexibleValid_ ||
				sectionType == ElectrodeArrangeSectionType.BioFlexibleInvalid_
			);
		}

		/// <summary>
		/// A section type can be main when its numeric value is odd, so 3 gives 3 &amp; 1 = 1 and
		/// qualifies while 4 does not. CreateCenterDetectOrderList keeps only these types, in enum
		/// order.
		/// </summary>
		public static bool CanBeMain( this ElectrodeArrangeSectionType sectionType )
		{
			return (((int)sectionType) & 1) > 0;
		}
	}

	public static class ElectrodeArrangeModeExtentions
	{
		/// <summary>
		/// A mode counts as a list mode when bit 0x20 of its underlying byte is set; Contains
		/// relies on this to decide whether UIDList is consulted.
		/// </summary>
		public static bool IsList( this ElectrodeArrangeMode mode )
		{
			return (((byte)mode) & 32) > 0;
		}
	}

	/// <summary>
	/// Column (X) and row (Y) of an electrode inside its section; (-1, -1) marks a UID with no
	/// position.
	/// </summary>
	public struct ArrangeLocationIndices
	{
		public int X;
		public int Y;

		public ArrangeLocationIndices( int X, int Y)
		{
			this.X = X;
			this.Y = Y;
		}
		public override string ToString()
		{
			return "X= " + X.ToString() + " Y= " + Y.ToString();
		}
		/// <summary>
		/// Both parts must be -1, so (3, -1) is not treated as empty.
		/// </summary>
		public bool IsEmpty { get { return ( X == -1 ) && ( Y == -1 ); } }
		public static ArrangeLocationIndices Empty { get { return new ArrangeLocationIndices( -1, -1 ); } }
	}

	public class ElectrodeArrangeSection : IComparable
	{
		/// <summary>
		/// One row of a section. LocalCount is the number of electrodes in the row. IncreasingWidth
		/// adds up horizontal steps in flexible mode. XCorr is written by CalculateCorrection.
		/// </summary>
		public class ArrangeLine
		{
			public bool Occupied;
			public int LocalCount;
			public float IncreasingWidth;
			public float XCorr;

			public ArrangeLine()
			{
				Occupied = false;
				LocalCount = 0;
				IncreasingWidth = 0f;
				XCorr = 0f;
			}

			public override string ToString()
			{
				return "Count: " + LocalCount.ToString();
			}
		}

		public ElectrodeArrangeSectionType SectionType { get; private set; }
		public ElectrodeArrangeMode ArrangeMode;
		public ArrangeAlignMode VerticalAlign = ArrangeAlignMode.CenterMainRect;
		public ArrangeAlignMode HorizontalAlign = ArrangeAlignMode.CenterMainRect;
		public ElectrodeCountAlignMode CountAlign = ElectrodeCountAlignMode.TotalCount;
		public bool HorizontallyMirrored;
		public bool VerticallyMirrored;
		public bool VerticallyDoubled;
		/// <summary>
		/// Row height times row count for flexible sections, rewritten on every flexible insert;
		/// DeployLayoutRects scales it by 1.2 into FlexiblePartHeight.
		/// </summary>
		public float TotalFlexibleYDist;

		/// <summary>
		/// Starts at 9999 so the first grid UID below it becomes the start; GridLastUID starts at 0
		/// so it rises to the highest UID seen.
		/// </summary>
		private UID GridStartUID = (UID)9999;
		private UID GridLastUID = (UID)0;

		public bool RoundedGrid = true;

		/// <summary>
		/// Stays null until the first list-mode insert; insertion order defines every list position
		/// and row lookup.
		/// </summary>
		private List<UID> UIDList;

		/// <summary>
		/// Width of one column and height of one row in proportional layout units;
		/// DeployLayoutRects multiplies them by the column or row count.
		/// </summary>
		public float XDist;
		public float YDist;
		/// <summary>
		/// Columns per row in the grid and fixed-list modes, and also the LocalCount written for
		/// each such row.
		/// </summary>
		public int CommonGridCount;
		public int TotalCount;
		public NameAlignMode NameMode = NameAlignMode.Detect;

		List<ArrangeLine> Lines = new List<ArrangeLine>();

		/// <summary>
		/// SetDefaults resets SectionType to Unknown, so the type must be assigned after it.
		/// </summary>
		public ElectrodeArrangeSection( ElectrodeArrangeSectionType itemType )
		{
			SetDefaults();
			SectionType = itemType;
		}

		private void SetDefaults()
		{
			SectionType = ElectrodeArrangeSectionType.Unknown;
			ArrangeMode = ElectrodeArrangeMode.InListFixedColCount;
			VerticalAlign = ArrangeAlignMode.CenterMainRect;
			HorizontalAlign = ArrangeAlignMode.CenterMainRect;
			CountAlign = ElectrodeCountAlignMode.TotalCount;

			HorizontallyMirrored = false;
			VerticallyMirrored = false;
			GridStartUID = (UID)9999;
			GridLastUID = (UID)0;

			RoundedGrid = true;

			UIDList = null;

			XDist = 0.01f;
			YDist = 0.01f;
			CommonGridCount = 2;
			TotalCount = 0;

			NameMode = NameAlignMode.Detect;
			ClearLines();
		}

		/// <summary>
		/// A missing or empty list yields UID 990 rather than an exception; GetLastUIDInList does
		/// the same.
		/// </summary>
		public UID GetFirstUIDInList()
		{
			if( UIDList != null && UIDList.Count > 0 )
				return UIDList[0];
			return (UID)990;
		}

		public UID GetLastUIDInList()
		{
			if( UIDList != null && UIDList.Count > 0 )
				return UIDList[UIDList.Count - 1];
			return (UID)990;
		}

		public int GetListIndex( UID uid )
		{
			if( UIDList != null )
				return UIDList.IndexOf( uid );
			return -1;
		}

		/// <summary>
		/// A PUREEEG section accepts any UID that passes IsPureEEGUID even without a list.
		/// Grid-mode sections keep no list, so they always answer false here.
		/// </summary>
		public bool Contains( UID uid )
		{
			if( SectionType == ElectrodeArrangeSectionType.PUREEEG && uid.IsPureEEGUID() )
				return true;
			if( ArrangeMode.IsList() )
			{
				if( UIDList == null )
					return false;
				return UIDList.Contains( uid );
			}
			return false;
		}

		/// <summary>
		/// Width is read only in flexible mode. TotalCount grows for every non-null item, including
		/// items in a mode that none of the branches handles.
		/// </summary>
		public void IntergrateUIDEX( UIDItem item, int Width )
		{
			if( item == null )
				return;

			if( ArrangeMode == ElectrodeArrangeMode.InGridFixedColCount )
			{
				UID _uid = item.uid;
				UIDDescriptionEx descr = UIDDefaultsEx.GetUIDDescription( _uid );
				// With rounding, a non-Bio UID is lowered to the first UID of its column group,
				// where groups start at descr.FirstUID + 1. With FirstUID 10, CommonGridCount 2
				// and UID 14, the offset is 3, 3 % 2 = 1, and the checked UID is 13. Bio UIDs are
				// not rounded.
				if( RoundedGrid == true )
				{
					UID CheckedUID = _uid;
					if( descr.Type != UTID.Bio )
						CheckedUID = (UID)( ( (int)_uid ) - ( ((int)_uid) - ((int)descr.FirstUID + 1) ) % ( CommonGridCount ) );
					if( CheckedUID < GridStartUID )
						GridStartUID = CheckedUID;
				}
				else if( _uid < GridStartUID ) GridStartUID = _uid;

				if( _uid > GridLastUID ) GridLastUID = _uid;

				// The row comes from the current grid start: start 13, UID 16 and 2 columns give
				// row 1. The row is then marked as holding a full CommonGridCount.
				int RowIndex = (int)( ( (int)item.uid - (int)GridStartUID ) / CommonGridCount );
				AddOccupiedLineAsIndex( RowIndex, CommonGridCount);
			}
			else if( ArrangeMode == ElectrodeArrangeMode.InListFixedColCount )
			{
				if( UIDList == null )
					UIDList = new List<UID>();

				UIDList.Add( item.uid );
				// Computed after the Add, so the new item's own list index gives the row. The
				// fifth item (index 4) with 2 columns lands in row 2.
				ArrangeLocationIndices Indices = GetLocationIndices( item.uid );
				int _lIndex = Indices.Y;
				if( _lIndex != -1 )
					AddOccupiedLineAsIndex( _lIndex, CommonGridCount );
			}
			else if( ArrangeMode == ElectrodeArrangeMode.InListFlexibleColCount_ )
			{
				if( UIDList == null )
					UIDList = new List<UID>();
				UIDList.Add( item.uid );

				// The first row is created lazily. Each later row opens only when the width check
				// below overflows.
				if( Lines.Count == 0 )
					Lines.Add( new ArrangeLine() );
				ArrangeLine Line = Lines[ Lines.Count - 1 ];

				float eSize = GetElectodeSizeForFlexible( item );
				float Xdist = GetXDistForFlexible( item, NameMode );
				float Ydist = GetYDistForFlexible( item, NameMode );

				// A row is full once adding this electrode's horizontal step would reach the
				// available width; the electrode then opens a new row. A single electrode wider
				// than Width still lands alone on a row, since a row that is still empty always
				// takes the electrode.
				if( Line.LocalCount > 0 && ( Line.IncreasingWidth + Xdist ) >= Width )
				{
					Lines.Add( new ArrangeLine() );
					Line = Lines[ Lines.Count - 1 ];
				}

				Line.Occupied = true;
				Line.IncreasingWidth += Xdist;
				Line.LocalCount++;

				// Uses this item's row height for every row: a Ydist of 20 with 3 rows gives 60.
				TotalFlexibleYDist = Ydist * Lines.Count;
			}
			TotalCount++;
		}

		public void ClearLines()
		{
			Lines.Clear();
		}

		/// <summary>
		/// Clears only the accumulated widths; row counts and XCorr stay as they are.
		/// </summary>
		public void ResetLines()
		{
			foreach( ArrangeLine line in Lines )
				line.IncreasingWidth = 0f;
		}

		public int TotalLinesCount { get { return Lines.Count; } }
		/// <summary>
		/// Grid mode can pad with empty rows, so Lines.Count and this value can differ. Rows 0 and
		/// 2 filled give 3 lines but 2 occupied.
		/// </summary>
		public int OccupiedLinesCount
		{
			get
			{
				int RetVal = 0;
				foreach( ArrangeLine line in Lines )
					if( line.LocalCount > 0 )
						RetVal++;
				return RetVal;
			}
		}

		/// <summary>
		/// Walks cumulative row counts. With counts 3 and 2, list index 4 fails 4 &lt; 3, then
		/// passes 4 &lt; 5 and returns the second line. It needs UIDList, so grid sections get
		/// null.
		/// </summary>
		public ArrangeLine GetLine( UID uid )
		{
			int Index = GetListIndex( uid );
			if( Index != -1 )
			{
				int CalculatedIndex = 0;
				for( int i = 0; i < Lines.Count; i++ )
				{
					CalculatedIndex += Lines[i].LocalCount;
					if( Index < CalculatedIndex )
						return Lines[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Pads with empty rows up to RowIndex and then sets LocalCount to _inlineCount. It
		/// overwrites rather than adds, so marking the same row twice leaves the count unchanged.
		/// </summary>
		public ArrangeLine AddOccupiedLineAsIndex( int RowIndex, int _inlineCount )
		{
			while( Lines.Count <= RowIndex )
				Lines.Add( new ArrangeLine() );

			ArrangeLine Line = null;
			if( RowIndex < Lines.Count )
				Line = Lines[RowIndex];
			if( Line != null )
				Line.LocalCount = _inlineCount;
			return Line;
		}

		/// <summary>
		/// Counts the occupied rows before Row, which closes up empty grid rows. Counts [2, 0, 2]
		/// and Row 2 give 1.
		/// </summary>
		public int GetOccupiedIndex( int Row )
		{
			int RetVal = 0;
			for( int i = 0; i < Lines.Count; i++ )
			{
				if( i == Row )
					break;
				if( Lines[i].LocalCount > 0 )
					RetVal++;
			}
			return RetVal;
		}

		/// <summary>
		/// In grid mode, start 13, UID 16 and 2 columns give raw row 1 and X = 3 % 2 = 1. Y is the
		/// compacted row from GetOccupiedIndex. In fixed-list mode, X and Y come straight from the
		/// list index.
		/// </summary>
		public ArrangeLocationIndices GetLocationIndices( UID uid )
		{
			int X = -1, Y = -1;
			if( ArrangeMode == ElectrodeArrangeMode.InGridFixedColCount )
			{
				int RowIndex = (int)( ( (int)uid - (int)GridStartUID ) / CommonGridCount );
				X = (int)( (int)uid - (int)GridStartUID ) % CommonGridCount;
				Y = GetOccupiedIndex( RowIndex );
				return new ArrangeLocationIndices( X, Y );
			}
			else if( ArrangeMode == ElectrodeArrangeMode.InListFixedColCount )
			{
				int index = GetListIndex( uid );
				if( index != -1 )
				{
					X = index % CommonGridCount;
					Y = (int)index / CommonGridCount;
				}
				return new ArrangeLocationIndices( X, Y );
			}
			else if( ArrangeMode == ElectrodeArrangeMode.InListFlexibleColCount_ )
			{
				// In flexible mode, with row counts 3 and 2, index 4 stops at row 1 where the
				// running total is 5, so X = 2 - (5 - 4) = 1.
				int Index = GetListIndex( uid );
				int CalculatedIndex = 0;
				for( int i = 0; i < Lines.Count; i++ )
				{
					CalculatedIndex += Lines[i].LocalCount;
					if( Index < CalculatedIndex )
					{
						Y = i;
						if( Index < CalculatedIndex )
							X = (int)Lines[ i ].LocalCount - ( CalculatedIndex - Index );
						return new ArrangeLocationIndices( X, Y );
					}
				}
			}
			return ArrangeLocationIndices.Empty;
		}

		/// <summary>
		/// XCorr is normally half the row width. If SourceX plus that half passes Width, the
		/// overshoot is added. With width 100, SourceX 480 and Width 500, the half is 50 and
		/// rightSide is 530, so XCorr = 30 + 50 = 80.
		/// </summary>
		public void CalculateCorrection( int SourceX, int Width )
		{
			foreach( ArrangeLine line in Lines )
			{
				float halfCorrection = line.IncreasingWidth / 2;
				float rightSide = SourceX + line.IncreasingWidth - halfCorrection;
				if( rightSide > Width )
					halfCorrection = rightSide - Width + line.IncreasingWidth / 2;
				line.XCorr = halfCorrection;
			}
		}

		/// <summary>
		/// ElectrodeSize 10 gives 10 × 1.54 × 2 = 30.8.
		/// </summary>
		private float GetElectodeSizeForFlexible( UIDItem item )
		{
			float _RetVal = item.ElectrodeSize * 1.54f;
			return _RetVal * 2;
		}

		/// <summary>
		/// With names beside the electrode, the step includes 1.4 electrode sizes, otherwise 0.25.
		/// Text width 40 and size 30.8 give 83.12 or 47.7.
		/// </summary>
		public float GetXDistForFlexible( UIDItem item, NameAlignMode mode )
		{
			float eSize = GetElectodeSizeForFlexible( item );
			if( mode == NameAlignMode.Left || mode == NameAlignMode.Right )
				return item.TextSize.Width + eSize * 1.4f;
			return item.TextSize.Width + eSize * 0.25f;
		}

		/// <summary>
		/// Side names need 1.21 electrode sizes of height, so 30.8 gives 37.268. Names above or
		/// below add a 1.6 factor plus the text height. VerticallyDoubled multiplies by 1.5 or 1.3.
		/// </summary>
		public float GetYDistForFlexible( UIDItem item, NameAlignMode mode )
		{
			float Ydist = 0f;
			if( mode == NameAlignMode.Left || mode == NameAlignMode.Right )
			{
				float eSize = GetElectodeSizeForFlexible( item );
				Ydist = eSize * 1.21f;
				if( VerticallyDoubled )
					Ydist *= 1.5f;
			}
			else
			{
				float eSize = GetElectodeSizeForFlexible( item );
				Ydist = eSize * 1.6f * 1.21f + item.TextSize.Height;
				if( VerticallyDoubled )
					Ydist *= 1.3f;
			}
			return Ydist;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append( ">>> " + SectionType.ToString() );
			sb.Append( " " );
			sb.AppendLine( " VAlign=" + VerticalAlign.ToString() + " HAlign=" + HorizontalAlign.ToString() + " RoundedGrid=" + RoundedGrid.ToString() + " NameMode=" + NameMode.ToString() );

			if( UIDList != null && UIDList.Count > 0 )
			{
				foreach( Ralvidor.Essentials.UID uid in UIDList )
					sb.Append( uid.ToString() + " " );
			}
			else
				sb.Append( " no uid list" );
			sb.AppendLine( " Lines " );
			for( int i = 0; i < Lines.Count; i++ )
				sb.AppendLine( i.ToString() + " Inline " + Lines[i].ToString() );
			sb.Append( " TOTAL " + TotalCount.ToString() );

			return sb.ToString();
		}

		/// <summary>
		/// Orders sections by the numeric value of their type. An argument that is null or not a
		/// section leaves o null, and reading o.SectionType then throws.
		/// </summary>
		public int CompareTo( object obj )
		{
			ElectrodeArrangeSection o = obj as ElectrodeArrangeSection;
			if( (int)SectionType < (int)o.SectionType )
				return -1;
			else if( (int)SectionType > (int)o.SectionType )
				return 1;
			else
				return 0;
		}

	}

	public class HeadElectrodeLayout
	{
		public ElectrodeArrange Arrange { get; private set; }

		/// <summary>
		/// Section types that may serve as the main rect, in ascending enum order; the earliest one
		/// present wins in DeployLayoutRects.
		/// </summary>
		List<ElectrodeArrangeSectionType> centerDetectList;
		HeadElectrodeLayoutRect mainLayout;
		HeadElectrodeLayoutRect centerLayout;

		public float XScale { get; private set; } = 1f;
		public float YScale { get; private set; } = 1f;

		/// <summary>
		/// Running outer bounds of the whole layout in proportional units. Left and top move
		/// negative as rects are stacked outward from the main rect.
		/// </summary>
		float _pEntireLeft;
		float _pEntireTop;
		float _pEntireRight;
		float _pEntireBottom;

		/// <summary>
		/// Set by DeployLayoutRects and copied into flexible rect heights by SetTransform without
		/// applying YScale.
		/// </summary>
		public float FlexiblePartHeight;

		public HeadElectrodeLayout( bool ImpedanceMode )
		{
			RectList = new List<HeadElectrodeLayoutRect>();
			Arrange = new ElectrodeArrange( ImpedanceMode );
			CreateCenterDetectOrderList();
		}

		private void CreateCenterDetectOrderList()
		{
			centerDetectList = new List<ElectrodeArrangeSectionType>();
			foreach( ElectrodeArrangeSectionType section in Enum.GetValues( typeof( ElectrodeArrangeSectionType ) ) )
			{
				if( section.CanBeMain() )
					centerDetectList.Add( section );
			}
		}

		public List<HeadElectrodeLayoutRect> RectList { get; private set; }

		private void AddRect( HeadElectrodeLayoutRect rect )
		{
			RectList.Add( rect );
		}

		public HeadElectrodeLayoutRect MainLayoutRect { get { return mainLayout; } }
		public HeadElectrodeLayoutRect CenterLayoutRect { get { return centerLayout; } }
		/// <summary>
		/// Returns the first match in RectList order; all separators share the Separator type.
		/// </summary>
		public HeadElectrodeLayoutRect GetLayoutRect( ElectrodeArrangeSectionType sectionType )
		{
			if( RectList != null )
			{
				foreach( HeadElectrodeLayoutRect rect in RectList )
					if( rect.SectionType == sectionType )
						return rect;
			}
			return null;
		}
		public HeadElectrodeLayoutRect GetAnyLayoutRect()
		{
			if( RectList != null )
			{
				if( RectList.Count > 0 )
					return RectList[0];
			}
			return null;
		}

		/// <summary>
		/// Sizes the separator in both directions by Factor. Being of Separator type, it skips the
		/// section-based sizing in DeployLayoutRects, and a bottom separator adds Factor to the
		/// overall height.
		/// </summary>
		private void AddSeparator( HeadLayoutRectType RectType, float Factor )
		{
			HeadElectrodeLayoutRect sep = new HeadElectrodeLayoutRect( ElectrodeArrangeSectionType.Separator, RectType );
			sep.pWidth = Factor;
			sep.pHeight = Factor;
			RectList.Add( sep );
		}

		public SizeF GetEntireSize()
		{
			return new SizeF( _pEntireRight - _pEntireLeft, _pEntireBottom - _pEntireTop );
		}

		/// <summary>
		/// Rebuilds every rect from scratch. It builds one rect per recognized section, picks the
		/// main rect, places the rects around it in a first pass and stretches them in a second. It
		/// returns false when no section produced a rect or no main-capable rect exists. Section
		/// types not in the switch produce no rect.
		/// </summary>
		public bool DeployLayoutRects()
		{
			bool DebugMode = ElectrodeArrange.DebugMessages;
			RectList.Clear();

			_pEntireLeft = 0f;
			_pEntireTop = 0f;
			_pEntireRight = 0f;
			_pEntireBottom = 0f;

			mainLayout = null;
			centerLayout = null;

			// Runs after mainLayout is set to null, so the main rect prints as empty here.
			if( DebugMode ) Debug.WriteLine( "*** BEGIN DeployLayoutRects  MainRect=" + MainLayoutRect );
			foreach( ElectrodeArrangeSection section in Arrange.Sections )
			{
				float XfactorM = 1;
				float YfactorB = 1;
				float XfactorC = 1;
				float YfactorC = 1;

				HeadElectrodeLayoutRect newRect = null;

				switch( section.SectionType )
				{
					case ElectrodeArrangeSectionType.PUREEEG:
						newRect = new HeadElectrodeLayoutRect( ElectrodeArrangeSectionType.PUREEEG, HeadLayoutRectType.Central );
						newRect.pWidth = 1;
						newRect.pHeight = 1;
						AddRect( newRect );
						break;

					// The starting width of 0.02 is later multiplied by XfactorC, giving 0.048,
					// and the height comes from the row count below.
					case ElectrodeArrangeSectionType.ComplexCenterV:
						newRect = new HeadElectrodeLayoutRect( section.SectionType, HeadLayoutRectType.Central );
						newRect.pWidth = 0.02f;
						XfactorM = 1.0f;
						XfactorC = 2.4f;
						YfactorC = 1.0f;
						newRect.HighlightedBackground = false;
						AddRect( newRect );
						break;

					case ElectrodeArrangeSectionType.ComplexValidL2:
					case ElectrodeArrangeSectionType.ComplexValidL1:
					case ElectrodeArrangeSectionType.ComplexInvalidL1:
					case ElectrodeArrangeSectionType.ComplexInvalidL2:
						newRect = new HeadElectrodeLayoutRect( section.SectionType, HeadLayoutRectType.Left );
						XfactorM = 1;
						XfactorC = 2.5f;
						YfactorC = 1.05f;
						newRect.HighlightedBackground = true;
						AddRect( newRect );
						break;

					case ElectrodeArrangeSectionType.ComplexValidR1:
					case ElectrodeArrangeSectionType.ComplexValidR2:
					case ElectrodeArrangeSectionType.ComplexInvalidR1:
					case ElectrodeArrangeSectionType.ComplexInvalidR2:
						newRect = new HeadElectrodeLayoutRect( section.SectionType, HeadLayoutRectType.Right );
						newRect.HighlightedBackground = true;
						XfactorM = 1;
						XfactorC = 2.5f;
						YfactorC = 1.05f;
						AddRect( newRect );
						break;

					case ElectrodeArrangeSectionType.SideL:
						newRect = new HeadElectrodeLayoutRect( section.SectionType, HeadLayoutRectType.Left );
						newRect.pWidth = 0.1f;
						newRect.pHeight = 1f;
						AddRect( newRect );
						break;

					case ElectrodeArrangeSectionType.SideR:
						newRect = new HeadElectrodeLayoutRect( section.SectionType, HeadLayoutRectType.Right );
						newRect.pWidth = 0.1f;
						newRect.pHeight = 1f;
						AddRect( newRect );
						break;

					case ElectrodeArrangeSectionType.CommonDummyCenterH:
						newRect = new HeadElectrodeLayoutRect( section.SectionType, HeadLayoutRectType.Central );
						newRect.pWidth = 1f;
						newRect.pHeight = 0.1f;
						AddRect( newRect );
						break;

					case ElectrodeArrangeSectionType.UnsettledTop:
						newRect = new HeadElectrodeLayoutRect( section.SectionType, HeadLayoutRectType.Top );
						newRect.pWidth = 1f;
						newRect.pHeight = section.YDist;
						AddRect( newRect );
						break;

					case ElectrodeArrangeSectionType.UnsettledBottom_:
						newRect = new HeadElectrodeLayoutRect( section.SectionType, HeadLayoutRectType.Bottom );
						newRect.pWidth = 1f;
						newRect.pHeight = section.YDist;
						AddRect( newRect );
						break;

					case ElectrodeArrangeSectionType.UnsettledSide:
						newRect = new HeadElectrodeLayoutRect( section.SectionType, HeadLayoutRectType.Right );
						newRect.pWidth = 0.2f;
						newRect.pHeight = 0.1f;
						newRect.pWidthExtentFactor_ = 1.5f;
						AddRect( newRect );
						break;

					case ElectrodeArrangeSectionType.BioCentralValid:
						newRect = new HeadElectrodeLayoutRect( section.SectionType, HeadLayoutRectType.Central );
						newRect.HighlightedBackground = true;
						YfactorB = 1.0f;
						XfactorC = 1.05f;
						YfactorC = 1.0f;
						AddRect( newRect );
						break;

					case ElectrodeArrangeSectionType.BioBottomValid:
						// A separator goes in only when a PUREEEG section exists. It is added
						// before the bottom rect, so it lies between the rects above and this one.
						if( Arrange.AnySectionPresent( new List<ElectrodeArrangeSectionType>(){ ElectrodeArrangeSectionType.PUREEEG } ) )
							AddSeparator( HeadLayoutRectType.Bottom, 0.01f );

						newRect = new HeadElectrodeLayoutRect( section.SectionType, HeadLayoutRectType.Bottom );
						newRect.HighlightedBackground = true;
						YfactorB = 1.12f;
						XfactorC = 1.1f;
						YfactorC = 1.0f;
						AddRect( newRect );
						break;

					case ElectrodeArrangeSectionType.BioFlexibleValid_:
					case ElectrodeArrangeSectionType.BioFlexibleInvalid_:
						newRect = new HeadElectrodeLayoutRect( section.SectionType, HeadLayoutRectType.Bottom );
						newRect.HighlightedBackground = false;
						FlexiblePartHeight = section.TotalFlexibleYDist * 1.2f;
						if( Arrange.AnySectionPresent( new List<ElectrodeArrangeSectionType>() { ElectrodeArrangeSectionType.PUREEEG } ) )
							AddSeparator( HeadLayoutRectType.Bottom, 0.01f );
						YfactorB = 1f;
						YfactorC = 1f;
						AddRect( newRect );
						break;
				}

				if( newRect != null )
				{
					newRect.HighlightedBackground = true;
					if( newRect.SectionType != ElectrodeArrangeSectionType.Separator )
					{
						// Side rects take their width from columns × XDist: 2 columns × 0.01 × 2.5
						// gives 0.05. Other rects except PUREEEG take their height from occupied
						// rows × YDist. The stored extent factors let SetTransform shrink the
						// drawn area back to the unscaled size.
						if( newRect.RectType == HeadLayoutRectType.Left || newRect.RectType == HeadLayoutRectType.Right )
						{
							int colCount = section.CommonGridCount;
							if( colCount > 0 )
								newRect.pWidth = colCount * section.XDist;
							else newRect.pWidth = section.XDist;
						}
						else if( section.SectionType != ElectrodeArrangeSectionType.PUREEEG )
						{
							int rowCount = section.OccupiedLinesCount;
							if( rowCount > 0 )
								newRect.pHeight = rowCount * section.YDist;
							else newRect.pHeight = section.YDist;
						}

						newRect.pWidth *= XfactorM;
						newRect.pHeight *= YfactorB;
						newRect.pWidth *= XfactorC;
						newRect.pHeight *= YfactorC;
						newRect.pWidthExtentFactor_ = XfactorC;
						newRect.pHeightExtentFactor_ = YfactorC;
					}
				}
			}

			if( RectList.Count == 0 )
			{
				if( DebugMode ) Debug.WriteLine( "DeployLayoutRects    RectList.Count == 0" );
				return false;
			}

			// mainRect detection
			if( mainLayout == null )
				foreach( ElectrodeArrangeSectionType sectionType in centerDetectList )
				{
					HeadElectrodeLayoutRect r = GetLayoutRect( sectionType );
					if( r != null )
					{
						switch( sectionType )
						{
							case ElectrodeArrangeSectionType.PUREEEG:
								r.pWidth = 1;
								r.pHeight = 1;
								break;

							case ElectrodeArrangeSectionType.CommonDummyCenterH:
								r.pWidth = 1;
								r.pHeight = 0.01f;
								break;

							case ElectrodeArrangeSectionType.UnsettledTop:
								r.pWidth = 1;
								r.pHeight = 0.1f;
								break;

							case ElectrodeArrangeSectionType.BioCentralValid:
								r.pWidth = 1;
								break;

							case ElectrodeArrangeSectionType.ComplexCenterV:
								r.pWidth = 0.05f;
								r.pHeight = 1;
								break;

							default:
								r.pHeight = 1;
								break;
						}
						r.RectType = HeadLayoutRectType.Central;
						mainLayout = r;
						break;
					}
				}

			centerLayout = mainLayout;

			if( centerLayout == null )
			{
				if( DebugMode ) Debug.WriteLine( "DeployLayoutRects    centerLayout == null" );
				return false;
			}
			if( DebugMode ) Debug.WriteLine( "DeployLayoutRects    FIRST STAGE" );

			for( int i = 0; i < RectList.Count; i++ )
			{
				HeadElectrodeLayoutRect r = RectList[i];
				if( DebugMode ) Debug.WriteLine( " DeployLayoutRects " + r.ToString() );
			}

			HeadElectrodeLayoutRect mainR = MainLayoutRect;
			_pEntireLeft = 0f;
			_pEntireTop = mainR.pTop;
			_pEntireRight = 0f;
			_pEntireBottom = mainR.pTop + mainR.pHeight;

			if( DebugMode ) Debug.WriteLine( "DeployLayoutRects    MainRectThreshold: Left=" + _pEntireLeft.ToString() + " Top=" + _pEntireTop.ToString() + " Right=" + _pEntireRight.ToString() + " Bot=" + _pEntireBottom.ToString() );

			// Placement depends on list order. Central rects chain rightward from 0 and left rects
			// stack leftward from 0. Right rects start at the current right edge and top rects
			// stack upward. Bottom rects stack downward, except flexible ones, which only get a
			// top. Main width 1, a left 0.05 and a right 0.05 give bounds -0.05 to 1.05.
			for( int i = 0; i < RectList.Count; i++ )
			{
				HeadElectrodeLayoutRect r = RectList[i];
				switch( r.RectType )
				{
					case HeadLayoutRectType.Central:
						r.pLeft = _pEntireRight;
						r.pTop = _pEntireTop;
						r.pRight = r.pLeft + r.pWidth;
						_pEntireRight = r.pRight;
						r.pBottom = _pEntireBottom;
						break;

					case HeadLayoutRectType.Left:
						float width = r.pWidth;
						_pEntireLeft = _pEntireLeft - width;
						r.pLeft = _pEntireLeft;
						r.pRight = r.pLeft + width;
						break;

					case HeadLayoutRectType.Right:
						float width2 = r.pWidth;
						r.pLeft = _pEntireRight;
						_pEntireRight = _pEntireRight + width2;
						r.pRight = _pEntireRight;
						break;

					case HeadLayoutRectType.Top:
						_pEntireTop -= r.pHeight;
						r.pTop = _pEntireTop;
						r.pBottom = r.pTop + r.pHeight;
						break;

					case HeadLayoutRectType.Bottom:
						if( r.SectionType.IsFlexible() )
						{
							r.pTop = _pEntireBottom;
						}
						else
						{
							r.pTop = _pEntireBottom;
							_pEntireBottom += r.pHeight;
							r.pBottom = _pEntireBottom;
						}
						break;
				}
				if( DebugMode ) Debug.WriteLine( "DeployLayoutRects   " + r.ToString() + " EntireThreshold: Left=" + _pEntireLeft.ToString() + " Top=" + _pEntireTop.ToString() + " Right=" + _pEntireRight.ToString() + " Bot=" + _pEntireBottom.ToString() );
			}
			// Runs after the bounds are final. Side rects span from the overall top to the main
			// rect's bottom, top rects take the main rect's horizontal span, and bottom rects
			// cover the full width including the side columns.
			for( int i = 0; i < RectList.Count; i++ )
			{
				HeadElectrodeLayoutRect r = RectList[i];
				switch( r.RectType )
				{
					case HeadLayoutRectType.Left:
						r.pTop = _pEntireTop;
						r.pBottom = mainR.pBottom;
						r.pHeight = r.pBottom - r.pTop;
						break;

					case HeadLayoutRectType.Right:
						r.pTop = _pEntireTop;
						r.pBottom = mainR.pBottom;
						r.pHeight = r.pBottom - r.pTop;
						break;

					case HeadLayoutRectType.Top:
						r.pLeft = mainR.pLeft;
						r.pRight = mainR.pRight;
						r.pWidth = r.pRight - r.pLeft;
						break;

					case HeadLayoutRectType.Bottom:
						r.pLeft = _pEntireLeft;
						r.pRight = _pEntireRight;
						r.pWidth = r.pRight - r.pLeft;
						break;
				}
				if( DebugMode ) Debug.WriteLine( "DeployLayoutRects    " + i.ToString() + ": " + r.ToString() + " EntSize: X = " + (_pEntireRight - _pEntireLeft).ToString() + " Y= " + ( _pEntireBottom - _pEntireTop ).ToString() );
			}

			if( DebugMode ) Debug.WriteLine( "*** END DeployLayoutRects  MainRect=" + MainLayoutRect.ToString() );
			return true;
		}

		/// <summary>
		/// Centres CenterLayoutRect in a w × h view. With w 800, centre 0.5 and XScale 400,
		/// correctionX is 400 - 200 = 200. If the right side would pass w, the correction becomes w
		/// - maxRight, putting the right edge at w. If the left side would go below 0, it becomes
		/// maxLeft, putting the left edge at 0; this check runs last, so it wins. Vertical works
		/// the same way.
		/// </summary>
		public void SetTransform( float XScale, float YScale, float w, float h )
		{
			bool DebugMode = ElectrodeArrange.DebugMessages;
			if( DebugMode ) Debug.WriteLine( "SetTransform:" + " XScale= " + XScale.ToString() + " YScale ; " + YScale.ToString() + " w= " + w.ToString() + " h= " + h.ToString() );

			this.XScale = XScale;
			this.YScale = YScale;

			float scrX = 0;
			float scrY = 0;

			float dstX = w / 2;
			float dstY = h / 2;

			float correctionX = dstX;
			float correctionY = dstY;


			float totalHeight = ( _pEntireBottom - _pEntireTop ) * YScale;
			float totalWidth = ( _pEntireRight - _pEntireLeft ) * XScale;

			if( DebugMode ) Debug.WriteLine( "SetTransform  TotalWidth= " + totalWidth.ToString() + " TotalHeight= " + totalHeight.ToString() );

			float CenterX = ( CenterLayoutRect.pLeft + CenterLayoutRect.pRight ) / 2;
			float ScaledCenterX = CenterX * XScale;

			float CenterY = ( CenterLayoutRect.pTop + CenterLayoutRect.pBottom ) / 2;
			float ScaledCenterY = CenterY * YScale;

			float maxLeft = ( -_pEntireLeft ) * XScale;
			float maxRight = ( _pEntireRight ) * XScale;
			float maxTop = ( -_pEntireTop ) * YScale;
			float maxBottom = ( _pEntireBottom ) * YScale;

			if( DebugMode ) Debug.WriteLine( "SetTransform  MaxLeft = " + maxLeft.ToString() + " MaxRight = " + maxRight.ToString() + " MaxTop = " + maxTop.ToString() + " MaxBot = " + maxBottom.ToString() );

			float ViewCenterLeft = ( CenterX - _pEntireLeft ) * XScale;
			float ViewCenterRight = ( _pEntireRight - CenterX ) * XScale;
			float ViewCenterTop = ( CenterY - _pEntireTop ) * YScale;
			float ViewCenterBottom = ( _pEntireBottom - CenterY ) * YScale;

			if( DebugMode ) Debug.WriteLine( "SetTransform  ViewCenterLeft= " + ViewCenterLeft.ToString() + " ViewCenterRight= " + ViewCenterRight.ToString() + " ViewCenterTop= " + ViewCenterTop.ToString() + " ViewCenterBottom= " + ViewCenterBottom.ToString() );

			// The outermost left and right rects, falling back to the centre rect, receive
			// SafeLeft and SafeRight in the final loop.
			HeadElectrodeLayoutRect SafeLeftRect = CenterLayoutRect;
			HeadElectrodeLayoutRect SafeRightRect = CenterLayoutRect;

			correctionX = correctionX - ScaledCenterX;
			correctionY = correctionY - ScaledCenterY;


			float PotentialRight = correctionX + dstX + ScaledCenterX - maxRight;
			float PotentialLeft = maxLeft;
			float PotentialLeftExtended = -maxLeft + correctionX;
			float PotentialRightExtended = maxRight + correctionX;
			if( PotentialRightExtended > w )
				correctionX = PotentialRight;
			if( PotentialLeftExtended < 0 )
				correctionX = PotentialLeft;


			float PotentialBottom = correctionY + dstY + ScaledCenterY - maxBottom;
			float PotentialTop = maxTop;
			float PotentialTopExtended = -maxTop + correctionY;
			float PotentialBottomExtended = maxBottom + correctionY;
			if( PotentialBottomExtended > h )
				correctionY = PotentialBottom;
			if( PotentialTopExtended < 0 )
				correctionY = PotentialTop;

			for( int i = 0; i < RectList.Count; i++ )
			{
				HeadElectrodeLayoutRect r = RectList[i];
				r.SafeLeft = 0;
				r.SafeRight = 0;

				switch( r.RectType )
				{
					case HeadLayoutRectType.Central:
						break;

					case HeadLayoutRectType.Left:
						if( r.pLeft < SafeLeftRect.pLeft )
							SafeLeftRect = r;
						break;

					case HeadLayoutRectType.Right:
						if( r.pRight > SafeRightRect.pRight )
							SafeRightRect = r;
						break;

					case HeadLayoutRectType.Top:
						break;

					case HeadLayoutRectType.Bottom:
						break;
				}
				// Shrinks each side by half of the extent added in DeployLayoutRects. Width 0.05
				// with factor 2.5 gives an offset of 0.015 on each side, so 0.02 is drawn,
				// centred. A factor of 1 gives no offset.
				float OffsetX = ( ( r.pRight - r.pLeft ) / 2 ) * ( 1 - 1 / r.pWidthExtentFactor_ );
				float OffsetY = ( ( r.pBottom - r.pTop ) / 2 ) * ( 1 - 1 / r.pHeightExtentFactor_ );

				r.Left = ( r.pLeft + OffsetX + scrX ) * XScale;
				r.Top = ( r.pTop + OffsetY + scrY ) * YScale;

				float r0 = ( r.pRight - OffsetX + scrX ) * XScale;
				float r1 = ( r.pBottom - OffsetY + scrY ) * YScale;

				r.Width = r0 - r.Left;
				r.Height = r1 - r.Top;

				if(r.SectionType.IsFlexible())
				{
					// Flexible rects take FlexiblePartHeight as their height, unscaled.
					r.Height = FlexiblePartHeight;
				}
				if( DebugMode ) Debug.WriteLine( "SetTransform  " + i.ToString() + " " + r.ToString() );
			}
			// Translation happens after the first loop, because SafeLeftRect and SafeRightRect are
			// only known once every rect has been checked. SafeRight is the gap from the rect's
			// right edge to w truncated to an integer.
			for( int i = 0; i < RectList.Count; i++ )
			{
				HeadElectrodeLayoutRect r = RectList[i];
				r.Left += correctionX;
				r.Top += correctionY;
				if( DebugMode ) Debug.WriteLine( "*SetTransform  " + i.ToString() + " " + r.ToString() );
				if( ReferenceEquals( r, SafeLeftRect ) )
					r.SafeLeft = r.Left;
				if( ReferenceEquals( r, SafeRightRect ) )
					r.SafeRight = ( (int)w - ( r.Left + r.Width ) );
				if( DebugMode ) Debug.WriteLine( ">>>SetTransform  " + i.ToString() + " " + r.ToString() );
			}
		}
	}
}
