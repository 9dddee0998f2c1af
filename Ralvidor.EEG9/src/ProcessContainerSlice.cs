/*
 * Holds the elements of one slice of a processing container, with its layout parameters,
 * hit-testing and scroll rectangles. Elements are appended to ElementList in order, and
 * hit-testing scans only the range from FirstElementIndex up to VirtualElementListCount. The
 * active element is the magnified one, read from Pars, so SetParameters must run before those
 * lookups. The ScrollArea properties all read and write the one rectangle chosen by
 * ScrollAreaMode.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Drawing;
using Ralvidor.Essentials;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	
	////////////////////////////////////////////////////////////////

	internal abstract class ProcessContainerSlice: System.Collections.IEnumerable
	{
        public int GroupID;
		public EEG9ErrorCode ErrorCode;
		public SliceLayoutBaseParameters Pars;

		public bool ElementCaptured = false;
		public int  CaptureX = 0, CaptureY = 0;
		public int  CaptureIndex = -1;

		public int  ColCount = 0;
		public int  FirstVisibleRow = 0;
		public int  VirtualElementListCount;
		public int  FirstElementIndex = 0;

        public List<ProcessingContainerElement> ElementList;

		private int _focusedElementIndex = -1;

		public bool  UniformFill;

		public const int ScrollAreaModeCount = 2;
		public	int       ScrollAreaMode;
		/// <summary>
		/// There is one rectangle per scroll mode. ScrollAreaMode must be 0 or 1, or every
		/// ScrollArea accessor throws IndexOutOfRangeException.
		/// </summary>
		private Rectangle[]  Scroll_Area;


		/////////////////////////////

		public ProcessContainerSlice(int GroupID)
		{
			this.GroupID = GroupID;

			Init();
		}
		
		/////////////////////////////

		public virtual void SetParameters(SliceLayoutBaseParameters Pars)
		{
			this.Pars = Pars;
		}
		
		/////////////////////////////

		public void Init()
		{
			// Init replaces the list and resets both scroll rectangles to empty. Element buffers
			// are released only in ClearElements.
			ElementList = new List<ProcessingContainerElement>();
			Scroll_Area = new Rectangle[ScrollAreaModeCount];
		}
		
		/////////////////////////////

		public int ElementSize
		{
			get;
			protected set;
		}

		

		/////////////////////////////
		
		public int ElementCount
		{
			get
			{
				if (ElementList == null)
					return 0;

				return ElementList.Count;
			}
		}

		/////////////////////////////

		public virtual void ClearElements()
		{
			// Each element's graphic buffers are destroyed before the list is cleared, because
			// after Clear the elements are no longer reachable from here.
			foreach (ProcessingContainerElement element in ElementList)
			{
				element.DestroyGraphicBuffers();
			}

			ElementList.Clear();
		}

		/////////////////////////////

		public virtual void AddElement(ProcessingContainerElement Element)
		{
			ElementList.Add(Element);
		}

		/////////////////////////////

		public int GetActiveElementIndex()
		{
			{
				// An index is returned only while magnification is on and the stored index lies
				// inside the list. For example, depth 1 with index 3 gives 3 when there are five
				// elements, but -1 when there are three.
				if (Pars.ActiveSubViewModePars.MagnifyDepth > 0 &&
					Pars.MagnifiedElementIndex >= 0 &&
					Pars.MagnifiedElementIndex < ElementCount)
				{
					return Pars.MagnifiedElementIndex;
				}
			}

			return -1;
		}

		/////////////////////////////

		public ProcessingContainerElement GetActiveElement()
		{
			int ActiveIndex = GetActiveElementIndex();
			if (ActiveIndex != -1)
				return ElementList[ActiveIndex];

			return null;
		}

		/////////////////////////////

		public int GetElement(int RelativeX, int RelativeY, ref int Mode)
		{
			// Negative coordinates are clamped to 0, so a point such as (-5, 10) is tested as (0,
			// 10) against the element edges.
			Mode = 0;
			int Index = -1;
			int TestX = RelativeX;
			if (TestX < 0)
				TestX = 0;

			int TestY = RelativeY;
			if (TestY < 0)
				TestY = 0;

			// Only the visible range is scanned, so VirtualElementListCount must not exceed
			// ElementList.Count or the indexer throws. Bounds are inclusive on every side, so a
			// point on an edge shared by two elements hits the one with the lower index. Mode
			// stays 0 on a miss and ends at 2 on a hit.
			for (int ind = FirstElementIndex; ind < VirtualElementListCount; ind++)
			{
				ProcessingContainerElement element = ElementList[ind];
				if (TestY >= element.BodyRect.Top && TestY <= element.BodyRect.Bottom &&
					TestX >= element.BodyRect.Left && TestX <= element.BodyRect.Right)
				{
					Mode = 1;
					Index = ind;
					Mode = 2;

					break;
				}
			}

			return Index;
		}

		public ProcessingContainerElement GetElement(int Index)
		{
			if (Index >= 0 && Index < ElementList.Count)
				return ElementList[Index];

			return null;
		}

		/////////////////////////////

		public int FocusedElementIndex
		{
			get
			{
				return _focusedElementIndex;
			}
		}

		public enum FocusResult : uint
		{
			NoChange            = 0x00,
			ElementChanged      = 0x01,
			IndividualityChanged= 0x02,
			// Names the containers use: nothing changed; another element (its selectors to refresh) or its state changed.
			NotChanged          = NoChange,
			SelectorsRefresh    = ElementChanged,
			/// <summary>
			/// FocusedStateChanged has the value 0x03, with both flags set.
			/// </summary>
			FocusedStateChanged = ElementChanged | IndividualityChanged,
		};
			
		/////////////////////////////

		public FocusResult FocusElement(int NewFocusedElementIndex)
		{
			FocusResult Result = FocusResult.NoChange;

			return Result;
		}

		/////////////////////////////

		public int ScrollAreaLeft
		{
			get
			{
				return Scroll_Area[ScrollAreaMode].X;
			}

			set
			{
				// Rectangle is a struct, but indexing the array reaches the stored element itself,
				// so this assignment changes the kept rectangle rather than a copy.
				Scroll_Area[ScrollAreaMode].X = value;
			}
		}

		/////////////////////////////

		public int ScrollAreaTop
		{
			get
			{
				return Scroll_Area[ScrollAreaMode].Y;
			}

			set
			{
				Scroll_Area[ScrollAreaMode].Y = value;
			}
		}

		/////////////////////////////

		public int ScrollAreaWidth
		{
			get
			{
				return Scroll_Area[ScrollAreaMode].Width;
			}

			set
			{
				Scroll_Area[ScrollAreaMode].Width = value;
			}
		}

		/////////////////////////////

		public int ScrollAreaHeight
		{
			get
			{
				return Scroll_Area[ScrollAreaMode].Height;
			}

			set
			{
				Scroll_Area[ScrollAreaMode].Height = value;
			}
		}

		/////////////////////////////
		
		public Rectangle GetScrollArea()
		{
			return Scroll_Area[ScrollAreaMode];
		}

		/////////////////////////////
		
		public void SetScrollArea(Rectangle Rect)
		{
			Scroll_Area[ScrollAreaMode] = Rect;
		}

		/////////////////////////////

		public System.Collections.IEnumerator GetEnumerator()
		{
			// Enumerates every element in the list, not only the visible range.
			return (System.Collections.IEnumerator)ElementList.GetEnumerator();
		}
		
		/////////////////////////////

		
	}; // ProcessContainerSlice

	////////////////////////////////////////////////////////////////
}
