using Nostrum.XDynamicModule;

// The plug-in and the soft type the host registers for it: EEG Synapse examinations, MDFF files.
[assembly: DynamicModule("76783675-AA4B-4367-AEF9-951D96C0C8B4")]
[assembly: ModuleAssociation("ExaminationType", "AFF8E66C-2E0A-40C9-816D-A6F8DCBE2F7F", "EEG Synapse", ".mef",
    ImageName = "Synapse", ExaminationMethods = ExaminationMethodId.EEG)]
