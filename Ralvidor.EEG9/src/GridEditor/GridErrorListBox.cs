/*
 * Shows a GridErrorList as a multi-select list box whose rows are drawn by hand as a warning icon
 * followed by red text for each GridError. SetGridErrorList loads the rows and enables the control
 * only when there are errors. UpdateSelection later copies each error's Selected flag onto the row
 * at the same position. When EventGetItemParameters has a handler, that handler supplies the row
 * text in place of GridError.ToString().
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.EEG9.GridEditor;
using System.Linq;

namespace Ralvidor.EEG9.GridEditor
{
  /// <summary>
  /// Компонент, реализующий отображение списка ошибок
  /// </summary>
  public class GridErrorListBox : Elegant.Ui.ListBox
  {
    #region Constructor and Destructor

    public GridErrorListBox()
    {
      MultipleSelection = true;
      DrawItem += OnDrawItem;
      Leave += OnLeave;
    }
    
    #endregion
    
    private GridErrorList ErrorList;

    #region Master methods

    public void ResizeControls()
    {
      ItemDrawMode = Elegant.Ui.ListBoxItemDrawMode.UserDefined;
      // Row height follows the system scale factor: at 1.5 it is (int)(18 × 1.5) = 27 pixels.
      UserDefinedFixedHeight = (int)(18f * SizingAndSpacing.systemScaleFactor);
    }

    #endregion
    
    public void SetGridErrorList(GridErrorList ErrorList)
    {
      this.ErrorList = ErrorList;
      bool ElementsPopulated = false;
      // The list reference is kept, but the rows hold the GridError objects themselves; an empty
      // list only clears the rows and disables the control.
      if (ErrorList.Count > 0)
      {
        Items.Clear();
        try
        {
          this.SuspendLayout();

          if (ErrorList.Count > 0)
          {
            for (int index = 0; index < ErrorList.Count; index++)
            {
              GridError error = ErrorList.GetItem(index);
              Items.Add(error);
            }
          }
          HorizontalScroll.Visible = false;
          VerticalScroll.Visible = true;
        }
        finally
        {
          ResumeLayout();
        }
        ElementsPopulated = true;
      }
      else
      {
        Items.Clear();
      }
      this.Enabled = ElementsPopulated;
    }

    /// <summary>
    /// Errors are matched to rows purely by position, so the list passed here must have the same
    /// order as the one last given to SetGridErrorList; errors beyond the row count are ignored.
    /// </summary>
    public void UpdateSelection(GridErrorList ErrorList)
    {
      try
      {
        this.SuspendLayout();
        
        for (int index = 0; index < ErrorList.Count; index++)
        {
          GridError error = ErrorList.GetItem(index);
          if (index >= 0 && index < Items.Count)
          {
            this.SetItemSelection(index, error.Selected);
          }
        }
      }
      finally
      {
        ResumeLayout();
      }
    }

    /// <summary>
    /// Leaving the control drops the selection of every row.
    /// </summary>
    private void OnLeave(object sender, EventArgs e)
    {
      this.ClearSelection();
    }
    
    /// <summary>
    /// Программная отрисовка элементов списка ошибок
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnDrawItem(object sender, Elegant.Ui.ListBoxDrawItemEventArgs e)
    {
      // In the designer there is no data, so each row is only filled with a plain color.
      if (this.DesignMode)
      { e.Graphics.FillRectangle(new SolidBrush(Color.AliceBlue), e.DrawingBounds);
        return;
      }
      using (StringFormat format = new StringFormat()
      {
        Alignment = System.Drawing.StringAlignment.Near,
        LineAlignment = StringAlignment.Near,
        Trimming = StringTrimming.EllipsisCharacter,
        FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap
      })
      using (Font f = new System.Drawing.Font("Segoe UI", 9))
      {
        int padding = 2;
        int iconWidth = (int)(Properties.Resources.Sign_Warning.Width * SizingAndSpacing.systemScaleFactor);
        e.DrawItemStandardBackground();
        using (SolidBrush ErrorBrush = new SolidBrush(Color.Red))
        {
          // Centers the icon vertically using its unscaled height: a 27-pixel row and a 16-pixel
          // image give (27 − 16) / 2 = 5.
          int yOffset = (e.DrawingBounds.Height - Properties.Resources.Sign_Warning.Height) / 2;

          e.Graphics.DrawImageUnscaled(Properties.Resources.Sign_Warning, e.DrawingBounds.Left + padding, e.DrawingBounds.Top + yOffset);

          GridError error = e.Item as GridError;
          string itemText = "???";
          if (error != null)
          {
            itemText = error.ToString();

            // When a handler is attached, whatever it leaves in args.Text replaces the ToString
            // text; an item that is not a GridError keeps "???".
            if (EventGetItemParameters != null)
            {
              ErrorListBoxGetItemParametersEventArgs args =
                new ErrorListBoxGetItemParametersEventArgs(error.ErrorCode, error.ErrorMode, error.ErrorDeviceIndex);
              EventGetItemParameters(this, args);
              itemText = args.Text;
            }
          }
          
          // Only the measured height is used here, to center the text vertically in the row.
          SizeF descriptionSize = e.Graphics.MeasureString(itemText, f, 100, format);
          
          // Text starts after the scaled icon width plus padding: a 16-pixel icon at scale 1.5
          // gives 24 + 2 = 26 pixels from the left edge.
          int descriptionOffset = iconWidth + padding;
          
          Rectangle textItemRectangle = new System.Drawing.Rectangle(
            e.DrawingBounds.Left + descriptionOffset,
            (int)(e.DrawingBounds.Top + (e.DrawingBounds.Height - descriptionSize.Height) / 2),
            e.DrawingBounds.Width - descriptionOffset,
            e.DrawingBounds.Height
            );

          e.Graphics.DrawString(itemText, f, ErrorBrush, textItemRectangle, format);
        }
      }
    }

    public event ErrorListBoxGetItemParametersEventHandler EventGetItemParameters;
  }
}
