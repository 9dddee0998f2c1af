namespace Ralvidor.EEG9 {
    public partial class Strings {
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Длительность отрезка сигнала, для которого выполняется расчёт спектра по методу Гартлея-Гудуорса.
        /// </summary>
        public static string SpectrumOptionsPage_galleryEpoch_Tip {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_galleryEpoch_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Величина перекрытия между соседними отрезками сигнала при расчёте спектра по методу Гартлея-Гудвурса.
        /// </summary>
        public static string SpectrumOptionsPage_galleryOverlap_Tip {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_galleryOverlap_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разрещение по частоте для спектра, полученного по методу коротких FFT.
        /// </summary>
        public static string SpectrumOptionsPage_galleryResolution_Tip {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_galleryResolution_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип окна для сглаживания отрезков сигнала при расчёте спектра.
        /// </summary>
        public static string SpectrumOptionsPage_galleryWindow_Tip {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_galleryWindow_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перекрытие:.
        /// </summary>
        public static string SpectrumOptionsPage_labelOverlap_Text {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_labelOverlap_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Каждый график накладывается на экран 'Сигна&quot; - это помогает сравнивать участвки записи.
        /// </summary>
        public static string SpectrumOptionsPage_labelTableHeader_Text {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_labelTableHeader_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Окно:.
        /// </summary>
        public static string SpectrumOptionsPage_labelWindow_Text {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_labelWindow_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 50%.
        /// </summary>
        public static string SpectrumOptionsPage_overlap_50 {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_overlap_50", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        public static string SpectrumOptionsPage_overlap_No {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_overlap_No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Задать длительность отрезка:.
        /// </summary>
        public static string SpectrumOptionsPage_radioButtonEpoch_Text {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_radioButtonEpoch_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Длительность отрезка сигнала, для которого выполняется расчёт спектра по методу коротких FFT.
        /// </summary>
        public static string SpectrumOptionsPage_radioButtonEpoch_Tip {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_radioButtonEpoch_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрать разрешение:.
        /// </summary>
        public static string SpectrumOptionsPage_radioButtonResolution_Text {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_radioButtonResolution_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разрещение по частоте для спектра, полученного по методу коротких FFT.
        /// </summary>
        public static string SpectrumOptionsPage_radioButtonResolution_Tip {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_radioButtonResolution_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внешний вид.
        /// </summary>
        public static string SpectrumOptionsPage_separatorAppearance_Text {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_separatorAppearance_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчет спектра методом коротких FFT.
        /// </summary>
        public static string SpectrumOptionsPage_separatorCalcMode_Text {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_separatorCalcMode_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчет спектра методом Гартлея-Гудуорса.
        /// </summary>
        public static string SpectrumOptionsPage_separatorCogCalcMode_Text {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_separatorCogCalcMode_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Блекмана.
        /// </summary>
        public static string SpectrumOptionsPage_WindowName_Blackman {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_WindowName_Blackman", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Хэмминга.
        /// </summary>
        public static string SpectrumOptionsPage_WindowName_Hamming {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_WindowName_Hamming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Хэнна.
        /// </summary>
        public static string SpectrumOptionsPage_WindowName_Hann {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_WindowName_Hann", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кайзера.
        /// </summary>
        public static string SpectrumOptionsPage_WindowName_Kaiser {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_WindowName_Kaiser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прямоугольное.
        /// </summary>
        public static string SpectrumOptionsPage_WindowName_Square {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_WindowName_Square", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Треугольное.
        /// </summary>
        public static string SpectrumOptionsPage_WindowName_Triangle {
            get {
                return ResourceManager.GetString("SpectrumOptionsPage_WindowName_Triangle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка резервных копий....
        /// </summary>
        public static string Splash_CheckBackUp {
            get {
                return ResourceManager.GetString("Splash_CheckBackUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка ключей запуска....
        /// </summary>
        public static string Splash_CheckCommandLine {
            get {
                return ResourceManager.GetString("Splash_CheckCommandLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Готово.
        /// </summary>
        public static string Splash_Complete {
            get {
                return ResourceManager.GetString("Splash_Complete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создание главного окна....
        /// </summary>
        public static string Splash_CreateForm {
            get {
                return ResourceManager.GetString("Splash_CreateForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создание всплывающих окон....
        /// </summary>
        public static string Splash_CreatingPopups {
            get {
                return ResourceManager.GetString("Splash_CreatingPopups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка ключей....
        /// </summary>
        public static string Splash_DetectingKeys {
            get {
                return ResourceManager.GetString("Splash_DetectingKeys", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Инициализация контроллера устройства....
        /// </summary>
        public static string Splash_InitializingController {
            get {
                return ResourceManager.GetString("Splash_InitializingController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Инициализация видеотеки....
        /// </summary>
        public static string Splash_InitializingMediaLibrary {
            get {
                return ResourceManager.GetString("Splash_InitializingMediaLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка компонентов....
        /// </summary>
        public static string Splash_LoadingComponents {
            get {
                return ResourceManager.GetString("Splash_LoadingComponents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка конфигурации....
        /// </summary>
        public static string Splash_LoadingConfiguration {
            get {
                return ResourceManager.GetString("Splash_LoadingConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка библиотек....
        /// </summary>
        public static string Splash_LoadingLibraries {
            get {
                return ResourceManager.GetString("Splash_LoadingLibraries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заполнение списков....
        /// </summary>
        public static string Splash_PopulatingSelectors {
            get {
                return ResourceManager.GetString("Splash_PopulatingSelectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Восстановление представления....
        /// </summary>
        public static string Splash_RestoringLayout {
            get {
                return ResourceManager.GetString("Splash_RestoringLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление горячих клавиш....
        /// </summary>
        public static string Splash_UpdatingShortcuts {
            get {
                return ResourceManager.GetString("Splash_UpdatingShortcuts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавление программы&lt;br/&gt;Ctrl+N.
        /// </summary>
        public static string StimulationOptionsPage_buttonAddProg_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_buttonAddProg_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавление параметров стимуляции&lt;br/&gt;Insert.
        /// </summary>
        public static string StimulationOptionsPage_buttonAddStim_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_buttonAddStim_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Копирование программы&lt;br/&gt;Ctrl+C.
        /// </summary>
        public static string StimulationOptionsPage_buttonCopyProg_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_buttonCopyProg_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Копирование параметров стимуляции.
        /// </summary>
        public static string StimulationOptionsPage_buttonCopyStim_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_buttonCopyStim_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удаление программы&lt;br/&gt;Ctrl+Del.
        /// </summary>
        public static string StimulationOptionsPage_buttonDeleteProg_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_buttonDeleteProg_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удаление параметров стимуляции&lt;br/&gt;Del.
        /// </summary>
        public static string StimulationOptionsPage_buttonDeleteStim_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_buttonDeleteStim_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переместить программу вниз&lt;br/&gt;Ctrl+vDown.
        /// </summary>
        public static string StimulationOptionsPage_buttonDownProg_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_buttonDownProg_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переместить параметры стимуляции вниз&lt;br/&gt;vDown.
        /// </summary>
        public static string StimulationOptionsPage_buttonDownStim_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_buttonDownStim_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переместить программу вверх&lt;br/&gt;Ctrl+Up.
        /// </summary>
        public static string StimulationOptionsPage_buttonUpProg_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_buttonUpProg_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переместить параметры стимуляции вверх&lt;br/&gt;Up.
        /// </summary>
        public static string StimulationOptionsPage_buttonUpStim_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_buttonUpStim_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стимуляция.
        /// </summary>
        public static string StimulationOptionsPage_Caption {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Двойная.
        /// </summary>
        public static string StimulationOptionsPage_Double_Mode {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Double_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение маски стимуляции, которая будет записана в файл.
        /// </summary>
        public static string StimulationOptionsPage_galleryStimMask_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_galleryStimMask_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сила тока стимуляции.
        /// </summary>
        public static string StimulationOptionsPage_galleryStimPower_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_galleryStimPower_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Длительность стимуляции.
        /// </summary>
        public static string StimulationOptionsPage_Grid_Duration_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Grid_Duration_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Длителност.
        /// </summary>
        public static string StimulationOptionsPage_Grid_Duriation {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Grid_Duriation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Частота.
        /// </summary>
        public static string StimulationOptionsPage_Grid_Frequency {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Grid_Frequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Частота следования импульсов.
        /// </summary>
        public static string StimulationOptionsPage_Grid_Frequency_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Grid_Frequency_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим.
        /// </summary>
        public static string StimulationOptionsPage_Grid_Mode {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Grid_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим подаваемого сигнала.
        /// </summary>
        public static string StimulationOptionsPage_Grid_Mode_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Grid_Mode_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Шаблон.
        /// </summary>
        public static string StimulationOptionsPage_Grid_Pattern {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Grid_Pattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Относительный путь к предопределенному файлу протокола (ПТК) стимуляции.
        /// </summary>
        public static string StimulationOptionsPage_Grid_Pattern_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Grid_Pattern_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сила тока.
        /// </summary>
        public static string StimulationOptionsPage_Grid_Power {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Grid_Power", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сила тока стимуляции.
        /// </summary>
        public static string StimulationOptionsPage_Grid_Power_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Grid_Power_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Используется в текущей программе стимуляции.
        /// </summary>
        public static string StimulationOptionsPage_Grid_Using_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Grid_Using_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изображение программы стимуляции ITS.
        /// </summary>
        public static string StimulationOptionsPage_Icon_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Icon_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Название программы стимуляции.
        /// </summary>
        public static string StimulationOptionsPage_Name_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Name_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новая программа.
        /// </summary>
        public static string StimulationOptionsPage_NewProgram {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_NewProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Периодическая.
        /// </summary>
        public static string StimulationOptionsPage_Periodic_Mode {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Periodic_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ручная.
        /// </summary>
        public static string StimulationOptionsPage_separatorManual {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_separatorManual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Программы.
        /// </summary>
        public static string StimulationOptionsPage_separatorPrograms {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_separatorPrograms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры стимуляции.
        /// </summary>
        public static string StimulationOptionsPage_separatorStimuli {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_separatorStimuli", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Горячие клавиши активизации управления вручную.
        ///&lt;ul&gt;
        ///&lt;li&gt;&lt;p&gt;&lt;b&gt;Ctrl+M&lt;/b&gt;: включить/выключить управления вручную&lt;/p&gt;&lt;/li&gt;
        ///&lt;li&gt;&lt;p&gt;&lt;b&gt;F9&lt;/b&gt;: немедленно приостановить стимуляцию&lt;/p&gt;&lt;/li&gt;
        ///&lt;li&gt;&lt;p&gt;&lt;b&gt;Ctrl+стрелка вверх&lt;/b&gt;: выбрать предыдущую программу&lt;/p&gt;&lt;/li&gt;
        ///&lt;li&gt;&lt;p&gt;&lt;b&gt;Ctrl+стрелка вниз&lt;/b&gt;: выбрать следующую программу&lt;/p&gt;&lt;/li&gt;
        ///&lt;li&gt;&lt;p&gt;&lt;b&gt;Ctrl+стрелка влево&lt;/b&gt;: уменьшить силу тока&lt;/p&gt;&lt;/li&gt;
        ///&lt;li&gt;&lt;p&gt;&lt;b&gt;Ctrl+стрелка вправо&lt;/b&gt;: увеличить силу тока&lt;/p&gt;&lt;/li&gt;
        ///&lt;/ul&gt;.
        /// </summary>
        public static string StimulationOptionsPage_Shortcut_Tip {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Shortcut_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Одиночная.
        /// </summary>
        public static string StimulationOptionsPage_Single_Mode {
            get {
                return ResourceManager.GetString("StimulationOptionsPage_Single_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата открытия файла.
        /// </summary>
        public static string TimeDlg_SpinDate_Tip {
            get {
                return ResourceManager.GetString("TimeDlg_SpinDate_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время момента, выбранного на графике.
        /// </summary>
        public static string TimeDlg_SpinGlobalTime_Tip {
            get {
                return ResourceManager.GetString("TimeDlg_SpinGlobalTime_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение времени в секундах относительно начала файла.
        /// </summary>
        public static string TimeDlg_SpinLocalTime_Tip {
            get {
                return ResourceManager.GetString("TimeDlg_SpinLocalTime_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Абсолютное время.
        /// </summary>
        public static string TimeDlg_Window_Absolute_Title {
            get {
                return ResourceManager.GetString("TimeDlg_Window_Absolute_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Относительное время.
        /// </summary>
        public static string TimeDlg_Window_Relative_Title {
            get {
                return ResourceManager.GetString("TimeDlg_Window_Relative_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные о состоянии канала "{0}" отсутствуют в записи.
        /// </summary>
        public static string Trends_Banner_AccelerometerChannelNotExists {
            get {
                return ResourceManager.GetString("Trends_Banner_AccelerometerChannelNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка вычисления фильтра амплитудно-интегрированной ЭЭГ:&lt;br/&gt;Запроса порядка полосового БИХ-фильтра.
        /// </summary>
        public static string Trends_Banner_aEEGFilterAbsent {
            get {
                return ResourceManager.GetString("Trends_Banner_aEEGFilterAbsent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка вычисления фильтра амплитудно-интегрированной ЭЭГ:&lt;br/&gt;Некорректное значение {0} порядка полосового БИХ-фильтра.. Используйте меню &quot;Сервис &gt; Расчёт ритмов&quot;, чтобы изменить параметры расчёта.
        /// </summary>
        public static string Trends_Banner_aEEGFilterError {
            get {
                return ResourceManager.GetString("Trends_Banner_aEEGFilterError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В текущей группе вычисляемых параметров нет ни одного ритма. Необходимо задать ритмы в Таблице ритмов.
        /// </summary>
        public static string Trends_Banner_BandSetEmpty {
            get {
                return ResourceManager.GetString("Trends_Banner_BandSetEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка в выражении: {0}.
        /// </summary>
        public static string Trends_Banner_BandSetExpressionError {
            get {
                return ResourceManager.GetString("Trends_Banner_BandSetExpressionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В таблице {0} не задан ритм.. Используйте меню &quot;Сервис &gt; Расчёт ритмов&quot;, чтобы выбрать ритм.
        /// </summary>
        public static string Trends_Banner_BandSetNotAssigned {
            get {
                return ResourceManager.GetString("Trends_Banner_BandSetNotAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отсутсвует ритм, заданный во входном выражении: {0}.
        /// </summary>
        public static string Trends_Banner_BandSetNotAssignedExpression {
            get {
                return ResourceManager.GetString("Trends_Banner_BandSetNotAssignedExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В таблице {0} выбранный ритм некорректен.. Используйте меню &quot;Сервис &gt; Расчёт ритмов&quot;, чтобы изменить параметры ритма.
        /// </summary>
        public static string Trends_Banner_BandSetNoValid {
            get {
                return ResourceManager.GetString("Trends_Banner_BandSetNoValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ритм задан некорректно: {0}.
        /// </summary>
        public static string Trends_Banner_BandSetNoValidExpression {
            get {
                return ResourceManager.GetString("Trends_Banner_BandSetNoValidExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные о состоянии батареек устройства отсутствуют в записи. Недоступно на экране &quot;Сигнал&quot;.
        /// </summary>
        public static string Trends_Banner_Battery_NoDataAvailable {
            get {
                return ResourceManager.GetString("Trends_Banner_Battery_NoDataAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Среди отведений, указанных в настройках &quot;Сервис &gt; Выбор ритмов для упрощённых трендов&quot;, ни одного отведения не найдено в записи:&lt;br/&gt;&lt;font color=&apos;#434343&apos;&gt;{0}&lt;/font&gt;.
        /// </summary>
        public static string Trends_Banner_ChannelAutoNothingFound {
            get {
                return ResourceManager.GetString("Trends_Banner_ChannelAutoNothingFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрано неверное отведение для тренда {0}. Возможно, в записи отсутствует данный канал.
        /// </summary>
        public static string Trends_Banner_ChannelInvalid {
            get {
                return ResourceManager.GetString("Trends_Banner_ChannelInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные о выбранных отведениях для расчёта матрицы когерентности/взаимной информации неполны.
        /// </summary>
        public static string Trends_Banner_ChannelMatrixUnformed {
            get {
                return ResourceManager.GetString("Trends_Banner_ChannelMatrixUnformed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Основное отведение для тренда {0} не выбрано. Используйте меню &quot;Сервис &gt; Выбор отведений&quot;, чтобы назначить отведения для обработки.
        /// </summary>
        public static string Trends_Banner_ChannelNotAssigned {
            get {
                return ResourceManager.GetString("Trends_Banner_ChannelNotAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отуствует данные в записи для канала {0}.
        /// </summary>
        public static string Trends_Banner_ChannelNotExists {
            get {
                return ResourceManager.GetString("Trends_Banner_ChannelNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные о состоянии канала {0} отсутствуют в записи.
        /// </summary>
        public static string Trends_Banner_ChannelNotRegistered {
            get {
                return ResourceManager.GetString("Trends_Banner_ChannelNotRegistered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Основное отведение для тренда {0} указано неверно. Используйте меню &quot;Сервис &gt; Выбор отведений&quot;, чтобы назначить отведения для обработки.
        /// </summary>
        public static string Trends_Banner_ChannelPrimaryInvalid {
            get {
                return ResourceManager.GetString("Trends_Banner_ChannelPrimaryInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Референтное отведение для тренда {0} указано неверно. Используйте меню &quot;Сервис &gt; Выбор отведений&quot;, чтобы назначить отведения для обработки.
        /// </summary>
        public static string Trends_Banner_ChannelReferentInvalid {
            get {
                return ResourceManager.GetString("Trends_Banner_ChannelReferentInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дополнительное отведение для тренда {0} указано неверно. Используйте меню &quot;Сервис &gt; Выбор отведений&quot;, чтобы назначить отведения для обработки.
        /// </summary>
        public static string Trends_Banner_ChannelSecondaryInvalid {
            get {
                return ResourceManager.GetString("Trends_Banner_ChannelSecondaryInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка в ходе расчёта тренда. Попробуйте повторить расчёт..
        /// </summary>
        public static string Trends_Banner_CommonCalculateError {
            get {
                return ResourceManager.GetString("Trends_Banner_CommonCalculateError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные о состоянии постоянной поляризации отсутствуют в записи. Недоступно на экране &quot;Сигнал&quot;.
        /// </summary>
        public static string Trends_Banner_DC_NoDataAvailable {
            get {
                return ResourceManager.GetString("Trends_Banner_DC_NoDataAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные о состоянии постоянной поляризации отсутствуют в записи для выбранного отведения. Недоступно на экране &quot;Сигнал&quot;.
        /// </summary>
        public static string Trends_Banner_DC_NoDataForChannel {
            get {
                return ResourceManager.GetString("Trends_Banner_DC_NoDataForChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные для графика ПП отсутствуют в записи.
        /// </summary>
        public static string Trends_Banner_DCChannelNotExists {
            get {
                return ResourceManager.GetString("Trends_Banner_DCChannelNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл содержит данные от устройства {0}. Используйте меню &quot;Сервис &gt; Значения по умолчанию&quot;, опция &quot;{1}&quot;, чтобы отключить автоопределение формата данных.
        /// </summary>
        public static string Trends_Banner_DeviceMismatch {
            get {
                return ResourceManager.GetString("Trends_Banner_DeviceMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрано глобальное отведение. Расчёт тренда не производится.. Используйте меню &quot;Сервис &gt; Выбор отведений&quot;, чтобы назначить отведения для обработки.
        /// </summary>
        public static string Trends_Banner_GlobalInputMode {
            get {
                return ResourceManager.GetString("Trends_Banner_GlobalInputMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный метод в тренда {0} не производит расчёт по участку записи, у которого значение оценки детальности {1}%.
        /// </summary>
        public static string Trends_Banner_GlobalNoData {
            get {
                return ResourceManager.GetString("Trends_Banner_GlobalNoData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для метода обработки тренда {0} не производится вычисление. Используйте меню &quot;Сервис &gt; Выбор методов для графиков&quot; или &quot;Сервис &gt; Параметры&quot;, опция &quot;Дополнительные параметры&quot;, чтобы выбрать методы обработки сигнала для графиков.
        /// </summary>
        public static string Trends_Banner_GlobalNoMethod {
            get {
                return ResourceManager.GetString("Trends_Banner_GlobalNoMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные об импедансах отсутствуют в записи. Недоступно на экране &quot;Сигнал&quot;.
        /// </summary>
        public static string Trends_Banner_Impedance_NoDataAvailable {
            get {
                return ResourceManager.GetString("Trends_Banner_Impedance_NoDataAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные об импедансах отсутствуют в записи для выбранного отведения. Недоступно на экране &quot;Сигнал&quot;.
        /// </summary>
        public static string Trends_Banner_Impedance_NoDataForChannel {
            get {
                return ResourceManager.GetString("Trends_Banner_Impedance_NoDataForChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные для графика в импедансов отсутствуют в записи.
        /// </summary>
        public static string Trends_Banner_ImpedanceChannelNotExists {
            get {
                return ResourceManager.GetString("Trends_Banner_ImpedanceChannelNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для тренда {0} обязательно наличие данных от отведения &quot;{1}&quot;, которые отсутствуют в записи. В записи есть данные только от ({2}). Используйте меню &quot;Сервис &gt; Выбор отведений&quot;, чтобы назначить отведения для обработки.
        /// </summary>
        public static string Trends_Banner_MandatoryChannelNotExists {
            get {
                return ResourceManager.GetString("Trends_Banner_MandatoryChannelNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для тренда {0} обязательно наличие данных от отведения &quot;{1}&quot;. Используйте меню &quot;Сервис &gt; Выбор отведений&quot;, чтобы назначить отведения для обработки..
        /// </summary>
        public static string Trends_Banner_MandatoryChannelNotRegistered {
            get {
                return ResourceManager.GetString("Trends_Banner_MandatoryChannelNotRegistered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для тренда {0} обязательно наличие данных от отведения &quot;{1}&quot;.
        /// </summary>
        public static string Trends_Banner_MandatoryTheChannelNotExists {
            get {
                return ResourceManager.GetString("Trends_Banner_MandatoryTheChannelNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный метод недоступен при текущих параметрах ввода сигнала. Используйте меню &quot;Сервис &gt; Выбор методов для графиков&quot; или &quot;Сервис &gt; Параметры&quot;, опция &quot;Дополнительные параметры&quot;, чтобы выбрать методы обработки сигнала для графиков. Расчёт тренда не производится..
        /// </summary>
        public static string Trends_Banner_NotAvailableInInputMode {
            get {
                return ResourceManager.GetString("Trends_Banner_NotAvailableInInputMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не производился расчёт статистики за весь указанный интервал обработки тренда.
        /// </summary>
        public static string Trends_Banner_NotCalculated {
            get {
                return ResourceManager.GetString("Trends_Banner_NotCalculated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные для графика в файле некорректны.
        /// </summary>
        public static string Trends_Banner_OccurrenceInvalid {
            get {
                return ResourceManager.GetString("Trends_Banner_OccurrenceInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл содержит данные графика вегетативной реактивности, но расчёт этого графика не был произведён. Используйте кнопку &quot;Пересчитать&quot; на панели инструментов для выполнения расчёта этого графика.
        /// </summary>
        public static string Trends_Banner_OccurrenceNotCalculated {
            get {
                return ResourceManager.GetString("Trends_Banner_OccurrenceNotCalculated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для применения новых параметров обработки нажмите кнопку &quot;Пересчитать&quot;.
        /// </summary>
        public static string Trends_Banner_Recalculate {
            get {
                return ResourceManager.GetString("Trends_Banner_Recalculate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для тренда {0} выбраны участки с нерегламентированной записью.
        /// </summary>
        public static string Trends_Banner_Restricted {
            get {
                return ResourceManager.GetString("Trends_Banner_Restricted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Запись производилась с частотой дискретизации {0} Гц для некоторых каналов, при этом выбранная частота дискретизации анализа ({1} Гц) не может быть применена. Используйте меню &quot;Сервис &gt; Выбор отведений&quot;, чтобы назначить отведения для обработки.
        /// </summary>
        public static string Trends_Banner_SamplingRateError {
            get {
                return ResourceManager.GetString("Trends_Banner_SamplingRateError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все наборы данных содержат некорректные значения..
        /// </summary>
        public static string Trends_Banner_ValuesInvalid {
            get {
                return ResourceManager.GetString("Trends_Banner_ValuesInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все наборы данных содержат неопределённые значения..
        /// </summary>
        public static string Trends_Banner_ValuesNone {
            get {
                return ResourceManager.GetString("Trends_Banner_ValuesNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Недостаточно данных для расчётов.
        /// </summary>
        public static string Trends_Banner_ValuesNotEnough {
            get {
                return ResourceManager.GetString("Trends_Banner_ValuesNotEnough", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данный шаблон документа не содержит данных для вывода.
        /// </summary>
        public static string Trends_Banner_WaitingData {
            get {
                return ResourceManager.GetString("Trends_Banner_WaitingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ритм динамики вегетативных функций.
        /// </summary>
        public static string Trends_Legend_BFB_Dynamics {
            get {
                return ResourceManager.GetString("Trends_Legend_BFB_Dynamics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ритм пограничных состояний мозга.
        /// </summary>
        public static string Trends_Legend_BFB_Edge {
            get {
                return ResourceManager.GetString("Trends_Legend_BFB_Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Критически важный параметр БОС.
        /// </summary>
        public static string Trends_Legend_BFB_Parameter {
            get {
                return ResourceManager.GetString("Trends_Legend_BFB_Parameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Необходимо выбрать участок записи и расчет тренда. Затем перейти в настройки &quot;Сервис &gt; Выбор ритмов для упрощённых трендов&quot;.
        /// </summary>
        public static string Trends_NoBands_Tip {
            get {
                return ResourceManager.GetString("Trends_NoBands_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Графики.
        /// </summary>
        public static string Trends_Report_Title {
            get {
                return ResourceManager.GetString("Trends_Report_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Основное отведения для графика {0} не указано.
        /// </summary>
        public static string Trends_SubTitle_ChannelNotAssigned {
            get {
                return ResourceManager.GetString("Trends_SubTitle_ChannelNotAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скачать.
        /// </summary>
        public static string Update_buttonDownload_Text {
            get {
                return ResourceManager.GetString("Update_buttonDownload_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Напомнить позже.
        /// </summary>
        public static string Update_buttonRemindLater_Text {
            get {
                return ResourceManager.GetString("Update_buttonRemindLater_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновлений в настоящее время нет.
        /// </summary>
        public static string Update_Error_NoUpdates_Text {
            get {
                return ResourceManager.GetString("Update_Error_NoUpdates_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверить обновления не удалось.
        /// </summary>
        public static string Update_Error_UpdatesError_Text {
            get {
                return ResourceManager.GetString("Update_Error_UpdatesError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новая версия.
        /// </summary>
        public static string Update_NewVersion {
            get {
                return ResourceManager.GetString("Update_NewVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия {0} от {1} {2} года.
        ///Свои замечания можете направить в службу поддержки.
        ///Можно ознакомиться с &lt;a href=&quot;{3}&quot;&gt;перечнем изменений&lt;/a&gt;..
        /// </summary>
        public static string Update_NewVersionIsAvailableMsg {
            get {
                return ResourceManager.GetString("Update_NewVersionIsAvailableMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;У вас установлена последняя версия {0} от {1}. Если вы желаете проверить наличие более новой версии программы, посетите сайт по ссылке &lt;a href=&apos;{2}&apos;&gt;.
        ///При возникновении проблем с новой версией можно вернуться к предыдущей версии. Для этого выполните команду &quot;Файл &gt; Резервные копии&quot; и выберите "версия до обновления".&quot;.
        /// </summary>
        public static string Update_NoUpdateIsAvailableMsg {
            get {
                return ResourceManager.GetString("Update_NoUpdateIsAvailableMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скачивание новой версии программы EEG Studio..
        /// </summary>
        public static string Update_progress_Downloading {
            get {
                return ResourceManager.GetString("Update_progress_Downloading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поиск обновлений для EEG Studio....
        /// </summary>
        public static string Update_progress_Searching {
            get {
                return ResourceManager.GetString("Update_progress_Searching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление EEG Studio....
        /// </summary>
        public static string Update_progress_Title {
            get {
                return ResourceManager.GetString("Update_progress_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Doing something...
        /// </summary>
        public static string Update_ProgressBarText {
            get {
                return ResourceManager.GetString("Update_ProgressBarText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Do something...
        /// </summary>
        public static string Update_ProgressBarTitle {
            get {
                return ResourceManager.GetString("Update_ProgressBarTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Доступна новая версия программы.
        /// </summary>
        public static string Update_UpdateIsAvailable {
            get {
                return ResourceManager.GetString("Update_UpdateIsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новая версия EEG Studio доступна для обновления.
        ///Во время обновления программа EEG Studio будет закрыта.
        ///Начать обновление сейчас?.
        /// </summary>
        public static string Update_UpdateNowMsg {
            get {
                return ResourceManager.GetString("Update_UpdateNowMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переподключиться.
        /// </summary>
        public static string Video_MediaBanner_Button_Reconnect_Text {
            get {
                return ResourceManager.GetString("Video_MediaBanner_Button_Reconnect_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрать.
        /// </summary>
        public static string Video_MediaBanner_Button_Select_Text {
            get {
                return ResourceManager.GetString("Video_MediaBanner_Button_Select_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки....
        /// </summary>
        public static string Video_MediaBanner_Button_Settings_Text {
            get {
                return ResourceManager.GetString("Video_MediaBanner_Button_Settings_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновить.
        /// </summary>
        public static string Video_MediaBanner_Button_Update_Text {
            get {
                return ResourceManager.GetString("Video_MediaBanner_Button_Update_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно установить подключение.
        /// </summary>
        public static string Video_MediaBanner_Connect_Error {
            get {
                return ResourceManager.GetString("Video_MediaBanner_Connect_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл видеотеки не указан.
        /// </summary>
        public static string Video_MediaBanner_FileNotAssigned_Error {
            get {
                return ResourceManager.GetString("Video_MediaBanner_FileNotAssigned_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл видеотеки отсутствует..
        /// </summary>
        public static string Video_MediaBanner_FileNotFound_Error {
            get {
                return ResourceManager.GetString("Video_MediaBanner_FileNotFound_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка доступа к файлу видеотеки.
        /// </summary>
        public static string Video_MediaBanner_FileOpen_Error {
            get {
                return ResourceManager.GetString("Video_MediaBanner_FileOpen_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ожидание кадра.
        /// </summary>
        public static string Video_MediaBanner_Frame_Awaiting {
            get {
                return ResourceManager.GetString("Video_MediaBanner_Frame_Awaiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка открытия сеанса.
        /// </summary>
        public static string Video_MediaBanner_Frame_Error {
            get {
                return ResourceManager.GetString("Video_MediaBanner_Frame_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кадр отсутствует.
        /// </summary>
        public static string Video_MediaBanner_Frame_Frustrated {
            get {
                return ResourceManager.GetString("Video_MediaBanner_Frame_Frustrated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поиск кадра....
        /// </summary>
        public static string Video_MediaBanner_Frame_Searching {
            get {
                return ResourceManager.GetString("Video_MediaBanner_Frame_Searching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка видеотеки:
        ///&lt;br/&gt;{0}.
        /// </summary>
        public static string Video_MediaBanner_Library_Error {
            get {
                return ResourceManager.GetString("Video_MediaBanner_Library_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сеанс отсутствует.
        /// </summary>
        public static string Video_MediaBanner_NoSession {
            get {
                return ResourceManager.GetString("Video_MediaBanner_NoSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Видеосъемка не обнаружена.
        /// </summary>
        public static string Video_MediaBanner_NoTrack {
            get {
                return ResourceManager.GetString("Video_MediaBanner_NoTrack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сеанс не выбран.
        /// </summary>
        public static string Video_MediaBanner_NotSelected {
            get {
                return ResourceManager.GetString("Video_MediaBanner_NotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Видеокадр не заявлен для текущей позиции в записи.
        /// </summary>
        public static string Video_MediaBanner_NoVideoAsPosition {
            get {
                return ResourceManager.GetString("Video_MediaBanner_NoVideoAsPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Текущий тренд содержит неопределённые участки с нерегламентированной записью сигнала.
        /// </summary>
        public static string Video_MediaBanner_Restricted {
            get {
                return ResourceManager.GetString("Video_MediaBanner_Restricted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка доступа к видеотеке.
        /// </summary>
        public static string Video_MediaBanner_Undetermined_Error {
            get {
                return ResourceManager.GetString("Video_MediaBanner_Undetermined_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Авто.
        /// </summary>
        public static string Video_Settings_Auto {
            get {
                return ResourceManager.GetString("Video_Settings_Auto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на День.
        /// </summary>
        public static string Video_Settings_Day {
            get {
                return ResourceManager.GetString("Video_Settings_Day", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ночь.
        /// </summary>
        public static string Video_Settings_Night {
            get {
                return ResourceManager.GetString("Video_Settings_Night", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Применить.
        /// </summary>
        public static string VideoOptionsPage_AcceptOperationButton_Text {
            get {
                return ResourceManager.GetString("VideoOptionsPage_AcceptOperationButton_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить.
        /// </summary>
        public static string VideoOptionsPage_AddManuallyButton_Text {
            get {
                return ResourceManager.GetString("VideoOptionsPage_AddManuallyButton_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить новое устройство трансляции видео.
        /// </summary>
        public static string VideoOptionsPage_AddManuallyButton_Tip {
            get {
                return ResourceManager.GetString("VideoOptionsPage_AddManuallyButton_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сетевой адрес:.
        /// </summary>
        public static string VideoOptionsPage_AddressPropLabel_Text {
            get {
                return ResourceManager.GetString("VideoOptionsPage_AddressPropLabel_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнить аутентификацию при подключении к устройству трансляции видео.
        /// </summary>
        public static string VideoOptionsPage_AuthButton_Tip {
            get {
                return ResourceManager.GetString("VideoOptionsPage_AuthButton_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство видеотрансляции:.
        /// </summary>
        public static string VideoOptionsPage_CameraPropLabel_Text {
            get {
                return ResourceManager.GetString("VideoOptionsPage_CameraPropLabel_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройства типа {0}.
        /// </summary>
        public static string VideoOptionsPage_CaptionLabel_Text {
            get {
                return ResourceManager.GetString("VideoOptionsPage_CaptionLabel_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Видеоустройства.
        /// </summary>
        public static string VideoOptionsPage_CaptureDevicesSeparator_Text {
            get {
                return ResourceManager.GetString("VideoOptionsPage_CaptureDevicesSeparator_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключение к {0}....
        /// </summary>
        public static string VideoOptionsPage_ConnectingTo {
            get {
                return ResourceManager.GetString("VideoOptionsPage_ConnectingTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключение.
        /// </summary>
        public static string VideoOptionsPage_Connection {
            get {
                return ResourceManager.GetString("VideoOptionsPage_Connection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключено к {0}.
        /// </summary>
        public static string VideoOptionsPage_connectionInfoLinkLabel_Text {
            get {
                return ResourceManager.GetString("VideoOptionsPage_connectionInfoLinkLabel_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить выбранное устройство.
        /// </summary>
        public static string VideoOptionsPage_DeleteButton_Tip {
            get {
                return ResourceManager.GetString("VideoOptionsPage_DeleteButton_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Идентификатор устройства:.
        /// </summary>
        public static string VideoOptionsPage_DeviceIdPropLabel_Text {
            get {
                return ResourceManager.GetString("VideoOptionsPage_DeviceIdPropLabel_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет устройств видеозахвата типа {0}.
        /// </summary>
        public static string VideoOptionsPage_NotConnected {
            get {
                return ResourceManager.GetString("VideoOptionsPage_NotConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общие параметры.
        /// </summary>
        public static string VideoOptionsPage_OtherSettingsSeparator_Text {
            get {
                return ResourceManager.GetString("VideoOptionsPage_OtherSettingsSeparator_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрать выбранное устройство в качестве основного..
        /// </summary>
        public static string VideoOptionsPage_PrimaryDeviceButton_Tip {
            get {
                return ResourceManager.GetString("VideoOptionsPage_PrimaryDeviceButton_Tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Профиль:.
        /// </summary>
        public static string VideoOptionsPage_ProfilePropLabel_Text {
            get {
                return ResourceManager.GetString("VideoOptionsPage_ProfilePropLabel_Text", resourceCulture);
            }
        }
    }
}
