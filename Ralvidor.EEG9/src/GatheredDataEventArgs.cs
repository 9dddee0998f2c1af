/*
 * Carries the data of a gathered-input event as settable properties: its time, the input device,
 * the tick counts received, inputted and total, the session, and whether recording is on.
 */
using System;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
    public sealed class GatheredDataEventArgs : EventArgs
    {
        public DateTime Time { get; set; }
        public DeviceInput Device { get; set; }
        public int Ticks_Received { get; set; }
        public long TicksInputted { get; set; }
        public long TicksTotal { get; set; }
        public Session Session { get; set; }
        public bool Recording { get; set; }
    }
}
