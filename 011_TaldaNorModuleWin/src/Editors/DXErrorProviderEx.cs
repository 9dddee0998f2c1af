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
        /// On the fly error set
        /// </summary>

        protected override void SetErrorInfo(Control control, string errorText, ErrorType errorType)
        {
            // The border is changed before the base call, so it follows the new text: a null or
            // empty message restores the default border; any other text, whatever its ErrorType,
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
                BorderStyles bs = SetBorder ? BorderStyle : BorderStyles.Default;
                // Clearing resets both the style to Default and the colour to Transparent, so the
                // editor falls back to its normal border.
                Color c = SetBorder ? BorderColor : Color.Transparent;
                ce.Properties.BorderStyle = bs;
                ce.Properties.Appearance.BorderColor = c;
            }
        }
    }

}
