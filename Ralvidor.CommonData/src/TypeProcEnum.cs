using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>Channel kinds (as UID types) an export copies as whole numbers rather than samples in units.</summary>
    public enum TypeProcEnum : uint
    {
        /// <summary>Trigger and event lines are service channels.</summary>
        PROC_TRIGGER = UTID.SRV,
        PROC_IMPEDANCE = UTID.EXTRA,
    }
}
