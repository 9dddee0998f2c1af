using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Hardware.Common;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    [Serializable]
    public class TuningParameters : IParametersBase, ICloneable
    {
        /// <summary>
        /// Exposes the enum as an int for XML under the name DevCategoriesExpanded; the enum field
        /// itself is [XmlIgnore].
        /// </summary>
        [XmlElement(ElementName = "DevCategoriesExpanded")]
        public int __DevSelectorCatExpanded
        {
            get
            {
                return (int)DevSelectorCatExpanded;
            }
            set
            {
                DevSelectorCatExpanded = (DeviceSelectorCategories)value;
            }
        }



        #region Members
        public float DataReadyAverageFactor;
        public float DataDrawAverageFactor;
        public bool UseUpdateManager;

        //Уровни заполнения буфера с данными при записи
        [XmlIgnore]
        public const uint RedLevelColor = 0xFFFF0000;
        [XmlIgnore]
        public const uint YellowLevelColor = 0xFFFFFF00;
        [XmlIgnore]
        public const uint GreenLevelColor = 0xFF00FF00;
        [XmlIgnore]
        public SpikeWaveMetric spikeWaveMetric;
        public int FileWrite_Standard_CheckInterval_Seconds = 60;   // Опционально возможно завязать с FragmentedBlockSeconds
        public int FileWrite_Alarm_CheckInterval_Seconds = 15;      // Опционально возможно завязать с FragmentedBlockSeconds
        public int FileWrite_AlarmRequiredSize_Seconds = 15 * 60;
        public int FileWrite_CriticalRequiredSize_Seconds = 5 * 60;

        public long FileCreate_New_FreeDiskSpace_Bytes = 50 * 1024 * 1024; /// 50MB
        public long FileCreate_Export_FreeDiskSpace_Bytes = 128 * 1024;
        public long FileCreate_Import_FreeDiskSpace_Bytes = 128 * 1024;

        public int BackupClosedLiveTimeDays = 3; // 3-day backup time for unopened bckups
        public int BackupOpenedLiveTimeDays = 7; // 7-day backup time for opened bckups
        public int BackupRetiredLiveTimeDays = 28; // 28-day backup time for last bckups

        public int AutoSave_Browse_Interval = 600000; // 10 min auto save interval with browse
        public int AutoSave_Input_Interval = 60000; // 1 min auto save interval with input
        public int BatteryCritical_Interval = 5000; // 5 sec   interval to plot critical
        public int BatteryLow_Interval = 30000; // 30 sec  interval to plot low power
        public int TestBuildInputSecondsMax = 5; // (in seconds)

        public int SynchonizationRestoreIntervalSeconds = 2; // == 0 hardware not ready
        [XmlElement(ElementName = "ErrorLevelCritical")]
        public int ErrorTickLevelCritical = 20;

        public int FragmentedBlockSeconds = 10 * 60;

        [XmlIgnore]
        public DeviceSelectorCategories DevSelectorCatExpanded = (DeviceSelectorCategories)0x0000ffff;

        public int AmbulantRecordBatteryPercentsWarning = 10;
        /// <summary>
        /// The warning and critical levels are equal by default, so GetBatteryState returns only 0
        /// or 2 until the warning level is raised above the critical one.
        /// </summary>
        public int AmbulantRecordBatteryPercentsCritical = 10;
        /// <summary>
        /// Card load thresholds are in seconds of free recording time, 10 * 60 = 600 s.
        /// </summary>
        public int AmbulantRecordCardLoadWarning = 10 * 60;
        public int AmbulantRecordCardLoadCritical = 10 * 60;
        public int ParallelRecordCardLoadWarning = 900 * 60;

        public long DeviceThreadFrame = 5000;
        public long PlotInputThreadFrame = 20000; // (microseconds)
        public long PlotViewThreadFrame = 20000; // (microseconds)
        public DataFlowControlMode FlowControlMode = DataFlowControlMode.Full;
        public double FlowControlFilterFactor = 0.05f;

        public int DCInputThresholdGood = 50; //< Любые значения DC меньше данного порога считаются допустимыми
        public int DCInputThresholdBad = 80; //< Любые значения DC больше данного порога считаются недопустимыми

        [XmlElement(ElementName = "Simulator")]
        public List<SimulatorDescription> SimDescList;
        #endregion

        public TuningParameters()
        {
        }

        #region Методы
        /// <summary>
        /// Returns 2 for critical, 1 for warning and 0 for normal. Critical is checked first, so
        /// the warning level must be higher to have any effect. Comparisons are strict: a value
        /// equal to a threshold falls into the next milder state.
        /// </summary>
        public int GetBatteryState(int BatteryPercent)
        {
            if (BatteryPercent < AmbulantRecordBatteryPercentsCritical)
                return 2; // Критическое состояние

            if (BatteryPercent < AmbulantRecordBatteryPercentsWarning)
                return 1; // Предупреждение

            return 0; // Нормально
        }

        /// <summary>
        /// Same 2/1/0 scale and check order as GetBatteryState, applied to free card seconds.
        /// </summary>
        public int GetCardLoadState(int CardFreeSeconds)
        {
            if (CardFreeSeconds < AmbulantRecordCardLoadCritical)
                return 2; // Критическое состояние

            if (CardFreeSeconds < AmbulantRecordCardLoadWarning)
                return 1; // Предупреждение

            return 0; // Normal
        }

        /// <summary>
        /// ForceReset is not used. Backup days are fixed only when non-positive;
        /// BackupRetiredLiveTimeDays is not checked; a negative sync interval is kept.
        /// </summary>
        void IParametersBase.Validate(bool ForceReset)
        {
            if (SynchonizationRestoreIntervalSeconds == 0)
                SynchonizationRestoreIntervalSeconds = 2;// == 0 hardware not ready

            if (BackupClosedLiveTimeDays <= 0)
                BackupClosedLiveTimeDays = 3;
            if (BackupOpenedLiveTimeDays <= 0)
                BackupOpenedLiveTimeDays = 7;
            ///Создание симуляторов устройств (конфигурация по умолчанию)
            if (SimDescList == null || SimDescList.Count == 0)
                SimDescList = SimEnumerator.CreateDefaultSimulators();
        }
        /// <summary>
        /// Shallow copy: SimDescList and spikeWaveMetric are shared with the original.
        /// </summary>
        public Object Clone()
        {
            TuningParameters tc = MemberwiseClone() as TuningParameters;
            return tc;
        }

        #endregion
    }
}
