using System;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// Examination methods a soft type offers (ModuleAssociationAttribute.ExaminationMethods); the
    /// host keeps one ExaminationMethodic a value, with the value as its Code.
    /// </summary>
    [Flags]
    public enum ExaminationMethodId : uint
    {
        None = 0,
        Undefined = None,

        /// <summary>EEG recording input (code 65538).</summary>
        EEG = 0x00010002,

        /// <summary>Registration in sessions, e.g. ambulatory recording (code 262145).</summary>
        Registration = 0x00040001,
    }
}
