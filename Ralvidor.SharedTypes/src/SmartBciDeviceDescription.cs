using System.Collections.Generic;

namespace Ralvidor.SharedTypes
{
    /// <summary>
    /// A portable recorder model whose drives are searched for recordings.
    /// </summary>
    public class SmartBciDeviceDescription
    {
        public string ModelName { get; set; }

        public string LocalPath { get; set; }

        /// <summary>
        /// Models searched on every scan; none are known here.
        /// </summary>
        public static readonly List<SmartBciDeviceDescription> DefaultDevices = new List<SmartBciDeviceDescription>();

        /// <summary>The disk drive models of the known recorders, to find their drives by.</summary>
        public static List<string> GetSmartUSBDriveIDList()
        {
            return DefaultDevices.ConvertAll(d => d.ModelName);
        }
    }
}
