using System.Collections.Generic;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Audio;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// What a stimulator is switched to: a flash mode, power, pattern and frequency, or a sound
    /// made of impulses or a wave file repeated every Period seconds.
    /// </summary>
    public class StimulationSettings
    {
        public StimulationAuxType AuxType;
        public StimMode Mode;
        public StimPower Power = StimPower.Default;
        public StimPattern Pattern = StimPattern.Default;
        public double Frequency;
        public List<ImpulseParameters> ImpParams;
        public string WaveSoundFile;
        public int Period;

        public StimulationSettings(StimulationAuxType AuxType, StimMode Mode)
        {
            this.AuxType = AuxType;
            this.Mode = Mode;
        }

        public StimulationSettings(StimulationAuxType AuxType, StimMode Mode, StimPower Power, StimPattern Pattern, double Frequency)
            : this(AuxType, Mode)
        {
            this.Power = Power;
            this.Pattern = Pattern;
            this.Frequency = Frequency;
        }

        public StimulationSettings(StimulationAuxType AuxType, StimMode Mode, List<ImpulseParameters> ImpParams, string WaveSoundFile, int Period)
            : this(AuxType, Mode)
        {
            this.ImpParams = ImpParams;
            this.WaveSoundFile = WaveSoundFile;
            this.Period = Period;
            // The sounds' rate (Hz), as a flash's frequency tells its flashes'.
            this.Frequency = Period > 0 ? 1.0 / Period : 0;
        }
    }
}
