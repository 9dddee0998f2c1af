/*
 * Helpers for report headers and previews. One fills named labels in the report header band, and
 * the other builds the report document behind a small borderless progress window before showing
 * the preview.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraReports.UI;

namespace TaldaNor.Module.Win.Controllers
{
	internal class ReportCommonMethods
	{
		private const string ReportHeaderBandName = "reportHeaderBand1";
		private const string ReportNameLabel = "ReportNameLabel";
		private const string DataFilterLabel = "DataFilterLabel";
		private const string GridFilterLabel = "GridFilterLabel";

		/// <summary>
		/// The captions are read by position: report name, data filter, and grid filter. A position
		/// is read only when the header has the matching label, and missing controls are skipped.
		/// </summary>
		public static void PopulateHeaderLabels(XtraReport report, params string[] captions)
		{
			XRControl header = report.FindControl(ReportHeaderBandName, true);
			if (header != null)
			{
				XRLabel label = header.Controls.OfType<XRLabel>().FirstOrDefault(label1 => label1.Name == ReportNameLabel);
				if (label != null)
				{
					label.CanShrink = true;
					label.Text = captions[0];
				}
				label = header.Controls.OfType<XRLabel>().FirstOrDefault(label1 => label1.Name == DataFilterLabel);
				if (label != null)
				{
					// A non-empty caption is wrapped in parentheses, so "Active" becomes
					// "(Active)". An empty or null caption clears the label.
					string text = !string.IsNullOrEmpty(captions[1]) ? string.Format("({0})", captions[1]) : string.Empty;
					label.CanShrink = true;
					label.Text = text;
				}
				label = header.Controls.OfType<XRLabel>().FirstOrDefault(label1 => label1.Name == GridFilterLabel);
				if (label != null)
				{
					string text = !string.IsNullOrEmpty(captions[2]) ? string.Format("({0})", captions[2]) : string.Empty;
					label.CanShrink = true;
					label.Text = text;
				}
			}
		}


		public static void ShowPreview(XtraReport report)
		{
			// forcefully shrink the progress form for when preview report does not 
			// show any progress and the progress form will no be shown till completion, 
			// which is not smooth when preview has thousands of pages. 
			Form progressForm = new Form();
			progressForm.FormBorderStyle = FormBorderStyle.None;
			progressForm.Size = new System.Drawing.Size(300, 25);
			progressForm.ShowInTaskbar = false;
			progressForm.StartPosition = FormStartPosition.CenterScreen;
			progressForm.TopMost = true;
			ProgressBarControl pb = new ProgressBarControl();
			// The reflector passes the printing system's progress on to the progress bar while the
			// document is being built.
			ReflectorBar reflector = new ReflectorBar(pb);
			progressForm.Controls.Add(pb);
			pb.Dock = DockStyle.Fill;
			progressForm.Show();
			try
			{
				report.PrintingSystem.ProgressReflector = reflector;
				// Building the document here means the later preview dialog opens with the pages
				// already generated.
				report.CreateDocument();
			}
			finally
			{
				// This runs even if document creation fails, so the report is detached from the
				// reflector and the progress window never stays open.
				report.PrintingSystem.ResetProgressReflector();
				progressForm.Close();
				progressForm.Dispose();
			}
			report.ShowPreviewDialog();
		}
	}
}
