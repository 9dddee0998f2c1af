using System;
using System.Windows.Forms;

namespace Ralvidor.EEG9.Controls.TableSupport
{
	/// <summary>
	/// Hosting column of CheckBoxCell
	/// </summary>
	internal class CheckBoxColumn : DataGridViewColumn
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CheckBoxColumn()
			: base(new CheckBoxCell())
		{
		}

		public override DataGridViewCell CellTemplate
		{
			get
			{
				return base.CellTemplate;
			}
			set
			{
				// Any template that is not a CheckBoxCell (or derived from it) is rejected, so every cell of
				// this column can be cast to CheckBoxCell.
				if ((value != null) && !typeof(CheckBoxCell).IsAssignableFrom(value.GetType()))
					throw new System.InvalidCastException("Must be a CheckBoxCell");

				base.CellTemplate = value;
			}
		}
	}
}
