/*
 * Edits a library of file playlists of one type (audio, picture or video) in a modal form and
 * hands back the chosen list and the edited library. The constructor builds the editor, player and
 * viewer once and wires a LibraryInterface to the gallery, name box and list buttons. Before each
 * showing, Setup sets the type, clones the shared library, lays out the table rows for that type,
 * hooks the player and selects an item. Shown then loads that item into the editor. Switching
 * lists extracts the grid into the old item and loads the new one, with the updatingControls flag
 * keeping these handlers from running during programmatic loads. OK extracts the current item into
 * ResultPlayList; closing stores the window bounds and unhooks the player.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.PlayList;
using Ralvidor.EEG9.Media;
using Ralvidor.Parameters;
using Ralvidor.EEG9.GridEditor;

namespace Ralvidor.EEG9.Dialogs.PlayList
{
    /// <summary>
    /// All per-showing state lives in ListType, TempLibrary, li and ResultPlayList, so one instance
    /// can be set up and shown repeatedly; the child controls are created once and kept between
    /// showings.
    /// </summary>
    public class PlayListDlgEx: Form
    {
        /// <summary>
        /// Created in the constructor at column 2, row 1, spanning two columns and rows 1 to 2.
        /// Setup later gives it a reference to the player or the viewer, depending on the list
        /// type.
        /// </summary>
        PlayListEditorControl playlistControl;
        /// <summary>
        /// Created hidden; Setup makes it visible only for Audio lists, and its state events drive
        /// the track length shown in the editor.
        /// </summary>
        PlayerControl playerControl;
        /// <summary>
        /// Created hidden with no docking; Setup shows it and docks it to fill only for Picture
        /// lists.
        /// </summary>
        ViewerControl viewerControl;

        /// <summary>
        /// Binds TempLibrary to the gallery, the name box and the five list buttons. Its
        /// CurrentItem is the list the editor shows and the one Save returns.
        /// </summary>
        LibraryInterface<FilePlayList> li;

        /// <summary>
        /// Holds the picture wait interval in whole seconds. It is shown only for Picture lists,
        /// but Extract writes its value into every list.
        /// </summary>
        private NumericUpDownExt numericUpDownInterval;
        /// <summary>
        /// Set by each Setup call. The library factory and filter, Localize and the row layout all
        /// read it when they run, so a later Setup with another type changes all of them.
        /// </summary>
        private PlayListType ListType;
        /// <summary>
        /// Builds the designer controls, then adds the three child controls and the library wiring
        /// while layout is suspended, so the table lays out once at the end. No library is attached
        /// here; InitializeLibrary does that during Setup.
        /// </summary>
        internal PlayListDlgEx(bool AudioPlayerEnabled)
        {
            InitializeComponent();
            try
            {
                this.SuspendLayout();
                tableLayoutPanel.SuspendLayout();
                // Only OK and Cancel are shown; the Apply button stays hidden.
                this.buttonApply.Visible = false;
                // AutoSize lets the right-docked interval panel fit its label and box instead of
                // keeping its fixed designer size of 200 by 62.
                this.flowLayoutPanelInterval.AutoSize = true;
                this.flowLayoutPanelInterval.Dock = DockStyle.Right;
                this.labelInterval.AutoSize = true;

                // The label and the box stay on one right-to-left row, with the box at the far
                // right.
                this.flowLayoutPanelInterval.SetFlowBreak(numericUpDownInterval, false);
                this.flowLayoutPanelInterval.SetFlowBreak(labelInterval, false);
                this.flowLayoutPanelInterval.BackColor = Color.Transparent;

                // The table is transparent so the skin colour set on the form in TuneView shows
                // through.
                tableLayoutPanel.BackColor = Color.Transparent;
                // The interval is in seconds: 1 second up to 3600, which is one hour.
                numericUpDownInterval.Minimum = 1;
                numericUpDownInterval.Maximum = 3600;
                // The player and the viewer are both added at column 2, row 3; only one of them is
                // made visible, by Setup.
                CreatePlayListEditor();
                CreatePlayerControl();
                CreateViewerControl();
                SetupLibraryInterface();
            }
            finally
            {
                // The finally block resumes layout even if creating a child control throws, so the
                // form is not left with layout suspended.
                tableLayoutPanel.ResumeLayout();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Destroys all three child controls. The closing handler destroys only the playlist editor
        /// and the player state hook.
        /// </summary>
        public void Destroy()
        {
            // Each control is checked for null, so Destroy can run even when a control was never
            // created.
            if (playlistControl != null)
            {
                playlistControl.Destroy();
            }

            if (playerControl != null)
            {
                playerControl.Destroy();
            }

            if (viewerControl != null)
            {
                viewerControl.Destroy();
            }
        }
        private void ClosePlayer()
        {
            if (playerControl != null)
            {
                // Clearing the file list comes before unhooking, so any state change this causes
                // still reaches OnPlayerControlStateChanged while the dialog is open.
                playerControl.SetFileList(null);
                playerControl.StateChangedEvent -= OnPlayerControlStateChanged;
            }
        }
        private void CreatePlayListEditor()
        {
            // The editor is given the dialog itself as its owner.
            playlistControl = new PlayListEditorControl(this);
            playlistControl.Margin = new Padding(0, 0, 14, 5);
            playlistControl.Dock = DockStyle.Fill;
            tableLayoutPanel.Controls.Add(playlistControl, 2, 1);
            tableLayoutPanel.SetColumnSpan(playlistControl, 2);
            tableLayoutPanel.SetRowSpan(playlistControl, 2);
        }

        private void CreatePlayerControl()
        {
            // The player gets its play controls and full-screen mode. It stays hidden until Setup
            // selects the Audio type.
            PlayerControl.PlayControlOptions playControlOptions = PlayerControl.PlayControlOptions.PlayControlEnabled | PlayerControl.PlayControlOptions.FullScreenEnabled;
            playerControl = new PlayerControl(PlayerControl.PlayerControlMode.InternalAdvanced, playControlOptions, false);
            playerControl.Margin = new Padding(0, 0, 47, 14);
            playerControl.Dock = DockStyle.Top;
            tableLayoutPanel.Controls.Add(playerControl, 2, 3);
            tableLayoutPanel.SetColumnSpan(playerControl, 2);
            playerControl.Visible = false;
        }
        /// <summary>
        /// Loaded reports the track's total length in milliseconds to the editor. Empty reports 0
        /// for the same file name. Both then refresh the track display and the row indexes.
        /// </summary>
        private void OnPlayerControlStateChanged(Ralvidor.Media.Player.PlayerState State)
        {
            if (State == Ralvidor.Media.Player.PlayerState.Loaded)
            {
                // The dispatcher's player can be null. In that case no length is sent, but the
                // layout is still refreshed. For example, a loaded track of 3 minutes 20 seconds
                // reports 200000 milliseconds, cast to decimal for UpdateTrack.
                MediaPlayerDispatcher mediaPlayerDispatcher = playerControl.GetMediaPlayerDispatcher();
                var player = mediaPlayerDispatcher.player;
                if (player != null)
                {
                    playlistControl.UpdateTrack(mediaPlayerDispatcher.FileName, (decimal)player.TotalMilliseconds);
                }
                playlistControl.UpdateLayout(UpdateLayoutMode.TrackChanged | UpdateLayoutMode.SetIndexes);
            }
            else if (State == Ralvidor.Media.Player.PlayerState.Empty)
            {

                // Same lookup as the Loaded branch, but it reports a length of 0 for the
                // dispatcher's current file name.
                MediaPlayerDispatcher mediaPlayerDispatcher = playerControl.GetMediaPlayerDispatcher();
                var player = mediaPlayerDispatcher.player;
                if (player != null)
                {
                    playlistControl.UpdateTrack(mediaPlayerDispatcher.FileName, 0);
                }
                playlistControl.UpdateLayout(UpdateLayoutMode.TrackChanged | UpdateLayoutMode.SetIndexes);
            }
        }
        private void CreateViewerControl()
        {
            // The viewer starts undocked, so it does not fill the shared cell while hidden; the
            // Picture branch of Setup docks it to fill.
            viewerControl = new ViewerControl();
            viewerControl.Margin = new Padding(0, 0, 14, 14);
            viewerControl.Dock = DockStyle.None;
            tableLayoutPanel.Controls.Add(viewerControl, 2, 3);
            viewerControl.Visible = false;
        }
        /// <summary>
        /// Creates li with a factory for new lists and a type filter, then hooks its selection
        /// events. The factory and filter read ListType when they run, not when they are created.
        /// </summary>
        private void SetupLibraryInterface()
        {
            // Factory for the Add button. New lists take the default name and the dialog's current
            // list type, read at the moment the factory runs.
            li = new LibraryInterface<FilePlayList>(() =>
                new FilePlayList
                {                    
                    Parameters = new LibraryItemParameters
                    {
                        Name = Strings.PlaylistDlg_DefaultName,
                        Status = LibraryItemStatus.Internal | LibraryItemStatus.LiftCommit,
                        Thumbnail = null
                    },
                    ListType = this.ListType

                }
            )
            {
                // Only lists of the dialog's current type appear in the gallery. The filter reads
                // this.ListType at call time, so it follows a later Setup with a different type.
                VisibleItems = x => x.ListType == this.ListType,
                ButtonAdd = buttonAddList,
                ButtonCopy = buttonCopyList,
                ButtonDelete = buttonDeleteList,
                ButtonMoveDown = buttonDownList,
                ButtonMoveUp = buttonUpList,
                GalleryLibrary = galleryPlayLists,
                TextBoxName = textBoxListName,
                IconPattern = "PL_{0}",
                ParentControl = this,
            };

            // These handlers are added once per form instance, so repeated Setup calls do not
            // duplicate them, unlike the player hook.
            li.BeforeCurrentItemChanged += li_BeforeCurrentItemChanged;
            li.AfterCurrentItemChanged += li_AfterCurrentItemChanged;

        }

        /// <summary>
        /// Reentrancy guard. It is true during InitializeLibrary, Shown and the After handler;
        /// while it is set, both selection handlers return at once.
        /// </summary>
        bool updatingControls;

        /// <summary>
        /// The updatingControls flag makes the Before/After current-item handlers return early.
        /// Setting the current item here therefore neither extracts grid data into the old item nor
        /// reloads the editor; the Shown handler loads the editor afterwards.
        /// </summary>
        public void InitializeLibrary(bool AddNewEnabled)
        {
            try
            {
                updatingControls = true;

                // The clone made by Setup becomes li's library, so this must run after Setup has
                // replaced TempLibrary.
                li.Library = TempLibrary;

                if (AddNewEnabled)
                {
                    // pl11 gets the dialog's current type and the default name, like the lists
                    // made by the Add button's factory.
                    FilePlayList pl11 = new FilePlayList(this.ListType);
                    pl11.Parameters.Name = Strings.PlaylistDlg_DefaultName;

                    li.AddItem(pl11);

                    // The new list is recorded as the clone's InItem so that the lines below
                    // select it. This write goes to the clone and not to the shared library.
                    li.Library.InItem = pl11;
                }

                // Otherwise the selection comes from the shared library's InItem, which may be an item of
                // another list type. When it is null, SetCurrentItem receives null and the editor
                // later loads with GridEditMode.Nothing.
                if (!AddNewEnabled)
                {
                    li.Library.InItem = Program.PlayListList.InItem;
                }
                // The gallery is refreshed around InItem before it is made current. The "as" cast
                // gives null when InItem is not a FilePlayList, which leaves no current item.
                li.UpdateMainGalleryEnvironment(li.Library.InItem, true, true, null);
                li.SetCurrentItem(li.Library.InItem as FilePlayList);
            }
            finally
            {
                updatingControls = false;
            }
        }

        /// <summary>
        /// Returns the same object as TempLibrary, not a copy. It therefore includes lists added,
        /// copied or deleted even when the user cancels. Grid edits reach an item only when it is
        /// extracted on Save or on a switch to another list.
        /// </summary>
        public PlayListLibrary ResultLibrary
        {
            get { return TempLibrary; }
        }

        /// <summary>
        /// Replaced with a fresh clone on every Setup, so edits from an earlier showing are dropped
        /// unless the caller already read ResultLibrary.
        /// </summary>
        public PlayListLibrary TempLibrary;

        /// <summary>
        /// Run before every showing. It picks the list type, clones the library, arranges the rows
        /// for that type, wires the player, then loads the library. The playlist editor needs its
        /// type before InitializeLibrary selects an item, so that order must hold.
        /// </summary>
        internal bool Setup(
            PlayListType ListType,

            bool PlayEnabled,
            bool AddNewEnabled

           )
        {

            // ListType must be set before the clone and layout, since InitializeLibrary, the
            // library filter and Localize read it later in this call.
            this.ListType = ListType;
            // TempLibrary is a clone of the shared list library, so every add, copy, delete or
            // edit in this dialog changes only the copy. Callers that want the changes kept must
            // read ResultLibrary, since the shared library is left as it was.
            TempLibrary = Program.PlayListList.Clone() as PlayListLibrary;

            try
            {
                this.SuspendLayout();
                tableLayoutPanel.SuspendLayout();

                if (playerControl != null)
                {
                    playerControl.SuspendLayout();
                    {
                        // Visibility is reset on every call, so a reused dialog hides the player
                        // when the new type is not Audio.
                        playerControl.Visible = this.ListType == PlayListType.Audio;
                    }
                }
                if (viewerControl != null)
                {
                    viewerControl.SuspendLayout();
                    // Likewise, the viewer is shown only for Picture and hidden for every other
                    // type.
                    viewerControl.Visible = this.ListType == PlayListType.Picture;
                }

                // The row styles index the seven rows built in InitializeComponent, so rows 2 to 5
                // must exist. Audio and Picture let rows 2 to 4 size to their content.
                if (this.ListType == PlayListType.Audio)
                {
                    if (playerControl != null)
                    {
                        // The player is placed in the same cell as the viewer, column 2 row 3, and
                        // only the control for the current type is visible.
                        tableLayoutPanel.SetRowSpan(playlistControl, 2);
                        tableLayoutPanel.SetRowSpan(playerControl, 2);
                        playlistControl.playerControl = playerControl;
                    }
                    flowLayoutPanelInterval.Visible = false;
                    // Row 5 changes from the designer's 22 pixels to a fixed 28, and rows 2 to 4
                    // size to the player, interval panel and name panel they hold.
                    tableLayoutPanel.RowStyles[2].SizeType = SizeType.AutoSize;
                    tableLayoutPanel.RowStyles[3].SizeType = SizeType.AutoSize;
                    tableLayoutPanel.RowStyles[4].SizeType = SizeType.AutoSize;
                    tableLayoutPanel.RowStyles[5].SizeType = SizeType.Absolute;
                    tableLayoutPanel.RowStyles[5].Height = 28;
                }
                else if (this.ListType == PlayListType.Picture)
                {
                    if (viewerControl != null)
                    {
                        tableLayoutPanel.SetRowSpan(playlistControl, 2);
                        tableLayoutPanel.SetRowSpan(viewerControl, 2);
                        viewerControl.Dock = DockStyle.Fill;
                        playlistControl.viewerControl = viewerControl;
                    }
                    // The interval box is shown only for Picture lists, where it sets the seconds
                    // between images.
                    flowLayoutPanelInterval.Visible = true;
                    tableLayoutPanel.RowStyles[2].SizeType = SizeType.AutoSize;
                    tableLayoutPanel.RowStyles[3].SizeType = SizeType.AutoSize;
                    tableLayoutPanel.RowStyles[4].SizeType = SizeType.AutoSize;
                    tableLayoutPanel.RowStyles[5].SizeType = SizeType.Absolute;
                    tableLayoutPanel.RowStyles[5].Height = 28;

                }
                else if (this.ListType == PlayListType.Video)
                {
                    // Rows 2 and 3 collapse to 0 and row 4 shrinks from 58 to 28. Rows 2 to 5 then
                    // take 0+0+28+28 = 56 pixels instead of the designer's 10+10+58+22 = 100,
                    // which gives the editor and gallery more height. For a type that matches none
                    // of the three branches, the row styles stay as the previous call left them.
                    flowLayoutPanelInterval.Visible = false;
                    tableLayoutPanel.RowStyles[2].SizeType = SizeType.Absolute;
                    tableLayoutPanel.RowStyles[2].Height = 0;
                    tableLayoutPanel.RowStyles[3].SizeType = SizeType.Absolute;
                    tableLayoutPanel.RowStyles[3].Height = 0;
                    tableLayoutPanel.RowStyles[4].SizeType = SizeType.Absolute;
                    tableLayoutPanel.RowStyles[4].Height = 28;
                    tableLayoutPanel.RowStyles[5].SizeType = SizeType.Absolute;
                    tableLayoutPanel.RowStyles[5].Height = 28;
                }
            }
            finally
            {
                // Layout resumes from the inner controls outward, the reverse of the order it was
                // suspended in, with a forced layout at each level.
                if (viewerControl != null)
                {
                    viewerControl.ResumeLayout(true);
                }

                if (playerControl != null)
                {
                    playerControl.ResumeLayout(true);
                }
                tableLayoutPanel.ResumeLayout(true);
                this.ResumeLayout(true);
            }

            if (playerControl != null)
            {
                // This subscription has no matching removal in Setup itself; ClosePlayer removes
                // it when the form closes. Calling Setup again on the same dialog without closing
                // it first adds a second handler, and each state change is then handled twice.
                playerControl.StateChangedEvent += OnPlayerControlStateChanged;
            }
            // This runs after layout has resumed and before the library loads, because
            // LoadLibraryItem depends on the editor's type.
            playlistControl.Setup(ListType);

            // Selecting the item must follow playlistControl.Setup; the editor itself is not
            // loaded until Shown.
            InitializeLibrary(AddNewEnabled);

            // TuneView comes after the type is known, because Localize picks the library separator
            // text from ListType.
            TuneView();

            // The result is cleared so that a reused dialog does not return the list chosen last
            // time. Save sets it again.
            ResultPlayList = null;
            // Resetting DialogResult clears the OK or Cancel left by an earlier showing of the
            // same instance.
            DialogResult = System.Windows.Forms.DialogResult.None;

            // Every path that does not throw returns true.
            return true;

        }

        /// <summary>
        /// DPI scaling is applied only once per form instance. A second Setup call would otherwise
        /// scale the controls again.
        /// </summary>
        bool PageScaled = false;
        private void TuneView()
        {
            try
            {
                this.SuspendLayout();

                if (!PageScaled)
                {
                    // ScaleFormDpi changes the form's controls, so a second run would scale sizes
                    // that are already scaled; PageScaled limits it to the first Setup.
                    SizingAndSpacing.ScaleFormDpi(this);
                    PageScaled = true;
                }

                Localize();
                tableLayoutPanelButtons.BackColor = Color.Transparent;

                // The panel colour comes from the current skin on every Setup, so a reused dialog
                // follows the skin in effect when it is set up.
                BackColor = Skin.GetPanelBackColor();
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        private void Localize()
        {
            // The caption is the same for all types; only the library separator text depends on
            // ListType.
            this.Text = Strings.PlayListDlg_Caption;
            if (ListType == PlayListType.Audio)
            {
                this.separatorPlayListLibrary.Text = Strings.PlayListDlg_separatorAudioLibrary;
            }
            else if (ListType == PlayListType.Picture)
            {
                this.separatorPlayListLibrary.Text = Strings.PlayListDlg_separatorPictureLibrary;
            }
            else if (ListType == PlayListType.Video)
            {
                this.separatorPlayListLibrary.Text = Strings.PlayListDlg_separatorVideoLibrary;
            }
            // Invalidate redraws the separator after its text changes.
            this.separatorPlayListLibrary.Invalidate();
            this.separatorFileList.Text = Strings.PlaylistDlg_separatorFiles;

            this.separatorFileList.Invalidate();
            this.labelPlayListName.Text = Strings.ApplicationOptionsDlg_labelName;
            this.labelPlayListName.ScreenTip.Text = Strings.PlaylistDlg_textBoxListName_Tip;
            this.buttonAddList.ScreenTip.Text = Strings.PlaylistDlg_buttonAddList_Tip;
            this.buttonCopyList.ScreenTip.Text = Strings.PlaylistDlg_buttonCopyList_Tip;
            this.buttonDownList.ScreenTip.Text = Strings.PlaylistDlg_buttonDownList_Tip;
            this.buttonUpList.ScreenTip.Text = Strings.PlaylistDlg_buttonUpList_Tip;
            this.buttonDeleteList.ScreenTip.Text = Strings.PlaylistDlg_buttonDeleteList_Tip;

            this.textBoxListName.ScreenTip.Text = Strings.PlaylistDlg_textBoxListName_Tip;

            if (playlistControl != null)
            {
                playlistControl.Localize();
            }
            if (playerControl != null)
            {
                playerControl.Localize();
            }
            if (viewerControl != null)
            {
                viewerControl.Localize();
            }
            // Button texts are taken from the shared common strings, not from the dialog's own
            // strings.
            buttonSave.Text = CommonStrings.Common_OK;
            buttonCancel.Text = CommonStrings.Common_Cancel;
            buttonApply.Text = CommonStrings.Common_Apply;
        }

        private void ResizeControls()
        {
            // Passes the resize on to each child control that exists.
            if (playlistControl != null)
            {
                playlistControl.ResizeControls();
            }

            if (playerControl != null)
            {
                playerControl.ResizeControls();
            }

            if (viewerControl != null)
            {
                viewerControl.ResizeControls();
            }
        }

        /// <summary>
        /// The editor is loaded here and not in Setup, so that the grid is sized for the form's
        /// real bounds restored in Load.
        /// </summary>
        private void PlayListDlgEx_Shown(object sender, EventArgs e)
        {
            try
            {
                // The flag stops the selection handlers from running while the editor loads the
                // current item.
                updatingControls = true;
                this.SuspendLayout();
                if (li.CurrentItem != null)
                {
                    // A current item is loaded fully editable; with none, the editor loads empty
                    // in Nothing mode.
                    playlistControl.LoadLibraryItem(li.CurrentItem, GridEditMode.All);
                }
                else
                {
                    playlistControl.LoadLibraryItem(null, GridEditMode.Nothing);
                }

                UpdateLayout();
                // Called after UpdateLayout so the gallery item width follows the final layout.
                GalleryExt.SetGalleryItemWidth(galleryPlayLists);
            }
            finally
            {
                // The layout resumes without forcing an immediate pass, then the flag is cleared.
                this.ResumeLayout(false);
                updatingControls = false;
            }
            // The buttons are updated after the guard is cleared, so they reflect the loaded item.
            playlistControl.UpdateButtons();
        }

        /// <summary>
        /// Commits any cell still being edited in the grid, so a later Extract reads its value.
        /// </summary>
        public void BeforePageLeave()
        {
            if (playlistControl != null)
            {
                playlistControl.CommitEditing();
            }
        }

        private void PlayListDlg_Resize(object sender, EventArgs e)
        {
            // Only the editor is resized here; the player and viewer rely on docking.
            if (playlistControl != null)
            {
                playlistControl.ResizeControls();
            }
        }

        private void PlayListDlg_Load(object sender, EventArgs e)
        {
            // Restores the saved window bounds, scaled by the system factor. Load runs before
            // Shown, so Shown sizes the grid for these bounds.
            Config.Data.LayoutPar.ApplyWindowsBoundsAttributes(this, WindowsBoundsType.PlayList, SizingAndSpacing.systemScaleFactor);
            if (playlistControl != null)
            {
                playlistControl.ResizeControls();
            }
        }

        /// <summary>
        /// Window bounds are stored before the child controls are torn down. ClosePlayer clears the
        /// file list and unhooks the state handler so the player raises no more events into the
        /// closed dialog.
        /// </summary>
        private void PlayListDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The bounds are stored while the controls still exist, before the editor is
            // destroyed.
            Config.Data.LayoutPar.StoreWindowsBoundsAttributes(this, WindowsBoundsType.PlayList, false);
            if (playlistControl != null)
            {
                playlistControl.Destroy();
            }

            ClosePlayer();
        }

        private void numericUpDownMargin_ValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Set only by SaveParameters and cleared by each Setup. It refers to the item inside
        /// TempLibrary, so the caller gets that library's object and not a separate copy.
        /// </summary>
        public FilePlayList ResultPlayList { get; private set; }

        /// <summary>
        /// Copies the editor grid and the interval box into the current item. WaitInterval is
        /// written for every list type, not only pictures; for audio and video the box is hidden
        /// but still holds the last loaded value.
        /// </summary>
        private void Extract()
        {
            // The grid rows are written into the current item first; the interval is written only
            // when there is an item.
            playlistControl.Extract(li.CurrentItem);
            if (li.CurrentItem != null)            {
                // The decimal box value is converted to int by truncation; a value of 12 becomes
                // 12 seconds.
                li.CurrentItem.WaitInterval = (int)numericUpDownInterval.Value;
            }
        }

        /// <summary>
        /// Editing is committed first so that a cell still open in the grid is included in the
        /// extracted data. ResultPlayList stays null when there is no current item.
        /// </summary>
        private void SaveParameters()
        {
            BeforePageLeave();

            // With no library, ResultPlayList keeps its current value, which is null right after
            // Setup.
            if (li.Library != null)
            {
                if (li.CurrentItem != null)
                {
                    Extract();
                    ResultPlayList = li.CurrentItem;
                }
                else
                {
                    ResultPlayList = null;
                }
            }
        }

        /// <summary>
        /// buttonSave also carries DialogResult.OK from the designer. Cancel closes without
        /// SaveParameters, so ResultPlayList stays null after a cancel.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            SaveParameters();
            this.Close();
        }

        private void UpdateLayout()
        {
            // Refreshes the interval box from the current item, then asks the editor for a full
            // refresh.
            FilePlayList fpl = li.CurrentItem;
            if (fpl != null)
            {
                // The item's interval is validated before it is assigned. The box rejects values
                // outside 1 to 3600 set in the constructor, and an out-of-range value would throw.
                fpl.ValidateWaitInterval();
                // Setting Value raises ValueChanged, whose handler does nothing.
                numericUpDownInterval.Value = fpl.WaitInterval;
            }

            // All six flags are passed, so indexes, list, options, track and selection are all
            // rebuilt after a new item loads.
            playlistControl.UpdateLayout(
                UpdateLayoutMode.SetIndexes
                | UpdateLayoutMode.ListChanged
                | UpdateLayoutMode.OptionsChanged
                | UpdateLayoutMode.TrackChanged
                | UpdateLayoutMode.SelectionChanged
                | UpdateLayoutMode.UserRowSelection);
        }


        /// <summary>
        /// Before the selection moves, the editor's rows and the interval value are written back
        /// into the item being left. Without this, edits to that list would be lost when the user
        /// switches lists.
        /// </summary>
        void li_BeforeCurrentItemChanged(object sender, EventArgs e)
        {
            // During programmatic selection the old item is not extracted, so grid contents are
            // not written into the wrong list.
            if (updatingControls)
            {
                return;
            }
            Extract();
        }

        /// <summary>
        /// After the selection moves, the editor is reloaded with the new item. A null item loads
        /// in read-only Nothing mode. The flag is set so that loading does not fire the Before
        /// handler again and extract the new item's empty state.
        /// </summary>
        void li_AfterCurrentItemChanged(object sender, EventArgs e)
        {
            // Loads triggered while the guard is set, such as the one in InitializeLibrary, are
            // left to the Shown handler.
            if (updatingControls)
            {
                return;
            }
            try
            {
                updatingControls = true;
                this.SuspendLayout();
                if (li.CurrentItem != null)
                {
                    playlistControl.LoadLibraryItem(li.CurrentItem, GridEditMode.All);
                }
                else
                {
                    playlistControl.LoadLibraryItem(null, GridEditMode.Nothing);
                }

                UpdateLayout();
            }
            finally
            {
                this.ResumeLayout(false);
                updatingControls = false;
            }
            // The buttons are refreshed after the guard is cleared, as in the Shown handler.
            playlistControl.UpdateButtons();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// When disposing is true, the designer components container is disposed first, then the
        /// base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a table with 4 columns and 7 rows that cannot grow. Columns 0 and 2 share the
        /// width left after column 1 (auto) and column 3 (222 pixels) in about a 1:2 ratio. At 873
        /// pixels wide, with column 1 about 49 pixels, that leaves 602 pixels, split into about 202
        /// for the gallery column and about 400 for the editor column. Row 1 takes all spare
        /// height. Setup's RowStyles[2] to RowStyles[5] rely on these seven rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.separatorPlayListLibrary = new Elegant.Ui.Separator();
            this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.buttonSave = new Elegant.Ui.Button();
            this.buttonCancel = new Elegant.Ui.Button();
            this.buttonApply = new Elegant.Ui.Button();
            this.separatorFileList = new Elegant.Ui.Separator();
            this.flowLayoutPanelName = new System.Windows.Forms.FlowLayoutPanel();
            this.labelPlayListName = new Elegant.Ui.Label();
            this.textBoxListName = new Elegant.Ui.TextBox();
            this.flowLayoutPanelLibraryButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddList = new Elegant.Ui.Button();
            this.buttonCopyList = new Elegant.Ui.Button();
            this.buttonUpList = new Elegant.Ui.Button();
            this.buttonDownList = new Elegant.Ui.Button();
            this.buttonDeleteList = new Elegant.Ui.Button();
            this.flowLayoutPanelInterval = new System.Windows.Forms.FlowLayoutPanel();
            this.labelInterval = new Elegant.Ui.Label();
            this.galleryPlayLists = new GalleryExt();
            this.numericUpDownInterval = new NumericUpDownExt();
            this.tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanelButtons.SuspendLayout();
            this.flowLayoutPanelName.SuspendLayout();
            this.flowLayoutPanelLibraryButtons.SuspendLayout();
            this.flowLayoutPanelInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPlayLists)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPlayLists.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel.ColumnCount = 4;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.53783F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66.46217F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 222F));
            this.tableLayoutPanel.Controls.Add(this.separatorPlayListLibrary, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.tableLayoutPanelButtons, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.separatorFileList, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelName, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelLibraryButtons, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.galleryPlayLists, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelInterval, 3, 3);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 7;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 58F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.Size = new System.Drawing.Size(873, 693);
            this.tableLayoutPanel.TabIndex = 53;
            // 
            // separatorPlayListLibrary
            // 
            this.separatorPlayListLibrary.AutoSize = false;
            this.tableLayoutPanel.SetColumnSpan(this.separatorPlayListLibrary, 2);
            this.separatorPlayListLibrary.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorPlayListLibrary.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorPlayListLibrary.Id = "281e618b-77c9-492d-b5af-23abc09117b6";
            this.separatorPlayListLibrary.Location = new System.Drawing.Point(14, 7);
            this.separatorPlayListLibrary.Margin = new System.Windows.Forms.Padding(14, 7, 14, 7);
            this.separatorPlayListLibrary.Name = "separatorPlayListLibrary";
            this.separatorPlayListLibrary.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorPlayListLibrary.Size = new System.Drawing.Size(222, 22);
            this.separatorPlayListLibrary.TabIndex = 41;
            this.separatorPlayListLibrary.Text = "_Library Files";
            // 
            // tableLayoutPanelButtons
            // 
            this.tableLayoutPanelButtons.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelButtons.ColumnCount = 4;
            this.tableLayoutPanel.SetColumnSpan(this.tableLayoutPanelButtons, 4);
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelButtons.Controls.Add(this.buttonSave, 1, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonCancel, 2, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonApply, 3, 0);
            this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanelButtons.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 658);
            this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
            this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            this.tableLayoutPanelButtons.RowCount = 1;
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelButtons.Size = new System.Drawing.Size(859, 35);
            this.tableLayoutPanelButtons.TabIndex = 2;
            // 
            // buttonSave
            // 
            this.buttonSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSave.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buttonSave.Id = "784fc991-c85e-4a38-94e5-efeb70f0318a";
            this.buttonSave.Location = new System.Drawing.Point(620, 0);
            this.buttonSave.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 3;
            this.buttonSave.Text = "_OK";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buttonCancel.Id = "0908ae84-0e50-4185-8943-c9a7a6d3cae7";
            this.buttonCancel.Location = new System.Drawing.Point(702, 0);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "_Cancel";
            // 
            // buttonApply
            // 
            this.buttonApply.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buttonApply.Id = "23ee7080-40d5-449e-a543-69f1a6ba00b7";
            this.buttonApply.Location = new System.Drawing.Point(784, 0);
            this.buttonApply.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 5;
            this.buttonApply.Text = "_Apply";
            // 
            // separatorFileList
            // 
            this.separatorFileList.AutoSize = false;
            this.tableLayoutPanel.SetColumnSpan(this.separatorFileList, 2);
            this.separatorFileList.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorFileList.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorFileList.Id = "18c43463-9d48-4390-94a2-c15b8063ad02";
            this.separatorFileList.Location = new System.Drawing.Point(250, 7);
            this.separatorFileList.Margin = new System.Windows.Forms.Padding(0, 7, 14, 7);
            this.separatorFileList.Name = "separatorFileList";
            this.separatorFileList.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorFileList.Size = new System.Drawing.Size(609, 22);
            this.separatorFileList.TabIndex = 40;
            this.separatorFileList.Text = "_Files";
            // 
            // flowLayoutPanelName
            // 
            this.flowLayoutPanelName.AutoSize = true;
            this.flowLayoutPanelName.Controls.Add(this.labelPlayListName);
            this.flowLayoutPanelName.Controls.Add(this.textBoxListName);
            this.flowLayoutPanelName.Location = new System.Drawing.Point(28, 578);
            this.flowLayoutPanelName.Margin = new System.Windows.Forms.Padding(28, 0, 0, 0);
            this.flowLayoutPanelName.Name = "flowLayoutPanelName";
            this.flowLayoutPanelName.Size = new System.Drawing.Size(139, 48);
            this.flowLayoutPanelName.TabIndex = 46;
            // 
            // labelPlayListName
            // 
            this.labelPlayListName.AutoSize = false;
            this.labelPlayListName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelPlayListName.Location = new System.Drawing.Point(0, 0);
            this.labelPlayListName.Name = "labelPlayListName";
            this.labelPlayListName.Size = new System.Drawing.Size(46, 23);
            this.labelPlayListName.TabIndex = 44;
            this.labelPlayListName.Text = "_Name";
            this.labelPlayListName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxListName
            // 
            this.textBoxListName.Id = "e772f709-7924-4c47-93b3-40e1a647218c";
            this.textBoxListName.Location = new System.Drawing.Point(1, 23);
            this.textBoxListName.Name = "textBoxListName";
            this.textBoxListName.Size = new System.Drawing.Size(137, 25);
            this.textBoxListName.TabIndex = 45;
            this.textBoxListName.TextEditorWidth = 131;
            // 
            // flowLayoutPanelLibraryButtons
            // 
            this.flowLayoutPanelLibraryButtons.AutoSize = true;
            this.flowLayoutPanelLibraryButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelLibraryButtons.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanelLibraryButtons.Controls.Add(this.buttonAddList);
            this.flowLayoutPanelLibraryButtons.Controls.Add(this.buttonCopyList);
            this.flowLayoutPanelLibraryButtons.Controls.Add(this.buttonUpList);
            this.flowLayoutPanelLibraryButtons.Controls.Add(this.buttonDownList);
            this.flowLayoutPanelLibraryButtons.Controls.Add(this.buttonDeleteList);
            this.flowLayoutPanelLibraryButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelLibraryButtons.Location = new System.Drawing.Point(208, 50);
            this.flowLayoutPanelLibraryButtons.Margin = new System.Windows.Forms.Padding(7, 14, 14, 7);
            this.flowLayoutPanelLibraryButtons.Name = "flowLayoutPanelLibraryButtons";
            this.tableLayoutPanel.SetRowSpan(this.flowLayoutPanelLibraryButtons, 4);
            this.flowLayoutPanelLibraryButtons.Size = new System.Drawing.Size(28, 166);
            this.flowLayoutPanelLibraryButtons.TabIndex = 42;
            // 
            // buttonAddList
            // 
            this.buttonAddList.Id = "a514bed8-a53b-414a-ba4a-fc438e15dcdf";
            this.buttonAddList.Location = new System.Drawing.Point(0, 0);
            this.buttonAddList.Name = "buttonAddList";
            this.buttonAddList.Size = new System.Drawing.Size(28, 28);
            this.buttonAddList.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddList.TabIndex = 0;
            // 
            // buttonCopyList
            // 
            this.buttonCopyList.Id = "fc7a1af1-67db-4b90-a5af-f076e6ffaafa";
            this.buttonCopyList.Location = new System.Drawing.Point(2, 35);
            this.buttonCopyList.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonCopyList.Name = "buttonCopyList";
            this.buttonCopyList.Size = new System.Drawing.Size(24, 24);
            this.buttonCopyList.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
            this.buttonCopyList.TabIndex = 4;
            // 
            // buttonUpList
            // 
            this.buttonUpList.Id = "fcbce368-20f1-4d08-b44d-280e1184b23e";
            this.buttonUpList.Location = new System.Drawing.Point(2, 73);
            this.buttonUpList.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonUpList.Name = "buttonUpList";
            this.buttonUpList.Size = new System.Drawing.Size(24, 24);
            this.buttonUpList.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUpList.TabIndex = 1;
            // 
            // buttonDownList
            // 
            this.buttonDownList.Id = "947e760c-7900-4496-9fe8-5e937186934e";
            this.buttonDownList.Location = new System.Drawing.Point(2, 104);
            this.buttonDownList.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDownList.Name = "buttonDownList";
            this.buttonDownList.Size = new System.Drawing.Size(24, 24);
            this.buttonDownList.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDownList.TabIndex = 2;
            // 
            // buttonDeleteList
            // 
            this.buttonDeleteList.Id = "6aa94a5a-7985-482f-955c-e9dc9dcfcf3c";
            this.buttonDeleteList.Location = new System.Drawing.Point(2, 142);
            this.buttonDeleteList.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeleteList.Name = "buttonDeleteList";
            this.buttonDeleteList.Size = new System.Drawing.Size(24, 24);
            this.buttonDeleteList.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteList.TabIndex = 3;
            // 
            // flowLayoutPanelInterval
            // 
            this.flowLayoutPanelInterval.Controls.Add(this.numericUpDownInterval);
            this.flowLayoutPanelInterval.Controls.Add(this.labelInterval);
            this.flowLayoutPanelInterval.Dock = System.Windows.Forms.DockStyle.Right;
            this.flowLayoutPanelInterval.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanelInterval.Location = new System.Drawing.Point(670, 571);
            this.flowLayoutPanelInterval.Name = "flowLayoutPanelInterval";
            this.flowLayoutPanelInterval.Margin = new System.Windows.Forms.Padding(0, 3, 45, 14);
            this.tableLayoutPanel.SetRowSpan(this.flowLayoutPanelInterval, 2);
            this.flowLayoutPanelInterval.Size = new System.Drawing.Size(200, 62);
            this.flowLayoutPanelInterval.TabIndex = 47;
            this.flowLayoutPanelInterval.Visible = false;
            // 
            // labelInterval
            // 
            this.labelInterval.AutoSize = false;
            this.labelInterval.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelInterval.Location = new System.Drawing.Point(154, 0);
            this.labelInterval.Name = "labelInterval";
            this.labelInterval.Size = new System.Drawing.Size(46, 23);
            this.labelInterval.Margin = new System.Windows.Forms.Padding(0, 2, 14, 0);
            this.labelInterval.TabIndex = 45;
            this.labelInterval.Text = "_Interval (sec):";
            this.labelInterval.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryPlayLists
            // 
            this.galleryPlayLists.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryPlayLists.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryPlayLists.ExpandButtonVisible = false;
            this.galleryPlayLists.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryPlayLists.Id = "c6e18741-1fed-43d1-87ba-595cb3cbd991";
            this.galleryPlayLists.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryPlayLists.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            this.galleryPlayLists.InformativenessMinimumLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            this.galleryPlayLists.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ImageAndText;
            this.galleryPlayLists.ItemHeight = 40;
            this.galleryPlayLists.ItemWidth = 40;
            this.galleryPlayLists.Location = new System.Drawing.Point(28, 36);
            this.galleryPlayLists.Margin = new System.Windows.Forms.Padding(28, 0, 0, 7);
            this.galleryPlayLists.MaximumItemsInRowCount = 1;
            this.galleryPlayLists.MinimumItemsInRowCount = 1;
            this.galleryPlayLists.Name = "galleryPlayLists";
            this.galleryPlayLists.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryPlayLists.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryPlayLists.Popup.RedirectKeyboardInputToChild = false;
            this.galleryPlayLists.Popup.Size = new System.Drawing.Size(100, 100);
            this.tableLayoutPanel.SetRowSpan(this.galleryPlayLists, 3);
            this.galleryPlayLists.Size = new System.Drawing.Size(173, 535);
            this.galleryPlayLists.TabIndex = 43;
            this.galleryPlayLists.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // numericUpDownInterval
            // 
            this.numericUpDownInterval.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numericUpDownInterval.Id = "ef78d829-278e-426e-9d12-56b5d72e236f";
            this.numericUpDownInterval.Location = new System.Drawing.Point(111, 90);
            this.numericUpDownInterval.Name = "numericUpDownInterval";
            this.numericUpDownInterval.ProcessTabAsKey = false;
            this.numericUpDownInterval.Size = new System.Drawing.Size(61, 0);
            this.numericUpDownInterval.TabIndex = 3;
            this.numericUpDownInterval.TextEditorWidth = 38;
            this.numericUpDownInterval.ValueChanged += new System.EventHandler(this.numericUpDownMargin_ValueChanged);
            // 
            // PlayListDlgEx
            // 
            this.AcceptButton = this.buttonSave;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(873, 693);
            this.Controls.Add(this.tableLayoutPanel);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(350, 250);
            this.Name = "PlayListDlgEx";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EEG Studio";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PlayListDlg_FormClosing);
            this.Load += new System.EventHandler(this.PlayListDlg_Load);
            this.Shown += new System.EventHandler(this.PlayListDlgEx_Shown);
            this.Resize += new System.EventHandler(this.PlayListDlg_Resize);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.tableLayoutPanelButtons.ResumeLayout(false);
            this.flowLayoutPanelName.ResumeLayout(false);
            this.flowLayoutPanelName.PerformLayout();
            this.flowLayoutPanelLibraryButtons.ResumeLayout(false);
            this.flowLayoutPanelInterval.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryPlayLists.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryPlayLists)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInterval)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
        private Elegant.Ui.Button buttonSave;
        private Elegant.Ui.Button buttonCancel;
        private Elegant.Ui.Separator separatorFileList;
        private Elegant.Ui.Button buttonApply;
        private Elegant.Ui.Separator separatorPlayListLibrary;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelLibraryButtons;
        private Elegant.Ui.Button buttonAddList;
        private Elegant.Ui.Button buttonUpList;
        private Elegant.Ui.Button buttonDownList;
        private Elegant.Ui.Button buttonDeleteList;
        private GalleryExt galleryPlayLists;
        private Elegant.Ui.Label labelPlayListName;
        private Elegant.Ui.TextBox textBoxListName;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelName;
        private Elegant.Ui.Button buttonCopyList;
        /// <summary>
        /// Flows right to left and is hidden by default; only the Picture branch of Setup shows it.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelInterval;
        private Elegant.Ui.Label labelInterval;

        #endregion

    }
}
