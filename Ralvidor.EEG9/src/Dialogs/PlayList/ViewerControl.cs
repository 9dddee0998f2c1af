/*
 * Shows a preview image for one file, with status labels. SetFile disposes the previous image,
 * loads the new one with Image.FromFile and records the outcome in ErrorCode. UpdateButtons then
 * styles the labels and the picture box from that code. Destroy releases the held image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Ralvidor.Media;
using Ralvidor.Media.Player;

namespace Ralvidor.EEG9.Dialogs.PlayList
{
	public partial class ViewerControl : UserControl
	{
		protected bool DebugMessages = false;

		#region Fields
		private string FileName;
		/// <summary>
		/// Stays NotCheckedYet until the first SetFile, so the UpdateButtons call in the
		/// constructor takes the error branch.
		/// </summary>
		private MediaFileErrorCode ErrorCode = MediaFileErrorCode.NotCheckedYet;
		private Image image;
		#endregion

		public ViewerControl()
		{
			InitializeComponent();

			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			labelFileState.Text = "";

			UpdateButtons();
		}

		public void Destroy()
		{
			UnloadSample();
		}

		public void SetFile(string FullFileName)
		{
			FileName = FullFileName;

			// The old image is disposed before the new load, and any failure leaves image null.
			UnloadSample();
			LoadSample(FullFileName);

			UpdateButtons();
		}

		private void UnloadSample()
		{
			if (image != null) {
				image.Dispose();
				image = null;
			}
		}

		private void LoadSample(string FileName)
		{
			// Starts at Unexpected so that only the success path sets Ok.
			ErrorCode = MediaFileErrorCode.Unexpected;
			try {
				if (!string.IsNullOrEmpty(FileName)) {
					if (System.IO.File.Exists(FileName)) {
						// Image.FromFile keeps the file open until the image is disposed, which
						// UnloadSample does on the next SetFile or on Destroy.
						image = Image.FromFile(FileName);
						pictureBox.Image = image;
						ErrorCode = MediaFileErrorCode.Ok;
					}
					else {
						ErrorCode = MediaFileErrorCode.FileNotFound;
					}
				}
				else {
					ErrorCode = MediaFileErrorCode.FileEmpty;
				}
			}
			catch (Exception) {
				// Any exception while loading, such as a file that is not an image, is reported as
				// UnknownFormat.
				ErrorCode = MediaFileErrorCode.UnknownFormat; // Possibly
			}
			if (ErrorCode != MediaFileErrorCode.Ok) {
				// On failure the picture box is cleared, since it may still point at the image
				// that UnloadSample disposed.
				pictureBox.Image = null;
			}
		}

		public void UpdateContents()
		{
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			if (ErrorCode == MediaFileErrorCode.Ok) {
				labelFileState.Text = " ";
				labelFullFileName.Text = "";

				labelFileState.DefaultSmallImage = null;
				labelFileState.ForeColor = SystemColors.ControlText;
				labelFileState.UseVisualThemeForForeground = true;

				pictureBox.BorderStyle = BorderStyle.FixedSingle;
				pictureBox.BackColor = Color.Black;
			}
			else if (ErrorCode == MediaFileErrorCode.FileEmpty) {
				labelFileState.Text = "  ";
				labelFullFileName.Text = " ";

				labelFileState.DefaultSmallImage = null;
				labelFileState.ForeColor = SystemColors.ControlText;
				labelFileState.UseVisualThemeForForeground = true;

				pictureBox.BorderStyle = BorderStyle.None;
				pictureBox.BackColor = System.Drawing.Color.Transparent;
			}
			else {
				// The error text comes from the code; the warning icon appears only when that text
				// is non-empty, and the full path is shown alongside it.
				labelFileState.Text = ErrorCode.GetFileValidateErrorString();
				labelFullFileName.Text = FileName;

				if (!string.IsNullOrEmpty(labelFileState.Text)) {
					labelFileState.DefaultSmallImage = Properties.Resources.Sign_Warning;
				}
				else {
					labelFileState.DefaultSmallImage = null;
				}
				labelFileState.ForeColor = Color.Red;
				labelFileState.UseVisualThemeForForeground = false;

				pictureBox.BorderStyle = BorderStyle.FixedSingle;
				pictureBox.BackColor = Color.Transparent;
			}

			pictureBox.BorderStyle = BorderStyle.FixedSingle;
		}

		public void ResizeControls()
		{
		}

		public void Localize()
		{
		}
	}
}
