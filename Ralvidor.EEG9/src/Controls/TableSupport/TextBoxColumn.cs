using System;
using System.Windows.Forms;

namespace Ralvidor.EEG9.Controls.TableSupport
{
    internal class TextBoxColumn : DataGridViewColumn
    {
        public TextBoxColumn() : base(new TextBoxCell()){}

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Any template that is not a TextBoxCell (or derived from it) is rejected, so cells in this
                // column always start editing on double-click.
                if ((value != null) && !typeof(TextBoxCell).IsAssignableFrom(value.GetType())) 
                    throw new InvalidCastException("Must be a TextBoxCell");
                
                base.CellTemplate = value;
            }
        }
    }
}
