/*
 * Modal dialog for choosing a date and time within a given range, with the date picker shown only
 * in Absolute mode. Setup must be called before the dialog is shown: it stores the starting value
 * and loads both pickers. Each user edit copies the value into the other picker and raises
 * EventDateTimeChanged at once, so listeners follow the choice live. Closing without OK raises the
 * event again with the stored starting value, which lets listeners revert.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.Win32API;

namespace Ralvidor.EEG9.Dialogs
{
	internal partial class TimeDlg : Form
	{
		TimeMode Mode;
		DateTime datetime;

		internal TimeDlg()
		{
			InitializeComponent();

			AutoScaleMode = AutoScaleMode.None;
		}

		public void Setup(TimeMode Mode, DateTime datetime, DateTime DateTimeMin, DateTime DateTimeMax)
		{
			this.Mode = Mode;
			this.datetime = datetime;

			TuneView();

			timePickerDate.Visible = (Mode == TimeMode.Absolute);
			try
			{
				// While Updating is set, both ValueChanged handlers return early, so loading the
				// initial value raises no EventDateTimeChanged.
				Updating = true;
				timePickerDate.MaxDate = timePickerTime.MaxDate = DateTime.Now;
				timePickerDate.MinDate = timePickerTime.MinDate = DateTimeMin;
				timePickerDate.MaxDate = timePickerTime.MaxDate = DateTimeMax;
				timePickerDate.Value = datetime;
				timePickerTime.Value = datetime;
				timePickerTime.Focus();
			}
			finally
			{
				Updating = false;
			}

			// Cleared on every Setup, so a reused dialog counts closing as cancel until OK is
			// clicked again.
			Confirmed = false;
		}

		bool Updating = false;
		bool Confirmed = false;
		bool Scaled = false;

		void TuneView()
		{
			// Scaled stops the DPI scaling from being applied again when Setup is called more than
			// once.
			if (!Scaled)
			{
				SizingAndSpacing.ScaleFormDpi(this);
				Scaled = true;
			}

			this.BackColor = Skin.GetPanelBackColor();
			Localize();
		}

		void Localize()
		{
			if (Mode == TimeMode.Absolute)
			{
				Text = Strings.TimeDlg_Window_Absolute_Title;
				timePickerDate.ScreenTip.Text = Strings.TimeDlg_SpinDate_Tip;
				timePickerTime.ScreenTip.Text = Strings.TimeDlg_SpinGlobalTime_Tip;
			}
			else
			{
				Text = Strings.TimeDlg_Window_Relative_Title;
				timePickerTime.ScreenTip.Text = Strings.TimeDlg_SpinLocalTime_Tip;
			}
			buttonOK.Text = Ralvidor.CommonData.CommonStrings.Common_OK;
			buttonCancel.Text = Ralvidor.CommonData.CommonStrings.Common_Cancel;
		}

		private void TimeDlg_Load(object sender, EventArgs e)
		{
			Config.Data.LayoutPar.ApplyWindowsBoundsAttributes(this, WindowsBoundsType.TimeDlg, new Rectangle(0, 0, 300, 130), SizingAndSpacing.systemScaleFactor);
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			Confirmed = true;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
		}

		private void CompareWithDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancel, Escape or the close box leave Confirmed false, so listeners get back the
			// original datetime.
			if (!Confirmed)
			{
				FireDateTimeChanged(datetime);
			}
			Config.Data.LayoutPar.StoreWindowsBoundsAttributes(this, WindowsBoundsType.TimeDlg, false);
		}

		public event DateTimeChangedEventHandler EventDateTimeChanged;
		private void timePicker_ValueChanged(object sender, EventArgs e)
		{
			if (Updating)
				return;

			try
			{
				Updating = true;
				// Both pickers hold the full DateTime. Updating stops this copy from re-entering
				// datePicker_ValueChanged.
				timePickerDate.Value = timePickerTime.Value;
				DateTime dt = timePickerTime.Value.Value;
				FireDateTimeChanged(dt);
			}
			finally
			{
				Updating = false;
			}
		}
		private void datePicker_ValueChanged(object sender, EventArgs e)
		{
			if (Updating)
				return;

			try
			{
				Updating = true;
				timePickerTime.Value = timePickerDate.Value;
				DateTime dt = timePickerDate.Value.Value;
				FireDateTimeChanged(dt);
			}
			finally
			{
				Updating = false;
			}
		}
		void FireDateTimeChanged(DateTime dt)
		{
			if (EventDateTimeChanged != null)
			{
				// Besides the chosen value, the event carries the mode and the date picker's
				// MinDate.
				EventDateTimeChanged(this, new DateTimeChangedEventArgs(Mode, dt, timePickerDate.MinDate));
			}
		}
	}
}
