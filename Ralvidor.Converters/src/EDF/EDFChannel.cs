using System.Linq;

namespace Ralvidor.Converters.EDF
{
    public class EDFChannel
    {        
         public string name; //   e.g.: "EEG1A-M2" = the name of the EEG signal derived from electrode 'EEG1A' with respect to reference 'M2'
         public string electrodeType;
         public string physDimension; //e.g.: 'uV'    = the physical dimension (or unit) in which the stored integers must be interpreted
         public string filterParams; //low_pass: 30 Hz', //high_pass: 0.1 Hz'  'notch: 50 Hz'  = the filtering applied to the data, e.g.: 'BPF: 0.3-70 Hz'
         public string reserved;

        public float physMin;//-32768    = the smallest physical value possible in those physical dimensions,  e.g.: '-500.0' (for 'uV' units), corresponding to the digital minimum
        public float physMax;//32767    = the largest physical value possible in those physical dimensions,  e.g.: '+500.0' (for 'uV' units), corresponding to the digital maximum
        
        public float highCut;//highpass
        public float lowCut;//lowpass

        public int digMin;//= the smallest digital value, which must be stored at the first two bytes in the data records (interpr.:16bit)
        public int digMax;//= the largest digital value, which must be stored at the first two bytes in the data records (interpr.:16bit)
        
        public int samplesPerBlock;
    }
}
