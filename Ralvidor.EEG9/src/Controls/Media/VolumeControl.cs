/*
 * Combines a vertical 0..100 SliderControl starting at 20 with a button-style mute check box, and
 * exposes both so callers can subscribe to their events.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.EEG9.Controls.Media
{
	public class VolumeControl : UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private SliderControl volumeSlider;
		private CheckBox muteCheckBox;

		public VolumeControl()
		{
			InitializeComponent();
		}
		public float Volume
		{
			// Divides Value by the range width, so Value 20 of 0..100 gives 0.2; the mute state is
			// not applied.
			get { return (float)this.VolumeSlider.Value / (float)(this.VolumeSlider.MaxValue - this.VolumeSlider.MinValue); }
		}

		public CheckBox MuteCheckBox
		{
			get
			{
				return muteCheckBox;
			}
		}

		public SliderControl VolumeSlider
		{
			get
			{
				return volumeSlider;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.volumeSlider = new SliderControl();
			this.muteCheckBox = new CheckBox();
			this.SuspendLayout();
			// 
			// volumeSlider
			// 
			this.volumeSlider.BackColor = Color.FromArgb(74, 77, 78);
			this.volumeSlider.Direction = SlideDirection.BottomToTop;
			this.volumeSlider.Location = new Point(8, 10);
			this.volumeSlider.MaxValue = 100;
			this.volumeSlider.MinValue = 0;
			this.volumeSlider.Name = "volumeSlider";
			this.volumeSlider.Size = new Size(26, 135);
			this.volumeSlider.TabIndex = 0;
			this.volumeSlider.Value = 20;
			// 
			// muteCheckBox
			// 
			this.muteCheckBox.Appearance = Appearance.Button;
			this.muteCheckBox.BackColor = Color.Red;
			this.muteCheckBox.FlatAppearance.BorderColor = Color.FromArgb(74, 77, 78);
			this.muteCheckBox.FlatAppearance.BorderSize = 0;
			this.muteCheckBox.FlatStyle = FlatStyle.Flat;
			this.muteCheckBox.Location = new Point(8, 152);
			this.muteCheckBox.Name = "muteCheckBox";
			this.muteCheckBox.Size = new Size(26, 26);
			this.muteCheckBox.TabIndex = 1;
			this.muteCheckBox.Text = "M";
			this.muteCheckBox.UseVisualStyleBackColor = false;
			// 
			// VolumeControl
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.FromArgb(74, 77, 78);
			this.Controls.Add(this.muteCheckBox);
			this.Controls.Add(this.volumeSlider);
			this.Font = new Font("Segoe UI", 9F);
			this.Name = "VolumeControl";
			this.Size = new Size(42, 185);
			this.ResumeLayout(false);
		}
	}
}
