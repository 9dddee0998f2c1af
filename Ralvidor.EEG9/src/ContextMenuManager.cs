/*
 * Builds and shows a document form's popup menus: a per-channel parameters popup, the EEG view
 * context menu with a separate variant for component sessions, and many further menus held as
 * fields. ShowEEGContextMenu records the click context in ContextPar and refreshes the buttons. On
 * its first call it links the menu buttons to the owner's controller commands, then refreshes the
 * commands and hands the chosen menu to ShowStandardPopupMenu, which positions it and writes its
 * placement back into ContextPar. InitChannelPopupMenu must run before
 * ShowChannelParametersEditor, which uses menuChannel without a null check. Destroy closes the
 * channel popup when the form goes away.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace Ralvidor.EEG9
{
    using System.Drawing.Imaging;
    using Elegant.Ui;
    using Ralvidor.EEG9.BioFeedback;
    using Ralvidor.EEG9.Dialogs;
    using Ralvidor.Processing;
    using Ralvidor.SharedTypes;
    using WeifenLuo.WinFormsUI.Docking;


    using TreeNode = System.Windows.Forms.TreeNode;

    internal partial class ContextMenuManager : UserControl
    {
        /// <summary>
        /// Document form that supplies the command controller, the dock panel that owns the menus,
        /// and UpdateCommands; it is assigned once, in the constructor.
        /// </summary>
        private DocumentForm Owner;

        #region EEGPopup
        /// <summary>
        /// Created by InitChannelPopupMenu and null until then; HideChannelMenu checks for null,
        /// but ShowChannelParametersEditor does not.
        /// </summary>
        private ChannelMenuEx menuChannel;
        /// <summary>
        /// Popup host whose Child is menuChannel; ShowChannelParametersEditor sets its placement
        /// and shows it.
        /// </summary>
        private Elegant.Ui.Popup popupMenuChannel;
        private bool MenuUpdating = false;

        #endregion

        /// <summary>
        /// Stores the owner first and only then calls InitializeComponent.
        /// </summary>
        public ContextMenuManager(DocumentForm Owner)
        {
            this.Owner = Owner;
            InitializeComponent();
        }

        /// <summary>
        /// Closes only the channel popup; the context menus are not touched here.
        /// </summary>
        public void Destroy()
        {
            ClosePopups();
        }


        /// <summary>
        /// The null check covers the case where InitChannelPopupMenu never ran, because the popup
        /// is created there.
        /// </summary>
        private void ClosePopups()
        {
            if (popupMenuChannel != null)
                popupMenuChannel.Close();
        }

        /// <summary>
        /// int.MinValue is the "not given" marker, and explicit coordinates are used only when both
        /// are supplied. For example, X=100 with Y left at its default falls back to the cursor's
        /// screen position for both.
        /// </summary>
        public void ShowStandardPopupMenu(System.Windows.Forms.Control MenuOwner, Elegant.Ui.ContextMenu menu,
            int X = int.MinValue, int Y = int.MinValue)
        {
            menu.Owner = MenuOwner;
            menu.HideByClickingOnParentControl = true;
            menu.HidingAnimationEnabled = false;
            menu.AllowShadow = false;
            menu.PlacementMode = PopupPlacementMode.LeftTop;
            if (X != int.MinValue && Y != int.MinValue)
                menu.PlacementOffset = new Size(X, Y);
            else menu.PlacementOffset = new Size(Cursor.Position);
            // ContextPar holds whatever the last ShowEEGContextMenu call stored, so any menu shown
            // through this method overwrites that object's PopupX and PopupY.
            if (ContextPar != null)
            {
                // Stores the final offset, whether explicit or taken from the cursor, so later
                // handlers know where the menu opened.
                ContextPar.PopupX = menu.PlacementOffset.Width;
                ContextPar.PopupY = menu.PlacementOffset.Height;
            }
            menu.Show();
        }

        public ChannelMenuEx MenuChannel
        {
            get { return menuChannel; }
        }

        /// <summary>
        /// Does nothing when the channel menu has not been created or is already hidden.
        /// </summary>
        public void HideChannelMenu()
        {
            if (menuChannel != null && menuChannel.Visible)
            {
                menuChannel.HidePopup();
            }
        }

        /// <summary>
        /// Builds a new popup and ChannelMenuEx pair on every call and attaches the menu as the
        /// popup's child, with animation turned off.
        /// </summary>
        public void InitChannelPopupMenu()
        {
            popupMenuChannel = new Popup();
            menuChannel = new ChannelMenuEx(popupMenuChannel, Owner);
            popupMenuChannel.AllowAnimation = false;
            popupMenuChannel.Child = menuChannel;
            // Adds the four lead buttons to the command instances of their controller commands, so
            // their state is driven by those commands rather than being set here.
            Owner.controller["LEADS_HIDEALL"].CommandInstances.Add(menuChannel.buttonHideAllLeads);
            Owner.controller["LEADS_SHOWALL"].CommandInstances.Add(menuChannel.buttonShowAllLeads);
            Owner.controller["LEADS_SHOWMASTER"].CommandInstances.Add(menuChannel.buttonShowMasterLeads);
            Owner.controller["LEADS_ALLTOMASTER"].CommandInstances.Add(menuChannel.buttonAllToMasterLeads);
        }

        /// <summary>
        /// Returns without showing anything when there is no window, the window has no bound
        /// session, or the session is in components mode.
        /// </summary>
        public void ShowChannelParametersEditor(EEGWindow eegwindow,
            int ChannelEnumID, int X, int Y)
        {
            if (eegwindow == null) return;
            ObsaNor.Session s = eegwindow.GetBoundSession();
            if (s == null) return;
            if (s.IsComponents) return;
            // Setup runs before the height check below, so menuChannel.Height is read after the
            // menu has been filled for this session and channel.
            menuChannel.Setup(s, ChannelEnumID);
            int Y2 = 0;
            // Keeps the popup's bottom edge on the primary screen. For example, with a screen
            // height of 1080, a menu height of 400 and Y=800, 1200 exceeds 1080, so Y2 = 1080 -
            // 400 - 2 = 678. X is never adjusted.
            if (Y + menuChannel.Height > Screen.PrimaryScreen.Bounds.Size.Height)
                Y2 = Screen.PrimaryScreen.Bounds.Size.Height - menuChannel.Height - 2;
            else Y2 = Y;
            popupMenuChannel.PlacementOffset = new System.Drawing.Size(X, Y2);
            popupMenuChannel.Owner = Owner;
            popupMenuChannel.ShowWithoutOwner();
        }

        private const int LabelNameLengthMax = 20;
        private const int LabelNameLengthMaxLimit = 28;
        private Elegant.Ui.PopupMenu popupMenuIntOccurences;
        private Elegant.Ui.Separator separatorIntOccurrencesTitle;
        private Elegant.Ui.Separator separatorIntOccurrences;
        private Elegant.Ui.Button buttonIntOccurrencesNone;
        private Elegant.Ui.Button buttonIntOccurrencesCustomize;
        private bool ProcessingContextInitialized = false;
        private VideoContainer VideoCon;
        private BioFeedback.PresenterContainer PresenterCon;
        private System.ComponentModel.IContainer components;

        #region EEG menu


        /// <summary>
        /// Parameters of the most recent EEG context menu request; null until ShowEEGContextMenu
        /// first runs with a bound session.
        /// </summary>
        private ContextParameters ContextPar;
        /// <summary>
        /// Makes sure the dock-panel owner setup and command registration below happen only once
        /// for this manager.
        /// </summary>
        private bool EegContextInitialized = false;

        /// <summary>
        /// Returns early on a null window or an unbound session, in which case ContextPar keeps its
        /// previous value. Otherwise a fresh ContextParameters replaces it before any button is
        /// updated.
        /// </summary>
        public void ShowEEGContextMenu(EEGWindow eegwindow,
            int OccIndex, int ChannelEnumID, long CollapsedOffset, int X, int Y)
        {
            if (eegwindow == null) return;
            ObsaNor.Session s = eegwindow.GetBoundSession();
            if (s == null) return;
            ContextPar = new ContextParameters(eegwindow, OccIndex, ChannelEnumID, CollapsedOffset, X, Y);

            // Button state is recalculated from the new context on every call, before the menu is
            // shown.
            UpdateContextMenuButtons(ContextPar);

            if (!EegContextInitialized)
            {
                // Only menuEEGView gets its owner and placement set here; ShowStandardPopupMenu
                // sets the same properties again for whichever menu it shows.
                menuEEGView.Owner = Owner.DockManager.DockPanel;
                menuEEGView.HideByClickingOnParentControl = true;
                menuEEGView.PlacementMode = PopupPlacementMode.LeftTop;

                // Each button is wrapped in a one-element array, so exactly one instance is added
                // to the command.
                Owner.controller["MSTSCAN"].CommandInstances.Add(new object[] { toggleButtonMeasureScan });
                Owner.controller["MSRINTERVAL"].CommandInstances.Add(new object[] { toggleButtonMeasureChannel });
                Owner.controller["MSRCOMB"].CommandInstances.Add(new object[] { toggleButtonMeasureComb });
                Owner.controller["MON"].CommandInstances.Add(new object[] { toggleButtonMonitor });
                Owner.controller["REC"].CommandInstances.Add(new object[] { toggleButtonRecord });
                Owner.controller["STOP"].CommandInstances.Add(new object[] { buttonStop });
                Owner.controller["TELE"].CommandInstances.Add(new object[] { toggleButtonTelescope });
                Owner.controller["MARKERFIND"].CommandInstances.Add(new object[] { buttonFindMarkers });
                Owner.controller["ARTMARK"].CommandInstances.Add(new object[] { buttonMarkAsArtifact });
                Owner.controller["EPOCHMARK"].CommandInstances.Add(new object[] { buttonMarkAsEpoch });
                Owner.controller["COPY"].CommandInstances.Add(new object[] { buttonCopyMarkers });
                // COPYSCR and PRINTSCR each get two instances, the view menu's button and the
                // components menu's button, so both menus follow the same command.
                Owner.controller["COPYSCR"].CommandInstances.Add(buttonCopyScreen, buttonCopyScreen_Components);
                Owner.controller["PRINTSCR"].CommandInstances.Add(buttonPrintScreen, buttonPrintScreen_Components);
                Owner.controller["COPYTOCONT"].CommandInstances.Add(new object[] { buttonCopyConclusion });
                Owner.controller["INFO"].CommandInstances.Add(new object[] { buttonCaseInformation });

                EegContextInitialized = true;
            }

            // Runs on every call, after registration and before the menu is shown.
            Owner.UpdateCommands();

            // Component sessions get the reduced components menu; all other sessions get the full
            // EEG view menu. Both open at the cursor because no coordinates are passed.
            if (s.IsComponents)
            {
                ShowStandardPopupMenu(Owner.DockManager.DockPanel, menuEEGComponents);
            }
            else
            {
                ShowStandardPopupMenu(Owner.DockManager.DockPanel, menuEEGView);
            }
        }

        private Separator separatorOccurrenceTitle;
        private ToggleButton toggleButtonOccurrenceActivate;
        private Button buttonOccurrenceRemove;
        private Button buttonOccurrenceRename;
        private Button buttonOccurrenceSplit;
        /// <summary>
        /// Linked to the ARTMARK command; the epoch button on the next line is linked to EPOCHMARK.
        /// </summary>
        private Button buttonMarkAsArtifact;
        private Button buttonMarkAsEpoch;
        private Separator separatorSelected;
        private Button buttonSelected;
        private Separator separatorOccurrence;
        private Button buttonMarkersOff;
        private Separator separatorCopy;
        private Button buttonArtifactSwitch;
        private Separator separatorEEGTitle;
        /// <summary>
        /// The monitor, record and stop items are linked to the MON, REC and STOP commands during
        /// the first ShowEEGContextMenu call.
        /// </summary>
        private ToggleButton toggleButtonMonitor;
        private ToggleButton toggleButtonRecord;
        private Button buttonStop;
        private Separator separatorInput;
        /// <summary>
        /// The three measurement toggles are linked to MSTSCAN, MSRINTERVAL and MSRCOMB
        /// respectively.
        /// </summary>
        private ToggleButton toggleButtonMeasureScan;
        private ToggleButton toggleButtonMeasureChannel;
        private ToggleButton toggleButtonMeasureComb;
        private Separator separatorMouseActions;
        private Button buttonCreateCommentLabel;
        private Button buttonCreateDefaultLabel;
        /// <summary>
        /// Linked to the MARKERFIND command.
        /// </summary>
        private Button buttonFindMarkers;
        private Button buttonAllArtifactSwitch;
        private Separator separatorCopyScreen;
        /// <summary>
        /// The copy-markers, copy-conclusion and case-information buttons are linked to COPY,
        /// COPYTOCONT and INFO.
        /// </summary>
        private Button buttonCopyMarkers;
        private Button buttonCopyConclusion;
        /// <summary>
        /// Shares the COPYSCR command with buttonCopyScreen_Components; the print button below
        /// likewise shares PRINTSCR.
        /// </summary>
        private Button buttonCopyScreen;
        private Button buttonPrintScreen;
        private Separator separator5;
        private Button buttonCaseInformation;
        private Button buttonEEGAppearanceOptions;

        #region Trend Manager EX

        /// <summary>
        /// Shown for sessions that are not in components mode; it gets its dock-panel owner on the
        /// first ShowEEGContextMenu call.
        /// </summary>
        private ContextMenu menuEEGView;
        private Separator separatorMenuScrollMoveBy;
        private ToggleButton toggleButtonMenuScrollProbes;
        private ToggleButton toggleButtonMenuScrollUserLabels;
        private ToggleButton toggleButtonMenuScrollStimLabels;
        private ToggleButton toggleButtonMenuScrollUserEvents;
        private ToggleButton toggleButtonMenuScrollEpoches;
        private ToggleButton toggleButtonMenuScrollArtifacts;
        private Separator separatorScrollMenuEx;
        private ToggleButton toggleButtonMenuScrollOccurrences;
        private ToggleButton toggleButtonMenuScrollErrors;
        private ToggleButton toggleButtonMenuScrollMedia;
        private Separator separatorScrollMenuEx2;
        private ToggleButton toggleButtonMenuScrollSeconds;
        private ToggleButton toggleButtonMenuScrollScreens;
        private ToggleButton toggleButtonMenuScrollDelta;
        private Separator separatorMenuScrollScrollMode;
        private ToggleButton toggleButtonMenuScrollFast;
        private ToggleButton toggleButtonMenuScrollMax;

        private ContextMenu menuScrollModes;
        private Separator separatorTrendTitle;
        private Button menuButtonTrendClone;
        private Button menuButtonTrendRemove;
        private Separator separatorTrendsCopyToClipboardAll;
        private Button menuButtonTrendRecalculateAll;
        private Separator separatorTrendRecalc;
        private Button menuButtonTrendCopyToClipboardAll;
        private Separator separatorDashboardRecalculateAll;
        private ToggleButton buttonTrendsG_TimeSwitch;
        private ToggleButton buttonTrendsG_BoardSwitch;

        private ContextMenu menuDashboardTrends;

        #endregion

        #region Processing

        /// <summary>
        /// Графическое представление
        /// </summary>
        private ToggleButton toggleButtonMenuProcViewCharts;
        private ToggleButton toggleButtonMenuProcViewMaps;
        private ToggleButton toggleButtonMenuProcViewTables;
        private ToggleButton toggleButtonMenuProcViewLigaMaps;
        private Separator separatorProcViewModes;

        /// <summary>
        /// Группа информационных показателей для мощности и амплитуды
        /// </summary>
        private ToggleButton toggleButtonMenuProcPower;
        private ToggleButton toggleButtonMenuProcAmp;
        private ToggleButton toggleButtonMenuProcSqrtAmp;
        private ToggleButton toggleButtonMenuProcIndZero;
        private ToggleButton toggleButtonMenuProcIndExtr;
        private Separator separatorPAModes;
        private ToggleButton toggleButtonMenuProcNormalize;
        private Separator separatorNormalize;
        private ToggleButton toggleButtonMenuProcAsymmetry;
        private ToggleButton toggleButtonMenuProcRelation;
        private Separator separatorRelation;
        private Button toggleButtonMenuProcCopyToClipboard;
        private Button toggleButtonMenuProcCopyToConclusion;
        private Separator separatorCopyTo;
        private Button toggleButtonMenuProcRecalculate;
        private Separator separatorRecalc;
        private Button toggleButtonMenuProcFitToPage;

        /// <summary>
        /// The only menu field here declared public; the other menus are reached through the Show
        /// methods or stay private.
        /// </summary>
        public ContextMenu menuProcessing;

        #endregion

        #region Video

        private ToggleButton toggleButtonMediaRecord;
        private Separator separatorMediaRecord;
        private ToggleButton toggleButtonPlay;
        private Separator separatorMediaPlay;
        private Button menuButtonLocateTrackStart;
        private Button menuButtonRefresh;
        private Separator separatorRefresh;
        private Button menuButtonMediaProperties;
        private Button menubuttonMediaOptions;

        private ContextMenu menuVideo;
        #endregion

        #region BioFeedback

        private ContextMenu menuBFBPresenter;
        private ToggleButton toggleButtonAutoHidePanel;
        private Separator separatorLock;
        #endregion

        #region Dashboard Time

        private Button menuButtonTrendRecalculateSingle;
        private Separator separatorDashboardTitle;
        private Separator separator1;
        private Button menuButtonTrendMoveUp;
        private Button menuButtonTrendMoveDown;
        #endregion

        /// <summary>
        /// Menu holding the impedance, DC, pulse, amplitude and 50/60 noise toggles declared below.
        /// </summary>
        private ContextMenu menuDerMode;
        private ToggleButton toggleButtonDerModeImpedance;
        private ToggleButton toggleButtonDerModeDC;
        private ToggleButton toggleButtonDerModePulse;
        private Separator separatorDerMenuNoise60;
        private ContextMenuExtenderProvider contextMenuExtenderProvider1;
        private Separator separatorTrendRemove;
        private Button menuButtonTrendRemoveOthers;
        private Separator separator3;
        private Separator separatorTrendMove;
        private Button menuButtonTrendCopyToClipboardSingle;
        private Separator separator4;
        private Button menuButtonTrendRebuildSingle;

        #region TimeLine

        private ContextMenu menuDashboardTimeLine;
        private ToggleButton buttonTrendsT_TimeSwitch;
        private ContextMenu menuDashboardMaster;
        private Button buttonMoveHere;
        private Separator separatorTimeLineTitle;
        private Separator separatorTrendMasterTitle;
        private Separator separatorTrendsG_PanelsTitle;
        private Separator separatorTrendsT_PanelsTitle;
        private ToggleButton buttonTrendsT_BoardSwitch;
        private Separator separatorTrendsM_PanelsTitle;
        private ToggleButton buttonTrendsM_BoardSwitch;
        private ToggleButton buttonTrendsM_TimeSwitch;
        private Separator separatorG_Bottom;
        private Separator separatorT_Bottom;
        private Separator separatorM_Bottom;
        #endregion

        private Button menuButtonTrendCopyToConclusionSingle;
        private Button menuButtonTrendCopyToConclusionAll;
        private Button button1;
        private ToggleButton buttonTrendT_AbsoluteTime;
        private Separator separatorTrendTimeLineParameters;
        private ToggleButton toggleButtonMenuScrollSpikes;
        private Button buttonCreateSpikeCluster;
        private Button buttonCreateRPeakCluster;
        /// <summary>
        /// Linked to the TELE command on the first ShowEEGContextMenu call.
        /// </summary>
        private ToggleButton toggleButtonTelescope;

        /// <summary>
        /// Меню для режима компонент
        /// </summary>
        private ContextMenu menuEEGComponents;
        private Separator separatorComponentsTitle;
        /// <summary>
        /// Registered with COPYSCR next to buttonCopyScreen, so both copy-screen buttons follow one
        /// command.
        /// </summary>
        private Button buttonCopyScreen_Components;
        /// <summary>
        /// Registered with PRINTSCR next to buttonPrintScreen.
        /// </summary>
        private Button buttonPrintScreen_Components;
        private Separator separatorTelescope;


        private Button menuButtonRemoveOccurrence;
        #region Rendering

        private Button menuButtonTrendsScaleReset;

        #endregion


        #region ContextMenuManager
        private Separator separatorScaleReset;

        private DropDown dropDownConvertToLabel;


        #endregion

        private ToggleButton toggleButtonDerModeNoise50Amp;
        private ToggleButton toggleButtonDerModeAmpMax;
        private ToggleButton toggleButtonDerModeNoise50Factor;
        private ToggleButton toggleButtonDerModeAmpFactor;
        private ToggleButton toggleButtonDerModeDCFactor;
        private Separator separatorDerMenuMain;

        /// <summary>
        /// Items of the biofeedback presenter menu, which sits next to menuBFBPresenter and
        /// toggleButtonAutoHidePanel.
        /// </summary>
        private ToggleButton buttonBFBFullScreen;
        private Separator separator7;
        private Button buttonPresenterSettings;
        private Separator separator8;
        private Button buttonScenarioSettings;
        private ToggleButton toggleButtonDerModeNoise60Amp;
        private ToggleButton toggleButtonDerModeNoise60Factor;
        private Separator separatorDerMenuAmp;
        private Separator separatorDerMenuNoise50;
        private Button buttonBFBRestart;
        private ToggleButton toggleButtonMenuScrollSleepStages;
        private ToggleButton toggleButtonMenuScrollNoSleepStages;
        private ToggleButton buttonTrendT_TimeInfo;
        private Button menuButtonTrendCalcProperties;
        private Button menuButtonTrendExport;
        private Separator separatorTrendExport;
        #endregion
    }
}
