using System;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// Commands the host runs through IDynamicModule.Execute and that menu items carry as Data.
    /// Flags: an item may offer several (AddExamination = Input | Update). The host and each
    /// plug-in name them in their own words; every spelling stands at the value of its command.
    /// </summary>
    [Flags]
    public enum ExecuteCommand
    {
        None = 0,
        NewFile = None,

        /// <summary>Start the program on a new examination, with its PatData.</summary>
        Input = 1,
        InitModuleInstance = Input,
        ExecuteAtClient = Input,
        CreateFromFile = Input,
        NewExamination = Input,

        /// <summary>Record again into an existing examination (a new session).</summary>
        Update = 2,
        NewSession = Update,

        AddExamination = Input | Update,

        /// <summary>Open an existing examination for viewing and processing.</summary>
        Process = 4,
        View = Process,
        Open = Process,
        LoadFile = Process,
        OpenFile = Process,
        OpenExamination = Process,
        NewExaminationFromTemplate = Process,

        /// <summary>Open a copy of an existing examination.</summary>
        OpenCopy = 8,
        OpenBackupExamination = OpenCopy,
    }
}
