namespace TaldaNor.Win.Controls
{
    /// <summary>
    /// Splash screen shown at startup that reports loading progress and program details.
    /// </summary>
    internal interface ISplashForm
    {
        void Show();
        void Hide();
        void SetProgress(string message);
        void SetProgramInformation(string version, string copyright);
    }
}
