/*
 * Bundles a device description, power supply mode and card record state, with text built from the
 * power mode alone.
 */
using Ralvidor.Hardware;
using NLog;
using System.Timers;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
    public class DeviceInternalStatus
    {
        public Ralvidor.Essentials.PowerSupplyMode PowerMode;
        public Ralvidor.CommonData.RelativeCardRecordState CardState;
        public DeviceDescription Description;        
        public DeviceInternalStatus(DeviceDescription Description, Ralvidor.Essentials.PowerSupplyMode PowerMode,
            Ralvidor.CommonData.RelativeCardRecordState CardState)
        {
            this.Description = Description;
            this.PowerMode = PowerMode;
            this.CardState = CardState;
        }
        public override string ToString()
        {
            // Formats the mode's integer value as eight uppercase hex digits, so 10 gives
            // "0000000A".
            return ((int)PowerMode).ToString("X8");
        }
    }
}
