namespace Ralvidor.CommonData
{
    /// <summary>
    /// Filters the channels of a data source in place. The data lies tick by tick, Lines values a
    /// tick, in a ring of WindowSamples ticks.
    /// </summary>
    public class FilterManagerEx
    {
        public FilterGroup[] filterGroup;
        public FirSpecification FirSpec;
        private readonly int lines;
        private readonly long windowSamples;

        public FilterManagerEx(int ChannelCount, int Lines, long WindowSamples)
        {
            filterGroup = new FilterGroup[ChannelCount];
            for (int i = 0; i < ChannelCount; i++) filterGroup[i] = new FilterGroup();
            lines = Lines;
            windowSamples = WindowSamples;
        }

        private long Index(long tick, int dataIndex)
        {
            return (tick % windowSamples) * lines + dataIndex;
        }

        /// <summary>Runs the channel's sections over ticks [TickStart, TickStop) of its line, then inverts it if set.</summary>
        public void ProcessDataChannel(float[] data, int Channel, int DataIndex, long TickStart, long TickStop, bool Low, bool High, bool Notch)
        {
            var group = filterGroup[Channel];
            var sections = new System.Collections.Generic.List<Biquad>(group.Sections(Low, High, Notch));
            for (long t = TickStart; t < TickStop; t++)
            {
                long i = Index(t, DataIndex);
                float v = data[i];
                foreach (var s in sections) v = s.Process(v);
                data[i] = group.Inverted ? -v : v;
            }
        }

        /// <summary>Convolves the line with the FIR taps over [TickStart, TickStop); ticks before the window count as zero.</summary>
        public void ProcessDataChannelFIR(float[] data, int Channel, int DataIndex, long TickStart, long TickStop)
        {
            if (FirSpec == null || FirSpec.Coef == null) return;
            float[] taps = FirSpec.Coef;
            long count = TickStop - TickStart;
            var source = new float[count];
            for (long t = 0; t < count; t++) source[t] = data[Index(TickStart + t, DataIndex)];
            for (long t = 0; t < count; t++)
            {
                double sum = 0;
                for (int k = 0; k < taps.Length && k <= t; k++) sum += taps[k] * source[t - k];
                data[Index(TickStart + t, DataIndex)] = (float)sum;
            }
        }

        /// <summary>Restarts the low-pass and/or high-pass sections, so no history carries over.</summary>
        public void Flustrate(bool Low, bool High)
        {
            foreach (var group in filterGroup)
                foreach (var s in group.Sections(Low, High, false)) s.Reset();
        }

        public void Destroy()
        {
            filterGroup = new FilterGroup[0];
            FirSpec = null;
        }
    }
}
