namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// Patient, examination and additional data the host hands a plug-in with an examination.
    /// </summary>
    public class PatData
    {
        public PatientData PatientData { get; set; }

        public ExaminationData ExaminationData { get; set; }

        public AdditionalData AdditionalData { get; set; }

        /// <summary>Name of the program that filled the data.</summary>
        public string Program { get; set; }

        public string FileName { get; set; }

        /// <summary>0 when the data was read without error.</summary>
        public int ErrorCode { get; set; }
    }
}
