using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;

namespace TaldaNor.Module.Win.Editors
{
    /// <summary>
    /// Class for error,warning,... provider control
    /// Control will handles error, warning control and handsd error with visual effect
    /// </summary>
    public class DXErrorProviderEx :  DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider
    {
        /// <summary>
        /// All three constructors apply the same defaults: a red Simple border.
        /// </summary>
        public DXErrorProviderEx() : base() { _DXErrorProviderEx(); }
        public DXErrorProviderEx(ContainerControl ContainerControl) : base(ContainerControl) { _DXErrorProviderEx(); }
        public DXErrorProviderEx(System.ComponentModel.IContainer Container ) : base(Container) { _DXErrorProviderEx();   }

        private void _DXErrorProviderEx()
        {
            // Setting default border color
            this.BorderColor = Color.Red;

            // Setting default border style for controls
            this.BorderStyle = BorderStyles.Simple;
        }

        /// <summary>
        /// Border style for error and warning controls
        /// </summary>
        public BorderStyles BorderStyle { get; set; }

        /// <summary>
        /// Border color of error or warning control
        /// </summary>
        public Color BorderColor { get; set; }

        /// <summary>
        /// Border style, colour and colour usage of each editor before its border was changed
        /// </summary>
        private readonly Dictionary<BaseEdit, Tuple<BorderStyles, Color, bool>> _originalBorders = new Dictionary<BaseEdit, Tuple<BorderStyles, Color, bool>>();

        /// <summary>
        /// On the fly error set
        /// </summary>

        protected override void SetErrorInfo(Control control, string errorText, ErrorType errorType)
        {
            // The border is changed before the base call, so it follows the new text: a null or
            // empty message restores the editor's original border; any other text, whatever its ErrorType,
            // draws the configured border.
            SetWarningBorder(control, !string.IsNullOrEmpty(errorText));
            base.SetErrorInfo(control, errorText, errorType);
        }

        /// <summary>
        /// Visual effect on erroneous control
        /// </summary>
        private void SetWarningBorder(Control TargetControl, bool SetBorder = true)
        {
            // Only BaseEdit controls expose border properties; other controls get the message
            // without a border change.
            var ce = TargetControl as BaseEdit;
            if (ce != null)
            {
                // setting border style and colors (also Appearance color when border is not visible)
                Tuple<BorderStyles, Color, bool> orig;
                if (SetBorder)
                {
                    if (!_originalBorders.ContainsKey(ce))
                        _originalBorders[ce] = Tuple.Create(ce.Properties.BorderStyle, ce.Properties.Appearance.BorderColor, ce.Properties.Appearance.Options.UseBorderColor);
                    ce.Properties.BorderStyle = BorderStyle;
                    ce.Properties.Appearance.BorderColor = BorderColor;
                }
                // Clearing restores the style and colour the editor had before, so the
                // editor falls back to its normal border.
                else if (_originalBorders.TryGetValue(ce, out orig))
                {
                    ce.Properties.BorderStyle = orig.Item1;
                    ce.Properties.Appearance.BorderColor = orig.Item2;
                    ce.Properties.Appearance.Options.UseBorderColor = orig.Item3;
                    _originalBorders.Remove(ce);
                }
            }
        }
    }

}
