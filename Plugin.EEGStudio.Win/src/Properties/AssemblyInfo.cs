using Nostrum.XDynamicModule;

// The plug-in and the soft type the host registers for it: EEG Studio examinations, .garlara files.
[assembly: DynamicModule("FC29CD80-E632-4BE5-AA5F-E60EA26CCE09")]
[assembly: ModuleAssociation("ExaminationType", "440C607E-2A7E-495A-B194-F38FB8C95D78", "EEG Studio", ".garlara",
    ImageName = "EEGStudio", ExaminationMethods = ExaminationMethodId.EEG | ExaminationMethodId.Registration)]
