/*
 * Text details PatData carries beside patient and examination data; unset properties stay null.
 */
namespace Nostrum.XDynamicModule
{
    public class AdditionalData
    {
        public string Diagnosis { get; set; }

        public string SentBy { get; set; }

        public string DiseaseHistoryID { get; set; }

        public string Organization { get; set; }

        public string Doctor { get; set; }
    }
}
