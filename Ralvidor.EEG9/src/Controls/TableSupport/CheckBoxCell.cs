/*
 * A DataGridView check-box cell that can be hidden, in which case it draws only its background and
 * border or a fill color of its own. It toggles its bool value on content click when the grid
 * edits programmatically. CheckBoxColumn installs it as the column template.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.EEG9.Controls.TableSupport
{
	/// <summary>
	/// Cell with checkbox.
	/// </summary>
	internal class CheckBoxCell : System.Windows.Forms.DataGridViewCheckBoxCell
	{
		public CheckBoxCell()
			: base()
		{
			this.IsVisible = true;
			this.BackGroundColor = null;
		}

		public bool IsVisible { get; set; }

		public Color? BackGroundColor { get; set; }

		/// <summary>
		/// The grid builds new cells by cloning the template, so IsVisible and BackGroundColor must
		/// be copied here; otherwise cloned cells would revert to the constructor defaults.
		/// </summary>
		public override object Clone()
		{
			CheckBoxCell res = (CheckBoxCell)base.Clone();
			res.IsVisible = this.IsVisible;
			res.BackGroundColor = BackGroundColor;
			return res;
		}

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			// A hidden cell omits the content foreground, so no check glyph is drawn. Without
			// BackGroundColor, the usual background and selection parts still paint; with it, the
			// cell is filled with that color and only the border is drawn over it.
			if (this.IsVisible)
				base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
			else
			{
                if (!this.BackGroundColor.HasValue)
                    base.Paint( graphics
                              , clipBounds
                              , cellBounds
                              , rowIndex
                              , elementState
                              , value
                              , formattedValue
                              , errorText
                              , cellStyle
                              , advancedBorderStyle
                              , DataGridViewPaintParts.Background
                              | DataGridViewPaintParts.Border
                              | DataGridViewPaintParts.ContentBackground
                              | DataGridViewPaintParts.SelectionBackground
                              );
                else
                {
                    SolidBrush br = new SolidBrush(this.BackGroundColor.Value);
                    graphics.FillRectangle(br, cellBounds);
                    br.Dispose();

                    base.Paint( graphics
                              , clipBounds
                              , cellBounds
                              , rowIndex
                              , elementState
                              , value
                              , formattedValue
                              , errorText
                              , cellStyle
                              , advancedBorderStyle
                              , DataGridViewPaintParts.Border
                              );                
                }
			}
		}

        protected override void OnContentClick(DataGridViewCellEventArgs e)
        {
            // If DataGridView is set to EditMode.EditOnEnter, not all mouse events receive, so single click on checkbox does not set its value
            // We use here what seems to be "missing" mouse event

            if ( ( this.DataGridView != null )
                    &&
                    ( this.DataGridView.EditMode == DataGridViewEditMode.EditProgrammatically )
                    &&
                    ( !this.ReadOnly )
                    &&
                    ( this.Value is bool )
               )
            {
                // Only a bool value flips, for example true to false. A null or non-bool value, a
                // read-only cell, or any other edit mode leaves the value unchanged.
                this.Value = !((bool)Value);
            }
        }
    }
}
