using Ralvidor.Essentials;

namespace Ralvidor.EEG9.ERP.SignalProcessing
{
    /// <summary>
    /// Контейнер для передачи детектору сигнала сенсоров.
    /// </summary>
    struct SensorSignalDetectorParameters : ISensorSignalDetectorParameters
    {
        /// <summary>
        /// Orders and EdgeEqualityFactor match StimulusDetectorParameters by name only; this struct
        /// is filled separately.
        /// </summary>
        public int ImpulseDetectorLPFOrder { get; set; }
        public int FirstStepAverageOrder { get; set; }
        public float EdgeEqualityFactor { get; set; }
        public float LowTrashHoldInMKV { get; set; }
        /// <summary>
        /// Both thresholds, like the true and false signal values, carry the InMKV unit, unlike the
        /// unitless thresholds in StimulusDetectorParameters.
        /// </summary>
        public float HighTrashHoldInMKV { get; set; }
        /// <summary>
        /// Значение, указывающее на факт нажатия.
        /// </summary>
        public float BooleanTrueSignalValueInMKV { get; set; }
        /// <summary>
        /// Значение, указывающее на отсутствие нажатия.
        /// </summary>
        public float BooleanFalseSignalValueInMKV { get; set; }
        /// <summary>
        /// Точка пробы, для которой будет конструироваться детектор.
        /// </summary>
        public ProbePoints ProbePoint { get; set; }
        /// <summary>
        /// Идентификатор измерительного канала.
        /// </summary>
        public UID SensorChannelID { get; set; }
        /// <summary>
        /// Включить то, что заменит SensorChannelID в случае оффлайн ERP-сигнала.      
        /// </summary>
        public bool EnableUseDebugChannelID { get; set; }
        /// <summary>
        /// Идентификатор измерительного канала для отладочного сигнала.
        /// </summary>
        public UID DebugChannelID { get; set; }
        /// <summary>
        /// Границы шума, ниже котого значение не опускается.
        /// </summary>
        public float NoiseEdge { get; set; }
        /// <summary>
        /// Тангенс угла при резком переходе при увеличении амплитуды.
        /// </summary>
        public double TrashAngle { get; set; }
        /// <summary>
        /// Converts counts to time; e.g. with 2, a 25-sample stretch lasts 50 ms.
        /// </summary>
        public double MsInSample { get; set; }
    }
}
