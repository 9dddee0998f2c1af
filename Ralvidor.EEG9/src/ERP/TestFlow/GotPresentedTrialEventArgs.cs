using System;
using System.Collections.Generic;
using Ralvidor.CommonData.ERP;

namespace Ralvidor.EEG9.ERP.TestFlow
{
    /// <summary>
    /// Аргументы события "пришла информация о поставленных стимулах".
    /// </summary>
    internal sealed class GotPresentedTrialEventArgs : EventArgs
    {
        public Trial Description { get; set; }

        /// <summary>
        /// Обнаруженные в сигнале визуальные стимулы, расположенные в порядке показа.
        /// </summary>
        public List<TimeSpan> DetectedVisualStimulus { get; private set; }
        /// <summary>
        /// Обнаруженные в сигнале аудио стимулы, расположенные в порядке показа.
        /// </summary>
        public List<TimeSpan> DetectedAudialStimulus { get; private set; }

        /// <summary>
        /// Both lists start empty and Description stays null until set.
        /// </summary>
        public GotPresentedTrialEventArgs()
        {
            DetectedVisualStimulus = new List<TimeSpan>();
            DetectedAudialStimulus = new List<TimeSpan>();
        }
        /// <summary>
        /// Если детектируется только первый стимул.
        /// </summary>
        public GotPresentedTrialEventArgs(Trial description, TimeSpan first_stimulus_time_stamp)
        {
            Description = description;

            // The visual list holds the first stimulus; the audio list starts empty.
            DetectedVisualStimulus = new List<TimeSpan> { first_stimulus_time_stamp };
            DetectedAudialStimulus = new List<TimeSpan>();
        }
        public GotPresentedTrialEventArgs(Trial description,
            IEnumerable<TimeSpan> col_visual,
            IEnumerable<TimeSpan> col_audial)
        {
            Description = description;
            // Both sequences are copied into new lists, so later changes to the sources do not
            // reach these arguments; a null sequence throws ArgumentNullException.
            DetectedVisualStimulus = new List<TimeSpan>(col_visual);
            DetectedAudialStimulus = new List<TimeSpan>(col_audial);
        }
    }
}
