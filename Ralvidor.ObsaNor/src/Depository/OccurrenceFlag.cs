/*
 * Bit flags describing the features of a marker's image; each non-zero member is a distinct single
 * bit, so members combine with | and are tested with &.
 */
using System;

#region Source code depository
namespace Ralvidor.ObsaNor.Depository
{
	/// <summary>Набор признаков, характеризующих функциональность графического изображения отметки.</summary>
	[Flags]
	enum OccurrenceFlag
	{
		/// <summary>
		/// None is zero, so HasFlag(None) is always true; test for it by equality instead.
		/// </summary>
		None = 0,
		Removable = 1 << 0,
		CaptionMovable = 1 << 1,
		TailVerticallyMovable = 1 << 2,
		TailHorizontallyMovable = 1 << 3,
		Collapsible = 1 << 4,
		TimeBreaker = 1 << 5,
		Listable = 1 << 6,
		Highlight = 1 << 7,
		Swallowable = 1 << 8,
		Captioned = 1 << 9,
		CaptionEditable = 1 << 10,
		BodyDetectable = 1 << 12,
		Activetable = 1 << 13,
		TimeOrigin = 1<<14,
		TailFrameVisible = 1 << 15,
		ClusterLeftEdgeDetectable = 1 << 16,
		ClusterRightEdgeDetectable = 1 << 17,
		ClusterBodyDetectable = 1 << 18,
		ClusterLeftEdgeMovable = 1 << 20,
		ClusterRightEdgeMovable = 1 << 21,
		ClusterBodyMovable = 1 << 22,
		Locked = 1 << 28,
	}
}
#endregion
