/*
 * Holds brightness (clamped to -1..1, default 0) and contrast (clamped to 0..2, default 1), and
 * raises PropertyChanged on every set, even when the value does not change.
 */
using System.ComponentModel;

namespace MediaLibrary
{
    public class VideoParameters : INotifyPropertyChanged
    {
        VideoSink sink;
        float brightness = 0;
        float contrast = 1;

        public VideoParameters(VideoSink sink)
        {
            this.sink = sink;
        }

        public float Brightness
        {
            get { return brightness; }
            set
            {
                // Out-of-range values are clamped rather than rejected, so 1.5 is stored as 1.
                if (value < -1) value = -1;
                if (value > 1) value = 1;
                brightness = value;
                OnPropertyChanged("Brightness");
            }
        }

        public float Contrast
        {
            get { return contrast; }
            set
            {
                // For example, -0.3 is stored as 0 and 2.5 as 2.
                if (value < 0) value = 0;
                if (value > 2) value = 2;
                contrast = value;
                OnPropertyChanged("Contrast");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
    }

}
