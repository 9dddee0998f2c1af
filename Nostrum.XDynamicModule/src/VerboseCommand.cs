namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// Questions the host asks a plug-in through IDynamicModule.DoVerb. The host and each plug-in
    /// name them in their own words; every spelling stands at the value of the question it asks.
    /// </summary>
    public enum VerboseCommand
    {
        None = 0,

        /// <summary>Throws when the plug-in cannot run the given command (or at all); else true.</summary>
        CheckReady = 1,
        ApplicationIsExist = CheckReady,
        IsInstalled = CheckReady,
        CreateModuleInstance = CheckReady,
        OnBeforeExecuted = CheckReady,

        /// <summary>arguments[0] is an examination file; answers its header as a PatientInfo XElement.</summary>
        PatInfo = 2,
        GetPatientInfo = PatInfo,
        GetPatData = PatInfo,
        GetMeidaSegments = PatInfo,

        /// <summary>True while a program the plug-in started is still running.</summary>
        IsProcessing = 3,
        ProcessIsRunning = IsProcessing,
        IsAnyAppInstanceValid = IsProcessing,
        IsAnyOpenExamination = IsProcessing,
        IsDataSourceBusy = IsProcessing,

        /// <summary>arguments[0] is a Dictionary&lt;Guid, string&gt; of busy examinations; answers those still unresolved.</summary>
        OpenContext = 4,
        GetModuleInformation = OpenContext,
        Execute = OpenContext,
        GetUniqueIds = OpenContext,

        /// <summary>Answers the ModuleInformation (menu items) of the plug-in.</summary>
        GetModuleInfo = 5,
        ModuleIsValid = GetModuleInfo,
        GetInfo = GetModuleInfo,
        GeneratePlugInInfo = GetModuleInfo,

        /// <summary>True when an examination may keep an empty or missing file.</summary>
        IsEmptylAllowed = 6,
        ValidModuleFileFormat = IsEmptylAllowed,
        IsExecuteCommandSupported = IsEmptylAllowed,
        IsModuleInstanceActive = IsEmptylAllowed,

        /// <summary>True when the plug-in can record (create) new examinations.</summary>
        HasAquistion = 7,
        IsCreatable = HasAquistion,
        CanCreateNewStudy = HasAquistion,

        /// <summary>True when the plug-in can both record and process.</summary>
        HasBoth = 8,

        /// <summary>Answers "assembly,version,program" lines describing the plug-in.</summary>
        GetFullInformation = 9,
        ModuleSignature = GetFullInformation,
        GetShellIntegration = GetFullInformation,
        EnumPluginInfo = GetFullInformation,

        /// <summary>arguments[0] is a file; answers the name of its converted copy.</summary>
        ConvertFile = 10,
    }
}
