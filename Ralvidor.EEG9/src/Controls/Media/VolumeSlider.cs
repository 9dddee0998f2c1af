/*
 * A slider that maps its integer Value to a Volume ratio of the slider range and raises
 * VolumeChanged with each new ratio.
 */
using System;
using System.Windows.Forms;

namespace Ralvidor.EEG9.Controls.Media
{
	internal class VolumeSlider : SliderControl, IVolumeSlider
	{
		public VolumeSlider()
		{
			SetStyle(
				ControlStyles.Selectable,
				false
			);
		}

		#region IVolumeSlider Members

		bool IVolumeSlider.Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}

		#endregion

		#region IVolumeSlider Members

		private float volume;

		public float Volume
		{
			get
			{
				return this.volume;
			}
			set
			{
				if (this.volume != value)
					base.Value = (int)Math.Abs(value * (base.MaxValue - base.MinValue));
			}
		}

		public event Action<object, float> VolumeChanged;

		private void OnVolumeChanged(float vol)
		{
			if (this.VolumeChanged != null)
				this.VolumeChanged(this, vol);
		}

		#endregion

		protected override void OnValueChanged(int val)
		{
			base.OnValueChanged(val);

			// With MinValue 0 and MaxValue 100, setting Volume to 0.5 sets Value to 50; once that
			// change is reported here, 50 / 100 = 0.5 is stored.
			this.volume = (float)this.Value / (float)(this.MaxValue - this.MinValue);

			this.OnVolumeChanged(this.volume);
		}
	}
}
