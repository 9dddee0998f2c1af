namespace Ralvidor.EEG9 {
    public partial class Strings {
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переместить вверх.
        /// </summary>
        public static string PlaylistDlg_buttonUpList_Tip {
            get {
                return ResourceManager.GetString("PlaylistDlg_buttonUpList_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Плейлисты.
        /// </summary>
        public static string PlayListDlg_Caption {
            get {
                return ResourceManager.GetString("PlayListDlg_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Плейлист.
        /// </summary>
        public static string PlaylistDlg_DefaultName {
            get {
                return ResourceManager.GetString("PlaylistDlg_DefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Длительность.
        /// </summary>
        public static string PlaylistDlg_Grid_ColDuration {
            get {
                return ResourceManager.GetString("PlaylistDlg_Grid_ColDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Длительность файла.
        /// </summary>
        public static string PlaylistDlg_Grid_ColDuration_Tip {
            get {
                return ResourceManager.GetString("PlaylistDlg_Grid_ColDuration_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл.
        /// </summary>
        public static string PlaylistDlg_Grid_ColFileName {
            get {
                return ResourceManager.GetString("PlaylistDlg_Grid_ColFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя файла.
        /// </summary>
        public static string PlaylistDlg_Grid_ColFileName_Tip {
            get {
                return ResourceManager.GetString("PlaylistDlg_Grid_ColFileName_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Флаг запуска для элемента.
        /// </summary>
        public static string PlaylistDlg_Grid_ColUsing_Tip {
            get {
                return ResourceManager.GetString("PlaylistDlg_Grid_ColUsing_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Очередь.
        /// </summary>
        public static string PlaylistDlg_InstantListName {
            get {
                return ResourceManager.GetString("PlaylistDlg_InstantListName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Задержка между элементами (сек.):.
        /// </summary>
        public static string PlaylistDlg_labelDelay_Text {
            get {
                return ResourceManager.GetString("PlaylistDlg_labelDelay_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Задержка между элементами.
        /// </summary>
        public static string PlaylistDlg_labelDelay_Tip {
            get {
                return ResourceManager.GetString("PlaylistDlg_labelDelay_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Аудио.
        /// </summary>
        public static string PlayListDlg_separatorAudioLibrary {
            get {
                return ResourceManager.GetString("PlayListDlg_separatorAudioLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файлы.
        /// </summary>
        public static string PlaylistDlg_separatorFiles {
            get {
                return ResourceManager.GetString("PlaylistDlg_separatorFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фото.
        /// </summary>
        public static string PlayListDlg_separatorPictureLibrary {
            get {
                return ResourceManager.GetString("PlayListDlg_separatorPictureLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Видео.
        /// </summary>
        public static string PlayListDlg_separatorVideoLibrary {
            get {
                return ResourceManager.GetString("PlayListDlg_separatorVideoLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя списка.
        /// </summary>
        public static string PlaylistDlg_textBoxListName_Tip {
            get {
                return ResourceManager.GetString("PlaylistDlg_textBoxListName_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить плагин.
        /// </summary>
        public static string PluginOptionsPage_buttonDelete_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_buttonDelete_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перейти в папку расположения плагина.
        /// </summary>
        public static string PluginOptionsPage_buttonEditPath_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_buttonEditPath_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить плагин.
        /// </summary>
        public static string PluginOptionsPage_buttonLoad_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_buttonLoad_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вниз.
        /// </summary>
        public static string PluginOptionsPage_buttonMoveDown_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_buttonMoveDown_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вверх.
        /// </summary>
        public static string PluginOptionsPage_buttonMoveUp_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_buttonMoveUp_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Плагины.
        /// </summary>
        public static string PluginOptionsPage_Caption {
            get {
                return ResourceManager.GetString("PluginOptionsPage_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Экспортировать необработанную ЭЭГ.
        /// </summary>
        public static string PluginOptionsPage_checkBoxExportRawData_Text {
            get {
                return ResourceManager.GetString("PluginOptionsPage_checkBoxExportRawData_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Экспортировать необработанную ЭЭГ.
        /// </summary>
        public static string PluginOptionsPage_checkBoxExportRawData_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_checkBoxExportRawData_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Только без артефактов.
        /// </summary>
        public static string PluginOptionsPage_checkBoxExportWithoutArtefacts_Text {
            get {
                return ResourceManager.GetString("PluginOptionsPage_checkBoxExportWithoutArtefacts_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При включенной опции будут экспортироваться только интервалы без артефактов.
        /// </summary>
        public static string PluginOptionsPage_checkBoxExportWithoutArtefacts_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_checkBoxExportWithoutArtefacts_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Включён.
        /// </summary>
        public static string PluginOptionsPage_checkBoxIsActive_Text {
            get {
                return ResourceManager.GetString("PluginOptionsPage_checkBoxIsActive_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Включить/выключить плагин.
        /// </summary>
        public static string PluginOptionsPage_checkBoxIsActive_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_checkBoxIsActive_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обработанная ЭЭГ.
        /// </summary>
        public static string PluginOptionsPage_DataType_Processed {
            get {
                return ResourceManager.GetString("PluginOptionsPage_DataType_Processed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Исходная ЭЭГ, фрагменты мигательных артефактов заменены на 0.
        /// </summary>
        public static string PluginOptionsPage_DataType_Raw {
            get {
                return ResourceManager.GetString("PluginOptionsPage_DataType_Raw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Исходная ЭЭГ, выходы за гранит диапазона амплитуда в диапазонe ±Umax заменены на амплитуду ±0.15*Umax.
        /// </summary>
        public static string PluginOptionsPage_DataType_Raw_Normalized {
            get {
                return ResourceManager.GetString("PluginOptionsPage_DataType_Raw_Normalized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип экспортируемых данных.
        /// </summary>
        public static string PluginOptionsPage_DataType_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_DataType_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на XML - конфигурация плагинов | *.xml.
        /// </summary>
        public static string PluginOptionsPage_DialogOpen_Filter_XML {
            get {
                return ResourceManager.GetString("PluginOptionsPage_DialogOpen_Filter_XML", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Укажите файл конфигурации плагина.
        /// </summary>
        public static string PluginOptionsPage_DialogOpen_Title {
            get {
                return ResourceManager.GetString("PluginOptionsPage_DialogOpen_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Исполняемый файл | *.exe.
        /// </summary>
        public static string PluginOptionsPage_DialogPath_Filter_Exe {
            get {
                return ResourceManager.GetString("PluginOptionsPage_DialogPath_Filter_Exe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Иконка плагина.
        /// </summary>
        public static string PluginOptionsPage_Icon_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_Icon_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип сигнала:.
        /// </summary>
        public static string PluginOptionsPage_labelDataType_Text {
            get {
                return ResourceManager.GetString("PluginOptionsPage_labelDataType_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Часть файла для экспортирования:.
        /// </summary>
        public static string PluginOptionsPage_labelExportRange_Text {
            get {
                return ResourceManager.GetString("PluginOptionsPage_labelExportRange_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Путь к exe(dll):.
        /// </summary>
        public static string PluginOptionsPage_labelPath_Text {
            get {
                return ResourceManager.GetString("PluginOptionsPage_labelPath_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Описание плагина.
        /// </summary>
        public static string PluginOptionsPage_Name_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_Name_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно запустить программу.
        /// </summary>
        public static string PluginOptionsPage_OpenError_Message {
            get {
                return ResourceManager.GetString("PluginOptionsPage_OpenError_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс {0} не активен.
        /// </summary>
        public static string PluginOptionsPage_OpenError_ProcessIsInvalid {
            get {
                return ResourceManager.GetString("PluginOptionsPage_OpenError_ProcessIsInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Только интервалы с маркерами.
        /// </summary>
        public static string PluginOptionsPage_radioButtonMarkers_Text {
            get {
                return ResourceManager.GetString("PluginOptionsPage_radioButtonMarkers_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При старте плагина экспортируются интервалы с маркерами.
        /// </summary>
        public static string PluginOptionsPage_radioButtonMarkers_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_radioButtonMarkers_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Интервалы с маркерами или весь файл.
        /// </summary>
        public static string PluginOptionsPage_radioButtonMarkersOrWholeFile_Text {
            get {
                return ResourceManager.GetString("PluginOptionsPage_radioButtonMarkersOrWholeFile_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При старте плагина экспортируются интервалы с маркерами, если их нет, то будет экспортирован весь файл целиком.
        /// </summary>
        public static string PluginOptionsPage_radioButtonMarkersOrWholeFile_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_radioButtonMarkersOrWholeFile_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Экспортируется весь файл.
        /// </summary>
        public static string PluginOptionsPage_radioButtonWholeFile_Text {
            get {
                return ResourceManager.GetString("PluginOptionsPage_radioButtonWholeFile_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При запуске плагина всегда будет экспортироваться весь файл целиком.
        /// </summary>
        public static string PluginOptionsPage_radioButtonWholeFile_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_radioButtonWholeFile_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Опции экспорта.
        /// </summary>
        public static string PluginOptionsPage_separatorExportOptions_Text {
            get {
                return ResourceManager.GetString("PluginOptionsPage_separatorExportOptions_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обработка ЭЭГ.
        /// </summary>
        public static string PluginOptionsPage_separatorLibrary {
            get {
                return ResourceManager.GetString("PluginOptionsPage_separatorLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры.
        /// </summary>
        public static string PluginOptionsPage_separatorParameters {
            get {
                return ResourceManager.GetString("PluginOptionsPage_separatorParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Быстрая клавиша для запуска плагина.
        /// </summary>
        public static string PluginOptionsPage_Shortcut_Tip {
            get {
                return ResourceManager.GetString("PluginOptionsPage_Shortcut_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена.
        /// </summary>
        public static string PrintDlg_buttonCancel_Text {
            get {
                return ResourceManager.GetString("PrintDlg_buttonCancel_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена.
        /// </summary>
        public static string PrintDlg_buttonCancel_Tip {
            get {
                return ResourceManager.GetString("PrintDlg_buttonCancel_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры печати...
        /// </summary>
        public static string PrintDlg_buttonParameters_Text {
            get {
                return ResourceManager.GetString("PrintDlg_buttonParameters_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Используется для настройки ориентации, цветов, полей и прочих параметров печати.
        /// </summary>
        public static string PrintDlg_buttonParameters_Tip {
            get {
                return ResourceManager.GetString("PrintDlg_buttonParameters_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Печать.
        /// </summary>
        public static string PrintDlg_buttonPrint_Text {
            get {
                return ResourceManager.GetString("PrintDlg_buttonPrint_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Используется для запуска печати.
        /// </summary>
        public static string PrintDlg_buttonPrint_Tip {
            get {
                return ResourceManager.GetString("PrintDlg_buttonPrint_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Свойства...
        /// </summary>
        public static string PrintDlg_buttonPrinterProperties_Text {
            get {
                return ResourceManager.GetString("PrintDlg_buttonPrinterProperties_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Используется для настройки драйвера принтера.
        /// </summary>
        public static string PrintDlg_buttonPrinterProperties_Tip {
            get {
                return ResourceManager.GetString("PrintDlg_buttonPrinterProperties_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Печать.
        /// </summary>
        public static string PrintDlg_Caption {
            get {
                return ResourceManager.GetString("PrintDlg_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Содержит имя выбранного принтера.
        /// </summary>
        public static string PrintDlg_galleryPrinters_Tip {
            get {
                return ResourceManager.GetString("PrintDlg_galleryPrinters_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя:.
        /// </summary>
        public static string PrintDlg_labelPrinterName_Text {
            get {
                return ResourceManager.GetString("PrintDlg_labelPrinterName_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Интервалы печати.
        /// </summary>
        public static string PrintDlg_separatorInterval {
            get {
                return ResourceManager.GetString("PrintDlg_separatorInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры принтера.
        /// </summary>
        public static string PrintDlg_separatorPrinter {
            get {
                return ResourceManager.GetString("PrintDlg_separatorPrinter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Печать.
        /// </summary>
        public static string PrintDlg_Window_Title {
            get {
                return ResourceManager.GetString("PrintDlg_Window_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Печать.
        /// </summary>
        public static string PrintOptionsPage_Caption {
            get {
                return ResourceManager.GetString("PrintOptionsPage_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Полная информация.
        /// </summary>
        public static string PrintOptionsPage_channelInfoFull_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_channelInfoFull_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Только названия.
        /// </summary>
        public static string PrintOptionsPage_channelInfoNamesOnly_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_channelInfoNamesOnly_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ось Y.
        /// </summary>
        public static string PrintOptionsPage_checkBoxAxis_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxAxis_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вертикальная ось, на которой отмечаются амплитуды.
        /// </summary>
        public static string PrintOptionsPage_checkBoxAxis_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxAxis_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Калибровочный импульс.
        /// </summary>
        public static string PrintOptionsPage_checkBoxCalImp_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxCalImp_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Печатать калибровочный импульс.
        /// </summary>
        public static string PrintOptionsPage_checkBoxCalImp_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxCalImp_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дублировать маркировку каналов.
        /// </summary>
        public static string PrintOptionsPage_checkBoxChannelsEveryPage_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxChannelsEveryPage_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дублировать маркировку каналов на каждой странице печати.
        /// </summary>
        public static string PrintOptionsPage_checkBoxChannelsEveryPage_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxChannelsEveryPage_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на "Наложить каналы".
        /// </summary>
        public static string PrintOptionsPage_checkBoxChannelsOverlay_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxChannelsOverlay_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Опция отменяет режим &quot;Новая страница после каждого канала&quot; и накладывает один канал поверх другого.
        /// </summary>
        public static string PrintOptionsPage_checkBoxChannelsOverlay_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxChannelsOverlay_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на "Данные пациента".
        /// </summary>
        public static string PrintOptionsPage_checkBoxPatientData_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxPatientData_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Печатать информацию о пациенте.
        /// </summary>
        public static string PrintOptionsPage_checkBoxPatientData_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxPatientData_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на "Данные сессии".
        /// </summary>
        public static string PrintOptionsPage_checkBoxSessionData_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxSessionData_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Печатать информацию о сессии.
        /// </summary>
        public static string PrintOptionsPage_checkBoxSessionData_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxSessionData_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Временная сетка.
        /// </summary>
        public static string PrintOptionsPage_checkBoxTimeGrid_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxTimeGrid_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вертикальная сетка для оценки длительности периодов.
        /// </summary>
        public static string PrintOptionsPage_checkBoxTimeGrid_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_checkBoxTimeGrid_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранять цвета.
        /// </summary>
        public static string PrintOptionsPage_colorAppearColorWithTransparent {
            get {
                return ResourceManager.GetString("PrintOptionsPage_colorAppearColorWithTransparent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Печатать в полном цвете.
        /// </summary>
        public static string PrintOptionsPage_colorAppearFullColor {
            get {
                return ResourceManager.GetString("PrintOptionsPage_colorAppearFullColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Печать в оттенках серого.
        /// </summary>
        public static string PrintOptionsPage_colorAppearGrayScale {
            get {
                return ResourceManager.GetString("PrintOptionsPage_colorAppearGrayScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Определяет режим отображения информации о лидах в записи: &quot;Полная информация&quot; или &quot;Только названия&quot;..
        /// </summary>
        public static string PrintOptionsPage_galleryChannelInfoMode_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_galleryChannelInfoMode_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Используется для выбора цветовой схемы, в которой будет осуществляться печать ЭЭГ записи.
        /// </summary>
        public static string PrintOptionsPage_galleryColorMode_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_galleryColorMode_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Определяет режим отображения дополнительной информации для открытой записи.
        /// </summary>
        public static string PrintOptionsPage_galleryInfoMode_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_galleryInfoMode_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Определяет ширину линий, выводимых на печать.
        /// </summary>
        public static string PrintOptionsPage_galleryLineWidth_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_galleryLineWidth_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Слева и справа от ЭЭГ.
        /// </summary>
        public static string PrintOptionsPage_InfoLeftRight_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_InfoLeftRight_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Над и под ЭЭГ.
        /// </summary>
        public static string PrintOptionsPage_InfoTopBottom_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_InfoTopBottom_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нижнее:.
        /// </summary>
        public static string PrintOptionsPage_labelBottomMargin_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_labelBottomMargin_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим:.
        /// </summary>
        public static string PrintOptionsPage_labelChannelInfo_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_labelChannelInfo_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Печать.
        /// </summary>
        public static string PrintOptionsPage_labelColorAppear {
            get {
                return ResourceManager.GetString("PrintOptionsPage_labelColorAppear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расположение:.
        /// </summary>
        public static string PrintOptionsPage_labelInfoPos_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_labelInfoPos_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Левое:.
        /// </summary>
        public static string PrintOptionsPage_labelLeftMargin_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_labelLeftMargin_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим линии:.
        /// </summary>
        public static string PrintOptionsPage_labelLineWidth_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_labelLineWidth_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поля.
        /// </summary>
        public static string PrintOptionsPage_labelMargins_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_labelMargins_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ориентация:.
        /// </summary>
        public static string PrintOptionsPage_labelOrientation_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_labelOrientation_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Правое:.
        /// </summary>
        public static string PrintOptionsPage_labelRightMargin_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_labelRightMargin_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Верхнее:.
        /// </summary>
        public static string PrintOptionsPage_labelTopMargin_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_labelTopMargin_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сверхтолстой.
        /// </summary>
        public static string PrintOptionsPage_lineSize_ExtraWide {
            get {
                return ResourceManager.GetString("PrintOptionsPage_lineSize_ExtraWide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обычная.
        /// </summary>
        public static string PrintOptionsPage_lineSize_Normal {
            get {
                return ResourceManager.GetString("PrintOptionsPage_lineSize_Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тонкая.
        /// </summary>
        public static string PrintOptionsPage_lineSize_Thin {
            get {
                return ResourceManager.GetString("PrintOptionsPage_lineSize_Thin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Толстая.
        /// </summary>
        public static string PrintOptionsPage_lineSize_Wide {
            get {
                return ResourceManager.GetString("PrintOptionsPage_lineSize_Wide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процент пространства между областью печати и нижним краем страницы.
        /// </summary>
        public static string PrintOptionsPage_numericUpDownBottomMargin_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_numericUpDownBottomMargin_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процент пространства между областью печати и левым краем страницы.
        /// </summary>
        public static string PrintOptionsPage_numericUpDownLeftMargin_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_numericUpDownLeftMargin_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процент пространства между областью печати и правым краем страницы.
        /// </summary>
        public static string PrintOptionsPage_numericUpDownRightMargin_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_numericUpDownRightMargin_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процент пространства между областью печати и верхним краем страницы.
        /// </summary>
        public static string PrintOptionsPage_numericUpDownTopMargin_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_numericUpDownTopMargin_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Альбомная.
        /// </summary>
        public static string PrintOptionsPage_radioButtonLandscape_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_radioButtonLandscape_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Горизонтальная ориентация страницы.
        /// </summary>
        public static string PrintOptionsPage_radioButtonLandscape_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_radioButtonLandscape_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Книжная.
        /// </summary>
        public static string PrintOptionsPage_radioButtonPortarait_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_radioButtonPortarait_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вертикальная ориентация страницы.
        /// </summary>
        public static string PrintOptionsPage_radioButtonPortarait_Tip {
            get {
                return ResourceManager.GetString("PrintOptionsPage_radioButtonPortarait_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройка страницы.
        /// </summary>
        public static string PrintOptionsPage_separatorPageSetup_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_separatorPageSetup_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Предварительный просмотр.
        /// </summary>
        public static string PrintOptionsPage_separatorPreview_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_separatorPreview_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры печати.
        /// </summary>
        public static string PrintOptionsPage_separatorPrintParameters_Text {
            get {
                return ResourceManager.GetString("PrintOptionsPage_separatorPrintParameters_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обнаружен {0} тип артефактов на интервале записи: {1} .
        /// </summary>
        public static string Processing_Artifacts_Result_Details {
            get {
                return ResourceManager.GetString("Processing_Artifacts_Result_Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Артефакты не обнаружены.
        /// </summary>
        public static string Processing_Artifacts_Result_None {
            get {
                return ResourceManager.GetString("Processing_Artifacts_Result_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Артефактов не обнаружено.
        /// </summary>
        public static string Processing_Artifacts_Result_OK {
            get {
                return ResourceManager.GetString("Processing_Artifacts_Result_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка артефактов.
        /// </summary>
        public static string Processing_Artifacts_Result_Title {
            get {
                return ResourceManager.GetString("Processing_Artifacts_Result_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Альфа.
        /// </summary>
        public static string Processing_AutoDesc_BandName_Alpha {
            get {
                return ResourceManager.GetString("Processing_AutoDesc_BandName_Alpha", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Бета.
        /// </summary>
        public static string Processing_AutoDesc_BandName_Beta {
            get {
                return ResourceManager.GetString("Processing_AutoDesc_BandName_Beta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дельта.
        /// </summary>
        public static string Processing_AutoDesc_BandName_Delta {
            get {
                return ResourceManager.GetString("Processing_AutoDesc_BandName_Delta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тета.
        /// </summary>
        public static string Processing_AutoDesc_BandName_Theta {
            get {
                return ResourceManager.GetString("Processing_AutoDesc_BandName_Theta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Анализ записи прерван. Автоматическое заключение не сформировано..
        /// </summary>
        public static string Processing_AutoDesc_Canceled {
            get {
                return ResourceManager.GetString("Processing_AutoDesc_Canceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка создания заключения из-за невозможности записи в файл с описанием..
        /// </summary>
        public static string Processing_AutoDesc_CreateReportFileError {
            get {
                return ResourceManager.GetString("Processing_AutoDesc_CreateReportFileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для дальнейшей работы с автоматическим заключением необходимо запустить EEG-студию и файл с заключением..
        /// </summary>
        public static string Processing_AutoDesc_NoProbes {
            get {
                return ResourceManager.GetString("Processing_AutoDesc_NoProbes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Анализ и формирование заключения..
        /// </summary>
        public static string Processing_AutoDesc_ProgressBar_MessageMask {
            get {
                return ResourceManager.GetString("Processing_AutoDesc_ProgressBar_MessageMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Анализ и формирование заключения для {0}-диапазона..
        /// </summary>
        public static string Processing_AutoDesc_ProgressBar_MessageMaskWithBand {
            get {
                return ResourceManager.GetString("Processing_AutoDesc_ProgressBar_MessageMaskWithBand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Автоматическое заключение.
        /// </summary>
        public static string Processing_AutoDesc_ProgressBar_Title {
            get {
                return ResourceManager.GetString("Processing_AutoDesc_ProgressBar_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Анализ записи прерван из-за неизвестной причины. Запись повреждена..
        /// </summary>
        public static string Processing_AutoDesc_UnknownError {
            get {
                return ResourceManager.GetString("Processing_AutoDesc_UnknownError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Анализ прерван.  Изменение не сохранено..
        /// </summary>
        public static string Processing_AutoDesc_UpdateProgressText_Canceled_Text {
            get {
                return ResourceManager.GetString("Processing_AutoDesc_UpdateProgressText_Canceled_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка формирования автоматического заключения.
        /// </summary>
        public static string Processing_AutoDesc_VerfyResultFail {
            get {
                return ResourceManager.GetString("Processing_AutoDesc_VerfyResultFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для расчёта картографии необходимо выбрать хотя бы одну зону генерации и одну опорную зону..
        /// </summary>
        public static string Processing_AverageMap {
            get {
                return ResourceManager.GetString("Processing_AverageMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Индексы.
        /// </summary>
        public static string Processing_CalcMode_Indices_Text {
            get {
                return ResourceManager.GetString("Processing_CalcMode_Indices_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Действ..
        /// </summary>
        public static string Processing_GridMeasure_Active_ColumnName {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_Active_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Амп.
        /// </summary>
        public static string Processing_GridMeasure_Amp_ColumnName {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_Amp_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Частота.
        /// </summary>
        public static string Processing_GridMeasure_AverageFreq_ColumnName {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_AverageFreq_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Канал.
        /// </summary>
        public static string Processing_GridMeasure_Channel_ColumnName {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_Channel_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Корр. Ближ. Экстр..
        /// </summary>
        public static string Processing_GridMeasure_Corr_NearExtr {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_Corr_NearExtr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Корр. Ближ. Экстр._Время.
        /// </summary>
        public static string Processing_GridMeasure_Corr_NearExtrTime {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_Corr_NearExtrTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Корр. Абсол. Экстр..
        /// </summary>
        public static string Processing_GridMeasure_CorrAbs {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_CorrAbs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Корр. Абсол. Экстр._Время.
        /// </summary>
        public static string Processing_GridMeasure_CorrAbsTime {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_CorrAbsTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Корр. Домин. частота.
        /// </summary>
        public static string Processing_GridMeasure_CorrDomFreq {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_CorrDomFreq", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Корр. Нулевое значение.
        /// </summary>
        public static string Processing_GridMeasure_CorrZeroValue {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_CorrZeroValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кол-во.
        /// </summary>
        public static string Processing_GridMeasure_Count_ColumnName {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_Count_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Диф. Зн..
        /// </summary>
        public static string Processing_GridMeasure_DiffValue_ColumnName {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_DiffValue_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Лев. Зн..
        /// </summary>
        public static string Processing_GridMeasure_LeftValue_ColumnName {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_LeftValue_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Максим..
        /// </summary>
        public static string Processing_GridMeasure_Maximum_ColumnName {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_Maximum_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Средн..
        /// </summary>
        public static string Processing_GridMeasure_Mean_ColumnName {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_Mean_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Миним..
        /// </summary>
        public static string Processing_GridMeasure_Minimum_ColumnName {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_Minimum_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прав. Зн..
        /// </summary>
        public static string Processing_GridMeasure_RightValue_ColumnName {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_RightValue_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Зн. Отк..
        /// </summary>
        public static string Processing_GridMeasure_StdDev_ColumnName {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_StdDev_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сумма.
        /// </summary>
        public static string Processing_GridMeasure_Sum_ColumnName {
            get {
                return ResourceManager.GetString("Processing_GridMeasure_Sum_ColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на - Пользовательская.
        /// </summary>
        public static string Processing_MapNormMode_Custom {
            get {
                return ResourceManager.GetString("Processing_MapNormMode_Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Глоб. E³ норм..
        /// </summary>
        public static string Processing_MapNormMode_Global {
            get {
                return ResourceManager.GetString("Processing_MapNormMode_Global", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Лок. E³ норм..
        /// </summary>
        public static string Processing_MapNormMode_Local {
            get {
                return ResourceManager.GetString("Processing_MapNormMode_Local", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Формула:.
        /// </summary>
        public static string Processing_NoFormula_Text {
            get {
                return ResourceManager.GetString("Processing_NoFormula_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пара &apos;{0}&apos;, заданная в настройках, содержит некорректный тег, некоторые отведения в паре не определены..
        /// </summary>
        public static string Processing_PairSet_Desc {
            get {
                return ResourceManager.GetString("Processing_PairSet_Desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обработанный участок от {0} до {1}.
        /// </summary>
        public static string Processing_ProcessedInterval {
            get {
                return ResourceManager.GetString("Processing_ProcessedInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на . Обработано {0} из {1} участков записи..
        /// </summary>
        public static string Processing_ProcessInterval1 {
            get {
                return ResourceManager.GetString("Processing_ProcessInterval1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на . Обработано {0} из неограниченного количества участков записи..
        /// </summary>
        public static string Processing_ProcessInterval2 {
            get {
                return ResourceManager.GetString("Processing_ProcessInterval2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на . Обработка записи завершения..
        /// </summary>
        public static string Processing_ProcessInterval3 {
            get {
                return ResourceManager.GetString("Processing_ProcessInterval3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обработка артефактов.
        /// </summary>
        public static string Processing_Progress_Artifacts_Title {
            get {
                return ResourceManager.GetString("Processing_Progress_Artifacts_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнение расчетов по сгруппированным данным..
        /// </summary>
        public static string Processing_Progress_BodyPos_PostProcessing_Text {
            get {
                return ResourceManager.GetString("Processing_Progress_BodyPos_PostProcessing_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчет когерентностей и фаз.
        /// </summary>
        public static string Processing_Progress_Coherence_Title {
            get {
                return ResourceManager.GetString("Processing_Progress_Coherence_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Корреляционный анализ.
        /// </summary>
        public static string Processing_Progress_Correlation_Title {
            get {
                return ResourceManager.GetString("Processing_Progress_Correlation_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Распознавание маркеров.
        /// </summary>
        public static string Processing_Progress_ExternalEvents_Detecting_Text {
            get {
                return ResourceManager.GetString("Processing_Progress_ExternalEvents_Detecting_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнения постобработки и перерисовка.
        /// </summary>
        public static string Processing_Progress_ExternalEvents_PostProcessing_Text {
            get {
                return ResourceManager.GetString("Processing_Progress_ExternalEvents_PostProcessing_Text", resourceCulture);
            }
        }
    }
}
