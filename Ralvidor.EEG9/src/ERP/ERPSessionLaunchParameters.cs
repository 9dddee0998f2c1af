using Ralvidor.CommonData.ERP.Data;
using Ralvidor.EEG9.Protection;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData.Logging;

namespace Ralvidor.EEG9.ERP
{
    /// <summary>
    /// Контейнер для хранения параметров сесии ERP.
    /// </summary>
    struct ERPSessionLaunchParameters
    {
        /// <summary>
        /// Путь к файлу журнала.
        /// </summary>
        public string LogFileName { get; set; }

        /// <summary>
        /// Сессия ERP.
        /// </summary>
        public Session ErpSession { get; set; }

        /// <summary>
        /// Общие настройки ERP.
        /// </summary>
        public Ralvidor.Parameters.ERPParameters GlobalSettings;

        /// <summary>
        /// Настройки защиты.
        /// </summary>
        public Protector ProtectionSettings;

        /// <summary>
        /// Наблюдатель запуска сессии.
        /// </summary>
        public IERPStartupObserver StartupObserver;

        /// <summary>
        /// Супервизор контроллера.
        /// </summary>
        public IERPControllerSupervisor Suppervisor;
        /// <summary>
        /// Компонент заполнения данных сессии.
        /// </summary>
        public IERPSessionDataFiller DataFiller;
        /// <summary>
        /// Журнал.
        /// </summary>
        public ILogger Logger;

        /// <summary>
        /// Настройка, которая зависит от ПО усилителей.
        /// </summary>
        public int AudioVisualDelay { get; set; }
        /// <summary>
        /// Настройка, которая зависит от ПО усилителей.
        /// </summary>
        public int PreviousDelay { get; set; }
        /// <summary>
        /// Настройка, которая зависит от ПО усилителей.
        /// </summary>
        public int CalibrationDelay { get; set; }
    }
}
