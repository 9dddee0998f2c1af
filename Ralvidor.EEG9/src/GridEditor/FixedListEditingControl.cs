/*
 * Combo-box editing control for the fixed-list cell that paints everything itself. It fills each
 * item's bounds with blue and the clipped area with green. It ignores client-size requests. It
 * holds back selection-change events while Changing is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.EEG9.GridEditor
{
internal class FixedListEditingControl : DataGridViewComboBoxEditingControl
{
	public bool Changing;

	public FixedListEditingControl()
	{
		base.DoubleBuffered = true;
		base.ItemHeight = 16;
		base.Margin = new Padding(0, 0, 0, 0);
		// Each item measured through this handler is reported as 32 by 120, which differs from the
		// ItemHeight of 16 set just above.
		MeasureItem += MyCombo_MeasureItem;
	}

	private void MyCombo_MeasureItem(object sender, MeasureItemEventArgs e)
	{
		e.ItemHeight = 32;
		e.ItemWidth = 120;
	}

	/// <summary>
	/// Left empty, so SetClientSizeCore calls do not change the control's client size.
	/// </summary>
	protected override void SetClientSizeCore(int x, int y)
	{
	}

	protected override void OnPaintBackground(PaintEventArgs pevent)
	{
	}

	private void ListEditingControl_LostFocus(object sender, EventArgs e)
	{
		SelectedIndex = -1;
		SelectedText = null;
	}

	private void ListEditingControl_GotFocus(object sender, EventArgs e)
	{
	}

	protected override void OnDrawItem(DrawItemEventArgs e)
	{
		using (SolidBrush brush = new SolidBrush(Color.Blue))
		{
			e.Graphics.FillRectangle(brush, e.Bounds);
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		using (SolidBrush brush = new SolidBrush(Color.Green))
		{
			e.Graphics.FillRectangle(brush, e.ClipRectangle);
		}
	}

	protected override void OnSelectedIndexChanged(EventArgs e)
	{
		// When Changing is true, neither SelectedIndexChanged nor SelectedValueChanged is passed
		// on to the base control, so listeners, including the grid, do not see the change.
		if (Changing)
		{
			return;
		}
		base.OnSelectedIndexChanged(e);
	}

	protected override void OnSelectedValueChanged(EventArgs e)
	{
		if (Changing)
		{
			return;
		}
		base.OnSelectedValueChanged(e);
	}
}
}
