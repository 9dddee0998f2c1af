/*
 * Runs the program: turns on visual styles, sets up and starts the application, and hands any
 * exception thrown there to the application.
 */
using System;
using System.Windows.Forms;

namespace TaldaNor.Win {
	internal static class Program {
		[STAThread]
		private static void Main() {
			Application.EnableVisualStyles();
			WindowsFormsApplication application = new WindowsFormsApplication();
			try {
				application.Setup();
				application.StartEx();
			} catch (Exception e) {
				application.HandleException(e);
			}
		}
	}
}
