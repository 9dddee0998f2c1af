/*
 * Row object for the flash program grid, holding one entry's values. It exposes mode, power and
 * pattern as indexed integers 0, 1 and 2 with their enum defaults, and returns -1 for any other
 * index. A row counts as used when Using is set.
 */
using System;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.EEG9.GridEditor;

namespace Ralvidor.EEG9
{
	class FlashProgGridObject : GridEditor.GridEditorObject, IListedGridProperty
	{
		public bool		Using { get; set; }
		public decimal	Frequency { get; set; }
		public decimal	Duration { get; set; }

		public int FlashMode { get; set; }
		public int FlashPower { get; set; }
		public int FlashPattern { get; set; }

		public int GetListedProperty(int Index)
		{
			switch (Index)
			{
				case 0:
					return FlashMode;
				case 1:
					return FlashPower;
				case 2:
					return FlashPattern;
				default:
					return -1;
			}
		}

		/// <summary>
		/// Indices other than 0, 1 and 2 are ignored.
		/// </summary>
		public void SetListedProperty(int Index, int Value)
		{
			switch (Index)
			{
				case 0:
					FlashMode = Value;
					break;
				case 1:
					FlashPower = Value;
					break;
				case 2:
					FlashPattern = Value;
					break;
			}
		}

		public int GetDefaultValue(int Index)
		{
			switch (Index)
			{
				case 0:
					return (int)StimMode.Default;
				case 1:
					return (int)StimPower.Default;
				case 2:
					return (int)StimPattern.Default;
				default:
					return -1;
			}
		}

		public override bool IsUsing()
		{
			return Using;
		}

		public override bool IsValid()
		{
			return true;
		}

		public FlashProgGridObject () {}

		/// <summary>
		/// Joins Using, frequency and duration, with two spaces before duration; the default row
		/// gives "True 10  1".
		/// </summary>
		public override string ToString()
		{
			return Using.ToString() + " " + Frequency.ToString() + "  " + Duration.ToString();
		}
	}
}
