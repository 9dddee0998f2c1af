
namespace Ralvidor.EEG9.ERP
{
    /// <summary>
    /// Инфорация о тесте.
    /// </summary>
    public class ERPTestInfo
    {
        public string Name { get; set; }
        public string TestFile { get; set; }
        public string ContentFolder { get; set; }
        /// <summary>
        /// Тест использует визуальные стимулы.
        /// </summary>
        public bool Visual { get; set; }
        /// <summary>
        /// Тест использует аудио стимулы.
        /// </summary>
        public bool Audial { get; set; }
    }

    /// <summary>
    ///  Будем ли мы показывать тест в списке доступных.
    /// </summary>
    public sealed class TrialPresentedToUser
    {
        /// <summary>
        /// Видимость теста.
        /// </summary>
        public bool Visible;
    }

    /// <summary>
    /// Заглушка для совместимости.
    /// </summary>
    public class ERPTestLibrary
    {
        /// <summary>
        /// Does nothing; this class keeps no test list to rebuild.
        /// </summary>
        public void Rescan()
        {
        }
        /// <summary>
        /// Always reads false and ignores assignments, so the library always appears disabled.
        /// </summary>
        public bool Enabled
        {
            get { return false; }
            set { }
        }

    }
}
