using System;
using Ralvidor.CommonData.ERP;

namespace Ralvidor.EEG9.ERP.PresentationServiceControlling
{
    /// <summary>
    /// Inherits from TestLoadEventArgs, so each trial-start event also carries the Test the trial
    /// belongs to.
    /// </summary>
    class TrialStartedEventArgs : TestLoadEventArgs
    {
        /// <summary>
        /// Идентификатор трайла.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Таргетность трайла.
        /// </summary>
        public int Label { get; set; }

        /// <summary>
        /// Необходимый пациенту ответ.
        /// </summary>
        public Response Response { get; set; }

        /// <summary>
        /// Сколько трайлов уже показано.
        /// </summary>
        public int ShownTrialsCount { get; set; }

        /// <summary>
        /// Стартовое время трайла.
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// Общее количество трайлов в тесте.
        /// </summary>
        public int TotalTrialsCount { get; set; }
    }
}
