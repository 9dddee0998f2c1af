/*
 * Holds the stimulus-detector settings in one value type that implements both the post-processing
 * and the online detector parameter interfaces. The same filled-in struct can therefore be handed
 * to either detector. The settings fall into a high/low threshold pair, impulse-front settings and
 * end-of-stimulus settings. Nothing here checks ranges or that the high threshold exceeds the low
 * one.
 */
using Ralvidor.Essentials;

namespace Ralvidor.EEG9.ERP.SignalProcessing
{
    /// <summary>
    /// Контейнер для передачи детектору телефрейма.
    /// </summary>
    struct StimulusDetectorParameters : 
        IPostProcStimulusDetectorParameters,
        IOnlineStimulusDetectorParameters
    {
        #region stimulus threshold detector

        /// <summary>
        /// Верхний порог.
        /// </summary>
        public float HighTrashHold { get; set; }

        /// <summary>
        /// Нижний порог.
        /// </summary>
        public float LowTrashHold { get; set; }

        #endregion
        #region stimulus impulse(front1) detector
        /// <summary>
        /// Because this is a struct, each detector receives its own copy, so later changes to the
        /// caller's variable do not reach a detector already given the values.
        /// </summary>
        public int ImpulseDetectorLPFOrder { get; set; }
        public int FirstStepAverageOrder { get; set; }
        public float TrueSignalValue { get; set; }
        public float FalseSignalValue { get; set; }
        public float EdgeEqualityFactor { get; set; }
        public int MaxImpulseDurationInCounts { get; set; }
        public int SteadyStateLengthInCounts { get; set; }
        #endregion

        #region stimulus end detector
        /// <summary>
        /// Тангенс угла при перегибе треугольного сигнала.
        /// </summary>
        public double TrashAngle { get; set; }
        public double MsInSample { get; set; }
        public int EdgeDetectorLatencyTicks { get; set; }
        #endregion
    }
}
