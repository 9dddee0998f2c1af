/*
 * Marks of a detected device description, combined with | and tested with &. Each named mark owns
 * one bit, from 0x01 to 0x400.
 */
using System;

namespace Ralvidor.Essentials
{
    /// <summary>
    /// Marks of a detected device's description.
    /// </summary>
    [Flags]
    public enum DeviceDescriptionLinkFlags
    {
        None = 0,
        Checked = 0x01,
        Dependent = 0x02,
        Detected = 0x04,
        AutoDetect = 0x08,
        UnmarkAutoDetect = 0x10,
        Internal = 0x20,
        Listed = 0x40,
        Monitored = 0x80,
        SIMULATOR = 0x100,
        GENERIC_SIM = 0x200,
        SKIP_IDENTIFY = 0x400,
        /// <summary>
        /// These are aliases with the same bits, not extra flags.
        /// </summary>
        CHECKED = Checked,
        DEPENDENT = Dependent
    }
}
