// Stands in for the HAL's FTDI bridge search: no device is ever found or connected here.
using System.Collections.Generic;
using Ralvidor.Essentials;

namespace Ralvidor.Hardware
{
    /// <summary>
    /// Finds the protocols served by the FTDI USB bridges plugged in; none is found here.
    /// </summary>
    public static class FTDIChecker
    {
        public static List<ProtocolClassID> GetBridgeProtocolList()
        {
            return new List<ProtocolClassID>();
        }
    }
}
