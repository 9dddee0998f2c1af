/*
 * Byte-sized electrode hardware states, with Unknown as 0xFF; None equals Standard at zero but XML
 * serialization skips it.
 */
using System.Xml.Serialization;

namespace Ralvidor.Essentials.Smart
{
    public enum ElectrodeHardwareFlags : byte
    {

        // names other parts use
        [XmlIgnore] None = Standard,
        Standard = 0x00,
        Unknown = 0xFF,
        DrySupportedAndOff = 0x01,
        DrySupportedAndOn = 0x02,
        Active = 3,
        Configured = 4,
        Dry = 5,
        OPEN = 6,
        Used = 7,
    }
}
