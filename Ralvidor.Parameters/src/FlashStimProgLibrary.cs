/*
 * Holds the library of photostimulation programs and keeps its manual service program present and
 * in place for selection. PostRescan makes sure the manual program exists and then sorts the list.
 * Restore takes the manual item out of itemlist and requests it again. GenerateServiceItem builds
 * the manual, external and four-step test programs from their IDs.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;

namespace Ralvidor.Parameters
{
    /// <summary>
    /// Библиотека программ фотостимуляции.
    /// </summary>
    public class FlashStimProgLibrary : LibraryBase<FlashStimProgram>
    {
        #region Константы
        /// <summary>
        /// Идентификатор сервисной программы "Ручной запуск фотостимулятора".
        /// </summary>
        public const string Program_Manual = "manual";
        /// <summary>
        /// Идентификатор сервисной программы "Запуск фотостимулятора сторонними средствами".
        /// </summary>
        public const string Program_External = "external";
        /// <summary>
        /// Идентификатор сервисной тестовой 4-хступенчатой программы.
        /// </summary>
        public const string ProgramTest = "test";
        #endregion

        #region Конструктор
        /// <summary>
        /// Sets this library's base settings, with OrderFileEnabled turned on.
        /// </summary>
        public FlashStimProgLibrary()
        {
            Version = 100;
            DefaultThumbnailName = "Stim_00";
            CommandID = LibraryCommandID.Stimulator;
            OrderFileEnabled = true;
        }
        #endregion

        #region Виртуальные методы
        /// <summary>
        /// Запускать после перезапуска каталога.
        /// </summary>
        public override bool PostRescan(LibrarySortMode SortMode)
        {
            // Without a library folder, or when the library is disabled, the method returns false
            // before ensuring or sorting anything.
            if (string.IsNullOrEmpty(BaseLibraryPath)) return false;
            if (!Enabled) return false;

            // Гарантируем присутствие сервисной MANUAL - ее здесь обрабатывает везде иначе, пустота даже хуже чем любой элемент.
            GetServiceItem(Program_Manual, true, true, true, AddItemFlags.All);

            // Sorting runs after the manual item is ensured, so that item is sorted along with the
            // rest.
            SortItems(true, SortMode);

            return true;
        }
        /// <summary>
        /// Восстановление состояний до приемлемых для времени работы во включенном состоянии.
        /// </summary>
        public override void Restore(bool SyncLibraryEnabled)
        {
            // Сервисная MANUAL должна быть последней, чтобы не было скачков при выборе из библиотеке.
            var _manual = GetServiceItem(Program_Manual, false, false, false, AddItemFlags.All);
            // If no manual item is found, nothing is removed before it is requested again below.
            if (_manual != null) itemlist.Remove(_manual);
            // SyncLibraryEnabled is passed through at this position, where PostRescan passes true.
            GetServiceItem(Program_Manual, true, SyncLibraryEnabled, true, AddItemFlags.All);
        }
        /// <summary>
        /// Создание сервисного элемента заданного типа.
        /// </summary>
        public override FlashStimProgram GenerateServiceItem(string ServiceID)
        {
            // An empty ID selects the manual program. An unknown ID returns a program with no
            // entries.
            if (ServiceID == "") ServiceID = Program_Manual;

            var _temp = new FlashStimProgram();
            FlashStimProgramEntry _entry = null;

            switch (ServiceID)
            {
                // Manual and external are single-step programs with duration 0. Manual uses
                // frequency 10 and external uses 1, their thumbnails differ, and only external
                // stores its ID as Parameters.ServiceID.
                case Program_Manual:
                    _temp.Parameters.Name = ServiceID;
                    _temp.Parameters.Thumbnail = "PhotoProtocol00_32"; // Инфинити
                    _entry = new FlashStimProgramEntry();
                    _entry.Enabled = true;
                    _entry.Duration = 0;
                    _entry.Freq = 10;
                    _entry.Pattern = StimPattern.Random;
                    _entry.Mode = StimMode.SimpleLR;
                    _entry.Power = StimPower.B100;
                    _temp.Entries.Add(_entry);
                    break;
                case Program_External:
                    _temp.Parameters.Name = ServiceID;
                    _temp.Parameters.ServiceID = ServiceID;
                    _temp.Parameters.Thumbnail = "PhotoProtocol02_32"; // Пиктограмма загрузчика
                    _entry = new FlashStimProgramEntry();
                    _entry.Enabled = true;
                    _entry.Duration = 0;
                    _entry.Freq = 1;
                    _entry.Pattern = StimPattern.Random;
                    _entry.Mode = StimMode.SimpleLR;
                    _entry.Power = StimPower.B100;
                    _temp.Entries.Add(_entry);
                    break;
                // The test program has four steps with durations 1, 1, 2 and 3, 7 in total, and
                // frequencies 10, 0, 20 and 30. Every step uses the random pattern, SimpleLR mode
                // and B100 power.
                case ProgramTest:
                    _temp.Parameters.Name = ServiceID;
                    _temp.Parameters.Thumbnail = "PhotoProtocol1_32";
                    _entry = new FlashStimProgramEntry();
                    _entry.Enabled = true;
                    _entry.Duration = 1;
                    _entry.Freq = 10;
                    _entry.Pattern = StimPattern.Random;
                    _entry.Mode = StimMode.SimpleLR;
                    _entry.Power = StimPower.B100;
                    _temp.Entries.Add(_entry);

                    _entry = new FlashStimProgramEntry();
                    _entry.Enabled = true;
                    _entry.Duration = 1;
                    _entry.Freq = 0;
                    _entry.Pattern = StimPattern.Random;
                    _entry.Mode = StimMode.SimpleLR;
                    _entry.Power = StimPower.B100;
                    _temp.Entries.Add(_entry);

                    _entry = new FlashStimProgramEntry();
                    _entry.Enabled = true;
                    _entry.Duration = 2;
                    _entry.Freq = 20;
                    _entry.Pattern = StimPattern.Random;
                    _entry.Mode = StimMode.SimpleLR;
                    _entry.Power = StimPower.B100;
                    _temp.Entries.Add(_entry);

                    _entry = new FlashStimProgramEntry();
                    _entry.Enabled = true;
                    _entry.Duration = 3;
                    _entry.Freq = 30;
                    _entry.Pattern = StimPattern.Random;
                    _entry.Mode = StimMode.SimpleLR;
                    _entry.Power = StimPower.B100;
                    _temp.Entries.Add(_entry);
                    break;
            }

            return _temp;
        }
        #endregion
    }
}
