/*
 * Keeps a session's views together and maps body positions to embedded resource bytes.
 * SessionCompound pairs a Session with its ViewCompound list, treats the first entry as the
 * primary data view, and on Clear empties each view before emptying the list.
 * PlotViewCommon.GetBodyPosData returns the resource for each listed GeneralizedBodyPosition and
 * null for None or any other value.
 */
using System.Collections.Generic;

using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Essentials;
using Elegant.Ui;


namespace Ralvidor.GARLARAView
{
	class SessionCompound
	{
		internal Session SessionLink;

		public List<ViewCompound> View_List;

		/// <summary>
		/// Null when the list is missing or empty, so callers must check before using the result.
		/// </summary>
		public ViewCompound PrimaryDataView
		{
			get
			{
				if ((View_List == null) || (View_List.Count == 0))
				{
					return null;
				}
				return View_List[0];
			}
		}

		public void Clear()
		{
			if (View_List != null)
			{
				foreach (ViewCompound x in View_List)
				{
					x.Clear();
				}
				View_List.Clear();
			}
		}
	}

	public static class PlotViewCommon
	{
		public static byte[] GetBodyPosData(GeneralizedBodyPosition pos)
		{
			switch (pos)
			{
				case GeneralizedBodyPosition.None:
					{
						return null;
					}
				case GeneralizedBodyPosition.Down:
					{
						return Properties.Resources.BodyPos_Down;
					}
				case GeneralizedBodyPosition.Stand:
					{
						return Properties.Resources.BodyPos_stand;
					}
				case GeneralizedBodyPosition.Abdominal:
					{
						return Properties.Resources.BodyPos_abdominal;
					}
				case GeneralizedBodyPosition.Left:
					{
						return Properties.Resources.BodyPos_left;
					}
				case GeneralizedBodyPosition.Right:
					{
						return Properties.Resources.BodyPos_right;
					}
				case GeneralizedBodyPosition.Rear:
					{
						return Properties.Resources.BodyPos_rear;
					}

			}
			return null;
		}
	}


}
