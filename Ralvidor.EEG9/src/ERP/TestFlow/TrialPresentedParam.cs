using Ralvidor.CommonData.ERP;

namespace Ralvidor.EEG9.ERP.TestFlow
{
    /// <summary>
    /// Контейнер для передачи параметров станса, который был показан.
    /// </summary>
    internal struct TrialPresentedParam
    {
        /// <summary>
        /// Число визуальных стимулов, которым разрешено быть обнаруженными.
        /// </summary>
        public int NumDetectableVisualStimulus;
        /// <summary>
        /// Число аудио стимулов, которым разрешено быть обнаруженными.
        /// </summary>
        public int NumDetectableAudialStimulus;

        /// <summary>
        /// Описание трайла, который дала платформа.
        /// </summary>
        public Trial TrialDescription;
        /// <summary>
        /// Ответ пациента на трайл.
        /// </summary>
        public Response Response { get; set; }
    }
}
