using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ralvidor.Win32API;

namespace Ralvidor.EEG9.InstanceCoordinator
{
	/// <summary>
	/// The window the message loop runs on: never shown, it owns the document forms and, under its
	/// caption (the module's semaphore name), takes the messages other modules send.
	/// </summary>
	public class MainInvisibleForm : Form
	{
		public MainInvisibleForm()
		{
			ShowInTaskbar = false;
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			Size = new System.Drawing.Size(1, 1);
			// At the screen's centre: a box it owns while no document form is shown (an error of the
			// command line's file) centres there, on the screen (Mono keeps no dialog on the screen).
			System.Drawing.Rectangle screen = Screen.PrimaryScreen.WorkingArea;
			Location = new System.Drawing.Point(screen.X + screen.Width / 2, screen.Y + screen.Height / 2);
			// Shown and hidden once as it is made, before a document form is there to lose the focus
			// to it: Mono's message loop fires the forms' timers only once its main form has loaded.
			base.SetVisibleCore(true);
			base.SetVisibleCore(false);
		}

		/// <summary>
		/// Application.Run asks the form to show; it only gets its handle, so that messages reach it.
		/// </summary>
		protected override void SetVisibleCore(bool value)
		{
			if (!IsHandleCreated)
				CreateHandle();
			base.SetVisibleCore(false);
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == Win32.WM_COPYDATA)
			{
				Win32.COPYDATASTRUCT data = (Win32.COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(Win32.COPYDATASTRUCT));
				string text = Marshal.PtrToStringUni(data.lpData);
				int result = 0;
				QuadInstanceApplication.ReceiveMessageFromOtherModule(text, (ModuleActionCode)(uint)(long)data.dwData, ref result);
				m.Result = (IntPtr)result;
				return;
			}
			base.WndProc(ref m);
		}
	}
}
