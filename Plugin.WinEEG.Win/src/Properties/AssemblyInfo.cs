using Nostrum.XDynamicModule;
using Plugin.WinEEG.Win;

// The plug-in and the soft type the host registers for it: WinEEG examinations.
[assembly: DynamicModule("B8457ED1-8C78-4714-A3D6-6E9E8025F83A")]
[assembly: ModuleAssociation("ExaminationType", SYS_CONST.SX_EXAMINATION_TYPE_EEG_WINEEG, "WinEEG", ".eeg",
    ImageName = "WinEEG", ExaminationMethods = ExaminationMethodId.EEG)]
