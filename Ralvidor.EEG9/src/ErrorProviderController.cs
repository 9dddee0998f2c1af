/*
 * Shows a blinking warning icon with a tooltip at the right edge of one control, through a
 * WinForms ErrorProvider. TuneToControl must run first, because it stores the control and sets the
 * icon. SetError and ClearError then switch the error state on and off. Assigning ErrorTip while
 * the error is shown replaces the visible tip at once.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ralvidor.EEG9.Properties;


namespace Ralvidor.EEG9
{
    public class ErrorProviderController
    {
        public ErrorProviderController()
        {
        }

        private string m_ErrorTip;

        private ErrorProvider ErrorProvider = new ErrorProvider();

        public static Int32 InfoSize
        {
            get { return 20; }
        }

        public void TuneToControl(Control ctrl)
        {
            ServicedControl = ctrl;
            // GetHicon creates an unmanaged icon handle that Icon.FromHandle does not take
            // ownership of. The clone gives the provider an icon that stays valid after
            // DestroyIcon frees that handle.
            IntPtr hIcon = Resources.Sign_Warning.GetHicon();
            using (Icon handleIcon = Icon.FromHandle(hIcon))
            {
                ErrorProvider.Icon = (Icon)handleIcon.Clone();
            }
            DestroyIcon(hIcon);
            ErrorProvider.SetIconAlignment(ctrl, ErrorIconAlignment.MiddleRight);
            ErrorProvider.SetIconPadding(ctrl, 2);
            ErrorProvider.BlinkRate = 500;
            ErrorProvider.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
            // This only resets the flag; nothing has been set on the provider yet.
            IsError = false;
        }

        public string ErrorTip
        {
            get { return m_ErrorTip; }
            set
            {
                m_ErrorTip = value;

                if (IsError)
                {
                    SetError();
                }
            }
        }

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        public Control ServicedControl { get; private set; }

        public bool IsError { get; private set; }

        public void SetError()
        {
            IsError = true;
            // ErrorProvider treats an empty string as removing the error, so a null or empty tip
            // becomes a single space to keep the icon visible.
            string tip = ErrorTip != null && (ErrorTip.Length > 0) ? ErrorTip : " ";
            ErrorProvider.SetError(ServicedControl, tip);
        }

        public void ClearError()
        {
            // IsError is reset here, so a later ErrorTip change does not show the error again.
            IsError = false;
            ErrorProvider.SetError(ServicedControl, string.Empty);
        }
    }
}
