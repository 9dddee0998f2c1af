/*
 * Settings for the listener. It reads the stream name, the chunk size in samples and the
 * time-correction switch.
 */
namespace Ralvidor.EEG9
{
    internal class LslListenerParams
    {
        public string Name { get; set; }
        public string SourceId { get; set; }
        public int Channels { get; set; }
        public int SamplesNum { get; set; }
        public bool RespondToEvent { get; set; }
        public bool TimeCorrection { get; set; }
    }
}
