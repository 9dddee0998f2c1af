namespace Ralvidor.CommonData.ERP.Data
{
    /// <summary>The text sections of a stimulation run's report.</summary>
    public class ReportCollector
    {
        public string DelayInfo;
        public string StartProcessesInfo;
        public string EndProcessesInfo;
        public string TimerAccuracyInfo;
        public string ComputerInformation;
    }
}
