/*
 * Declares the progress display an import wizard drives: separate current and total progress
 * values with their labels, a total counter, a title and message, Begin and End calls, and a
 * cancel event.
 */
using System;

namespace TaldaNor.Module.Win.Controllers.Import
{
    public interface IWizardProgress
    {
        event EventHandler<EventArgs> CancelButtonClick;

        void SetCurrentProgressDescriptionLabel(string value);

        void SetTotalProgressLabel(string value);

        void SetTotalCounterLabel(string value);

        /// <summary>
        /// Message and title are write-only, so callers cannot read them back.
        /// </summary>
        string SetMessage { set; }

        string SetTitle { set; }

        void CurrentProgressChanged(int value);

        void TotalProgressChanged(int value);

        void Begin();

        void End();
        
    }
}
