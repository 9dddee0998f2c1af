/*
 * Declares a progress dialog with a single progress value, a readable and writable message,
 * description and title, show and close calls, and a cancel event.
 */
using System;

namespace TaldaNor.Module.Win.Editors
{
    public interface IProgressForm
    {
        event EventHandler<EventArgs> CancelButtonClick;

        String Message { get; set; }

        String Description { get; set; }

        string Title { get; set; }

        void ProgressChanged(int value);

        void ShowDialog();

        void Close();
    }
}
