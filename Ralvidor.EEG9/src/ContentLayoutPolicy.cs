/*
 * Holds a fixed table of docking rules for each kind of window, plus the lookups that the layout
 * code needs around it. The static constructor fills Defaults with one policy per ContentType. It
 * then builds a second, private table that maps a persisted window string back to its ContentType,
 * so Defaults must be complete before that loop runs. GetPolicy reads the first table,
 * GetContentType reads the second when a saved layout is restored, and GetDockState turns a
 * policy's StartupState into the docking library's DockState. Policy instances are plain property
 * bags that Clone can copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// One set of docking rules for a window kind; most setters are private, so code outside this
    /// class can change only StartupState, SwitchToSDIWhenOnlyOneWindow and Tags.
    /// </summary>
    public class ContentLayoutPolicy : ICloneable
    {
        /// <summary>
        /// Получить политику по типу
        /// </summary>
        public static ContentLayoutPolicy GetPolicy(ContentType contentType)
        {
            // Stays null for a ContentType that has no entry in Defaults, for example Unknown, so
            // callers get null rather than an exception.
            ContentLayoutPolicy p = null;
            // The stored instance itself is returned, not a copy, so setting StartupState,
            // SwitchToSDIWhenOnlyOneWindow or Tags on it changes what every later caller sees;
            // Clone gives a separate copy.
            if (Defaults.ContainsKey(contentType))
                p = Defaults[contentType];

            return p;
        }


        //-------------------------------------------------------------------------

        /// <summary>
        /// Предопределенные политики
        /// </summary>
        public static readonly Dictionary<ContentType, ContentLayoutPolicy> Defaults;

        /// <summary>
        /// Runs once, before the class is first used. Dictionary.Add throws on a repeated
        /// ContentType, and an exception here surfaces as a TypeInitializationException on every
        /// later access to the class.
        /// </summary>
        static ContentLayoutPolicy()
        {
            // The private setters can be used in these object initializers because the
            // initializers run inside the class. Properties left out keep their defaults:
            // WindowType and Tags null, SwitchToSDIWhenOnlyOneWindow and HideOnClose false.
            Dictionary<ContentType, ContentLayoutPolicy> dict = new Dictionary<ContentType, ContentLayoutPolicy>();

            // Активное окно ЭЭГ в режимах редактирования или команд МПФ - MDI
            dict.Add(ContentType.EEGWindow, new ContentLayoutPolicy
            {
                IsCloseEnable = false,
                PermitedAreas = DockAreas.Document,
                StartupState = ContentDockMode.DocumentPrimaryPane,
                SwitchToSDIWhenOnlyOneWindow = true,
                DefaultBounds = Rectangle.Empty
            });

            // Таблица лент активного окна ЭЭГ в режиме показа компонент
            dict.Add(ContentType.EEGWindow_Components, new ContentLayoutPolicy
            {
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Document,
                StartupState = ContentDockMode.DocumentSecondaryPane,
                SwitchToSDIWhenOnlyOneWindow = true,
                DefaultBounds = Rectangle.Empty
            });

            // Таблица лент активного окна ЭЭГ в режиме просмотра
            dict.Add(ContentType.EEGWindow_Review, new ContentLayoutPolicy
            {
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Document,
                StartupState = ContentDockMode.DocumentSecondaryPane,
                SwitchToSDIWhenOnlyOneWindow = true,
                DefaultBounds = Rectangle.Empty
            });

            // Окно обработки
            dict.Add(ContentType.ProcessingWindow, new ContentLayoutPolicy
            {
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Document,
                StartupState = ContentDockMode.DocumentPrimaryPane,
                DefaultBounds = Rectangle.Empty
            });

            // Окно трендов
            dict.Add(ContentType.TrendWindow, new ContentLayoutPolicy
            {
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Document,
                StartupState = ContentDockMode.DocumentSecondaryPane,
                DefaultBounds = Rectangle.Empty
            });

            // Окно заключения
            dict.Add(ContentType.ConclusionWindow, new ContentLayoutPolicy
            {
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Document,
                StartupState = ContentDockMode.DocumentPrimaryPane,
                DefaultBounds = Rectangle.Empty
            });

            // Таблица окон событий
            dict.Add(ContentType.StampTable, new ContentLayoutPolicy
            {
                WindowType = typeof(EventWindow),
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight,
                StartupState = ContentDockMode.DockLeft,
                SwitchToSDIWhenOnlyOneWindow = false,
                HideOnClose = true,
                DefaultBounds = new Rectangle(0, 0, 150, 500)
            });

            // Окно навигации
            dict.Add(ContentType.NavigationWindow, new ContentLayoutPolicy
            {
                WindowType = typeof(NavigationBarHostWindow),
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight,
                StartupState = ContentDockMode.DockRight,
                SwitchToSDIWhenOnlyOneWindow = false,
                HideOnClose = true,
                DefaultBounds = new Rectangle(0, 0, 150, 500)
            });

            // Форма видеокамеры, тестирующего
            dict.Add(ContentType.VideoWindow_Patient, new ContentLayoutPolicy
            {
                WindowType = typeof(VideoForm),
                Tags = 0,
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom,
                StartupState = ContentDockMode.Float,
                HideOnClose = true,
                DefaultBounds = new Rectangle(650, 250, 640, 480)
            });

            // Форма видеокамеры, экспериментатора
            dict.Add(ContentType.VideoWindow_Experimentor, new ContentLayoutPolicy
            {
                WindowType = typeof(VideoForm),
                Tags = 1,
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom,
                StartupState = ContentDockMode.Float,
                HideOnClose = true,
                DefaultBounds = new Rectangle(700, 300, 640, 480)
            });


            
            // Окно измерения качества сигнала
            dict.Add(ContentType.QuickMeasureWindow, new ContentLayoutPolicy
            {
                WindowType = typeof(Dialogs.QuickMeasureForm),
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom,
                StartupState = ContentDockMode.Float,
                HideOnClose = true,
                DefaultBounds = new Rectangle(10, 10, 320, 240)
            });

            // Окно "Спектр сигнала"
            dict.Add(ContentType.SpectrumWindow, new ContentLayoutPolicy
            {
                WindowType = typeof(Dialogs.SpectrumForm),
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom,
                StartupState = ContentDockMode.Float,
                HideOnClose = true,
                DefaultBounds = new Rectangle(10, 10, 320, 240)
            });

            // Окно "Топография сигнала"
            dict.Add(ContentType.TopoWindow, new ContentLayoutPolicy
            {
                WindowType = typeof(Dialogs.TopoForm),
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom,
                StartupState = ContentDockMode.Float,
                HideOnClose = true,
                DefaultBounds = new Rectangle(10, 10, 320, 240)

            });

            // Окно "Управление биологической обратной связью"
            dict.Add(ContentType.BioFeedbackControlWindow, new ContentLayoutPolicy
            {
                WindowType = typeof(Dialogs.BioFeedbackControlForm),
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom,
                StartupState = ContentDockMode.Float,
                HideOnClose = true,
                DefaultBounds = new Rectangle(10, 10, 320, 240)

            });

            // Окно "Инструменарий биологической обратной связи"
            dict.Add(ContentType.BioFeedbackPresentationWindow, new ContentLayoutPolicy
            {
                WindowType = typeof(BioFeedback.BioFeedbackPresentationForm),
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom,
                StartupState = ContentDockMode.Float,
                HideOnClose = true,
                DefaultBounds = new Rectangle(250, 200, 300, 500)
            });

            // Окно "Положение головы/тела"
            dict.Add(ContentType.BodyPosWindow, new ContentLayoutPolicy
            {
                WindowType = typeof(Dialogs.BodyPosForm),
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom,
                StartupState = ContentDockMode.Float,
                HideOnClose = true,
                DefaultBounds = new Rectangle(250, 200, 300, 500)
            });

            // Окно "Пульсоксиметра"
            dict.Add(ContentType.PulseOxyWindow, new ContentLayoutPolicy
            {
                WindowType = typeof(Dialogs.PulseOxyForm),
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom,
                StartupState = ContentDockMode.Float,
                HideOnClose = true,
                DefaultBounds = new Rectangle(250, 200, 300, 500)
            });

            // Общий вид панелей окон
            dict.Add(ContentType.ToolWindow, new ContentLayoutPolicy
            {
                IsCloseEnable = true,
                PermitedAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom,
                StartupState = ContentDockMode.Float,
                HideOnClose = true,
                DefaultBounds = new Rectangle(10, 10, 100, 100)
            });

            // Сохраняем политику
            Defaults = dict;

            // Заполняем дополнительную таблицу (по значению типа окна персистная строка)
            persistDict = new Dictionary<string, ContentType>();
            // Only policies with a WindowType get a persist string. EEGWindow, its two table
            // variants, the processing, trend and conclusion windows and ToolWindow have none, so
            // GetContentType never returns those types.
            foreach (KeyValuePair<ContentType, ContentLayoutPolicy> pair in Defaults)
            {
                ContentType t = pair.Key;
                ContentLayoutPolicy p = pair.Value;

                if (p == null)
                    continue;

                Type ctrlType = p.WindowType;
                if (ctrlType == null)
                    continue;

                // Type.ToString gives the namespace-qualified type name, so the key depends on
                // both the namespace and the class name, and renaming either makes previously
                // stored strings stop matching.
                string persistString = ctrlType.ToString();
                object tag = p.Tags;
                // An int in Tags separates windows that share one form type: VideoForm with Tags 0
                // and Tags 1 yields the full VideoForm name followed by "#0" and "#1", two
                // distinct keys. The is-int test already rejects null, and a non-int Tags adds
                // nothing.
                if (tag != null && tag is int)
                    persistString += "#" + tag.ToString();

                // When two policies produce the same string, the one enumerated first keeps it and
                // later ones are dropped, instead of letting Add throw.
                if (!persistDict.ContainsKey(persistString))
                    persistDict.Add(persistString, t);
            }
        }


        //-------------------------------------------------------------------------
        // Словарь, перекодирующий фиксируемую строку в тип окна (для загрузки
        // лейаута)

        private static readonly Dictionary<string, ContentType> persistDict;

        /// <summary>
        /// Декодировать фиксируемую строку в тип окна (для загрузки лейаута)
        /// </summary>
        public static ContentType GetContentType(string persistString)
        {
            // Unknown is returned for any string not in the table; a null persistString makes
            // ContainsKey throw ArgumentNullException.
            ContentType t = ContentType.Unknown;

            if (persistDict.ContainsKey(persistString))
                t = persistDict[persistString];

            return t;
        }


        //-------------------------------------------------------------------------

        public static DockState GetDockState(ContentDockMode mode)
        {
        // Maps each startup mode one to one onto the docking library's DockState, except for the
        // two document panes.
        switch (mode)
        {
            case ContentDockMode.DocumentPrimaryPane:
                return DockState.Document;

            case ContentDockMode.Float:
                return DockState.Float;

            case ContentDockMode.DockTopAutoHide:
                return DockState.DockTopAutoHide;

            case ContentDockMode.DockLeftAutoHide:
                return DockState.DockLeftAutoHide;

            case ContentDockMode.DockBottomAutoHide:
                return DockState.DockBottomAutoHide;

            case ContentDockMode.DockRightAutoHide:
                 return DockState.DockRightAutoHide;

            // Both document panes become DockState.Document, so the returned value does not carry
            // the primary/secondary distinction.
            case ContentDockMode.DocumentSecondaryPane:
                return DockState.Document;

            case ContentDockMode.DockTop:
                return DockState.DockTop;

            case ContentDockMode.DockBottom:
                return DockState.DockBottom;

            case ContentDockMode.DockLeft:
                return DockState.DockLeft;

            case ContentDockMode.DockRight:
                return DockState.DockRight;

            case ContentDockMode.Hidden:
                return DockState.Hidden;

            // Any other ContentDockMode value falls back to DockState.Unknown instead of throwing.
            default:
                return DockState.Unknown;
        }
        }


        //-------------------------------------------------------------------------
        //-------------------------------------------------------------------------

        /// <summary>
        /// Конструктор
        /// </summary>
        public ContentLayoutPolicy()
        {
        }

        //-------------------------------------------------------------------------
        // WindowType

        /// <summary>
        /// Тип содержимого (выводимого в панель окна)
        /// </summary>
        public Type WindowType
        {
            // Null for the document-style policies; entries without a type are left out of the
            // persist-string table.
            get;
            private set;
        }

        //-------------------------------------------------------------------------
        // IsCloseEnable

        /// <summary>
        /// Признак разрешения закрывать панель окна из GUI
        /// </summary>
        public bool IsCloseEnable
        {
            // Among the defaults, only EEGWindow has this false.
            get;
            private set;
        }

        //-------------------------------------------------------------------------
        // PermitedAreas
        
        /// <summary>
        /// Разрешенные места присоединения
        /// </summary>
        public DockAreas PermitedAreas
        {
            // A flags value combined with |; the event table and navigation panels, for example,
            // allow only Float, DockLeft and DockRight.
            get;
            private set;
        }

        //-------------------------------------------------------------------------
        // StartupState
        
        /// <summary>
        /// Место появления при открытии
        /// </summary>
        public ContentDockMode StartupState
        {
            // Has a public setter, unlike most properties here; GetDockState converts this value
            // into a DockState.
            get;
            set;
        }

        //-------------------------------------------------------------------------
        // SwitchToSDIWhenOnlyOneWindow

        /// <summary>
        /// Признак перехода таблицы окон в SDI-режим, если количество окон в ней равно одному
        /// </summary>
        public bool SwitchToSDIWhenOnlyOneWindow
        {
            // Among the defaults, only the three EEG window kinds set this to true; all others
            // leave it false.
            get;
            set;
        }

        //-------------------------------------------------------------------------
        // HideOnClose

        /// <summary>
        /// Признак того, что при закрытии форма должна лишь прятаться
        /// </summary>
        public bool HideOnClose
        {
            // True for every default that has a WindowType and for ToolWindow; false for the
            // document-area windows, which never set it.
            get;
            private set;
        }

        //-------------------------------------------------------------------------
        // DefaultBounds

        /// <summary>
        /// Положение и размеры формы по умолчанию
        /// </summary>
        public Rectangle DefaultBounds
        {
            // Rectangle.Empty for document-area windows. Others use X and Y as the position and
            // Width and Height as the size, for example the patient video form at 650,250 with
            // size 640 by 480.
            get;
            private set;
        }

        //-------------------------------------------------------------------------
        // Tags

        /// <summary>
        /// Пользовательская ячейка переопределения политики
        /// </summary>
        public object Tags
        {
            // Typed as object; only an int value affects the persist string built in the static
            // constructor.
            get;
            set;
        }


        //-------------------------------------------------------------------------
        #region ICloneable

        /// <summary>
        /// Создать копию
        /// </summary>
        public virtual object Clone()
        {
            // Shallow copy: Rectangle is a struct and gets copied, while WindowType and any
            // reference-typed Tags stay shared with the source.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Создать копию как Object
        /// </summary>
        object ICloneable.Clone()
        {
            // Calls made through ICloneable reach this explicit implementation, which copies
            // directly and does not go through the virtual Clone, so a subclass override of Clone
            // is bypassed here.
            return (Object)this.MemberwiseClone();
        }

        #endregion

    }
}
