/*
 * Hosts a playlist grid beside a column of command buttons and keeps an optional audio player or
 * image viewer in step with the grid's selection. The constructor wraps the designer-built grid in
 * a PlaylistGridEditor, and most button commands go straight to that editor. The editor reports
 * changes through EventGridChanged; OnGridChanged turns each change into layout flags, a repaint
 * and a button refresh. UpdateLayout then updates highlights and feeds the selected files to
 * playerControl or viewerControl. Callers should call Setup and LoadLibraryItem before adding
 * files, because file validation and the open-file dialog depend on ListType and CurrentPlayList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

#region Ralvidor

using Ralvidor.CommonData;
using Ralvidor.CommonData.PlayList;

#endregion

namespace Ralvidor.EEG9.Dialogs.PlayList
{
    public partial class PlayListEditorControl : UserControl
    {
        #region Private Members

        /// <summary>
        /// Owner form handed to the grid editor when it is created.
        /// </summary>
        private Form OwnerForm;
        private PlaylistGridEditor PlayListEditor;
        /// <summary>
        /// ID of the last element added by AddFiles, or -1 when a batch had no valid file.
        /// </summary>
        private int SelectedID;
        /// <summary>
        /// Passed to GetSelectedElements when the audio player's file list is built.
        /// </summary>
        private bool EnlistSelectedTracksOnly = true;
        /// <summary>
        /// While true, OnGridChanged ignores every notification from the editor.
        /// </summary>
        private bool ControlsUpdating = false;

        // атомарная переменная
        private volatile bool switchinprogress = false;
        
        /// <summary>
        /// False for service playlists and when no item is loaded; every button's enabled state is
        /// ANDed with it.
        /// </summary>
        private bool EditAllowed = true;

        #endregion

        #region Constructor

        /// <summary>
        /// The grid editor must be built after InitializeComponent, because it wraps dgvPlaylist,
        /// which InitializeComponent creates.
        /// </summary>
        public PlayListEditorControl(Form Owner)
        {
            this.OwnerForm = Owner;

            InitializeComponent();
 
            CreateGridPlaylistEditor();

            this.buttonAddFolder.Visible = false;
            this.buttonShuffle.Visible = true;
        }

        #endregion

        #region Public 

        /// <summary>
        /// Lets other code in the assembly reach the grid editor directly, as UpdateTrack does.
        /// </summary>
        internal PlaylistGridEditor Editor
        {
            get { return this.PlayListEditor; }
        }

        /// <summary>
        /// Binds a new editor to dgvPlaylist and subscribes OnGridChanged, so grid edits drive the
        /// layout and button updates.
        /// </summary>
        public void CreateGridPlaylistEditor()
        {          
            var f = OwnerForm;  
            this.PlayListEditor = new PlaylistGridEditor(this.dgvPlaylist, f);                     
            this.PlayListEditor.CreateBinding();
            this.PlayListEditor.EventGridChanged += OnGridChanged;
        }

        /// <summary>
        /// Chooses the dialog title and filter, the stored folder, the FilePlayList built in
        /// UpdateLayout and whether the audio player or the image viewer is refreshed.
        /// </summary>
        public PlayListType ListType { get; private set; }
        public void Setup(PlayListType ListType)
        {            
            this.ListType = ListType;             
        }

        /// <summary>
        /// Empties the grid but leaves the editor in place, so the control can still be reused.
        /// </summary>
        public void Destroy()
        {
            if (this.PlayListEditor != null)
            {
                this.PlayListEditor.Clear();
            }
        }

        /// <summary>
        /// Rejects an element whose path is null, empty or whitespace. Otherwise it fills in the
        /// derived fields, for example "C:\Music\a.mp3" gives the compact name "a.mp3". It needs
        /// CurrentPlayList to be set for CalculateID.
        /// </summary>
        private bool ValidateElement(FilePlayListElement elem)
        {
            if (string.IsNullOrWhiteSpace(elem.FullFileName))
            {
                return false;
            }

            elem.CompactFileName = Path.GetFileName(elem.FullFileName);
            elem.Error = 0;
            CurrentPlayList.CalculateID(elem);
            return true;
        }

        public void Localize()
        {
            this.buttonAdd.ScreenTip.Text = Strings.PlayListDlg_buttonAddFile_Tip;
            this.buttonClone.ScreenTip.Text = Strings.PlayListDlg_buttonCopyFile_Tip;
            this.buttonDelete.ScreenTip.Text = Strings.PlayListDlg_buttonDeleteFile_Tip;
            this.buttonDeleteAll.ScreenTip.Text = Strings.PlayListDlg_buttonDeleteAll_Tip;
            this.buttonUp.ScreenTip.Text = Strings.PlayListDlg_buttonUp_Tip;
            this.buttonDown.ScreenTip.Text = Strings.PlayListDlg_buttonDown_Tip;
            buttonShuffle.ScreenTip.Text = Strings.PlayListDlg_buttonShuffle_Tip;
            // The DeleteAll tip is assigned twice with the same string.
            this.buttonDeleteAll.ScreenTip.Text = Strings.PlayListDlg_buttonDeleteAll_Tip;

            if (this.PlayListEditor!=null)
            {
                this.PlayListEditor.Localize();
            }
        }

        public void ResizeControls()
        {
        }

        /// <summary>
        /// Builds one grid object per valid file and inserts the batch at the current grid position
        /// in one call. Invalid paths are skipped. The local SelectedID ends as the ID of the last
        /// valid file, so files {"", "a.mp3", "b.mp3"} give b.mp3's ID, and no valid files give -1.
        /// </summary>
        private void AddFiles(string[] files)
        {
            if (files == null)
            {
                return; 
            }

            List<PlaylistGridObject> objects = new List<PlaylistGridObject>();

            int SelectedID = -1;
            foreach (var file in files)
            {
                var elem = CurrentPlayList.CreateNewElement_(file);

                if (this.ValidateElement(elem))
                {
                    var obj = this.PlayListEditor.GetDefaultObject(elem);
                    objects.Add(obj);
                    SelectedID = elem.ID;
                }
            }

            // Runs even when the list is empty.
            this.PlayListEditor.AddObjectsAtCurrent(objects);
            this.SelectedID = SelectedID;
        }

        private void AddFiles(List<FileInfo> list, int StartIndex)
        {
        }

        private void AddFilesFromFolder(int StartIndex)
        {
        }

        #endregion


        #region Event Handlers

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            var dlg = new OpenFileDialog();

            // Only Audio, Image and Movie get a specific title; other types keep the dialog
            // default.
            if (this.ListType == PlayListType.Audio)
                dlg.Title = Strings.Biofeedback_SettingsDlg_SoundOpen_Title;
            else if (this.ListType == PlayListType.Image)
                dlg.Title = Strings.Biofeedback_SettingsDlg_PictureOpen_Title;
            else if (this.ListType == PlayListType.Movie)
                dlg.Title = Strings.Biofeedback_SettingsDlg_VideoOpen_Title;

            dlg.InitialDirectory = Config.Data.PathPar.GetPlayListPath(this.ListType);
            string searchpattern = FilePlayListParameters.GetSearchPattern(this.ListType);

            // The first filter entry lists the supported extensions built from the type's search
            // pattern; the second lets any file be chosen.
            dlg.Filter = string.Format("{0} {1}|{2} (*.*)|*.*", CommonStrings.Common_AllSupportedFiles_Mask,
                FilePlayListParameters.GetFileFilter(searchpattern), CommonStrings.Common_AllFiles_Mask);
            dlg.Multiselect = true;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    this.AddFiles(dlg.FileNames);

                    if (dlg.FileNames.Length > 0)
                    {
                        // Stores the folder of the first chosen file as the next starting folder
                        // for this list type.
                        Config.Data.PathPar.SetPlayListPath(this.ListType, dlg.FileNames[0].ExtractPath(true));
                    }
                }
                finally
                {
                    // The cursor is restored even if adding throws. The layout and button refresh
                    // after the try block run only when adding succeeded.
                    Cursor.Current = Cursors.Default;
                }

                this.UpdateLayout(UpdateLayoutMode.UpdateAll);
                this.UpdateButtons();
            }
        }

        private void buttonClone_Click(object sender, EventArgs e)
        {
            this.PlayListEditor.DuplicateSelectedRows();
        }

        private void buttonAddFolder_Click(object sender, EventArgs e)
        {

        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            this.PlayListEditor.MoveSelectedUp();
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            this.PlayListEditor.MoveSelectedDown();
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            this.PlayListEditor.DeleteAllSelected();
        }

        private void buttonDeleteAll_Click(object sender, EventArgs e)
        {
            this.PlayListEditor.Clear();     
        }

        private void buttonShuffle_Click(object sender, EventArgs e)
        {
            this.PlayListEditor.Shuffle();
        }

        /// <summary>
        /// Copies the grid's current contents into the given library item through the editor.
        /// </summary>
        public void Extract(LibraryItem item)
        {
            this.PlayListEditor.Extract(item, 0);
        }

        #endregion

        public FilePlayList CurrentPlayList { get; private set; }

        /// <summary>
        /// The editor is loaded first. Then a non-null item becomes CurrentPlayList, and a service
        /// playlist makes the list read-only. The buttons are not refreshed here, so UpdateButtons
        /// must follow for EditAllowed to take effect.
        /// </summary>
        public void LoadLibraryItem(LibraryItem Item, GridEditor.GridEditMode EditMode)
        {
            this.PlayListEditor.Load(Item, EditMode);
            if (Item != null)
            {
                CurrentPlayList = Item as FilePlayList;
                EditAllowed = !CurrentPlayList.IsService;
            }
            else
            {
                CurrentPlayList = null;
                EditAllowed = false;
            }
        }

        public void CommitEditing()
        {
            if (this.PlayListEditor!=null)
            {
                this.PlayListEditor.CommitEditing();
            }
        }

        /// <summary>
        /// Maps the kind of change to work. Row and Header changes refresh the preview and the
        /// buttons. Interactive changes also update highlights and repaint. Cell changes repaint,
        /// and edits to the Preview, Name, Path or ID columns also refresh the preview and
        /// highlights.
        /// </summary>
        private void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            if (this.ControlsUpdating)
            {
                return;
            }

            // Starts with no flags, so a change that matches no branch leads to no layout work.
            UpdateLayoutMode mode = 0;
            bool buttons = false;
            bool invalidate = false;

            if (e.Level == GlobalGridChangeLevel.Row)
            {
                mode |= UpdateLayoutMode.UpdatePreview;
                buttons = true;

            }

            // Row, Header and Cell use exact equality, while Interactive is tested as a bit, so a
            // level that combines Interactive with another bit only reaches the Interactive
            // branch.
            if (e.Level == GlobalGridChangeLevel.Header)
            {
                mode |= UpdateLayoutMode.UpdatePreview;
                buttons = true;
            }

            if ((e.Level & GlobalGridChangeLevel.Interactive) > 0)
            {
                mode |= UpdateLayoutMode.UpdatePreview;  
                mode |= UpdateLayoutMode.UpdateMainLabel;
                invalidate = true;
                buttons = true;
            }

            if (e.Level == GlobalGridChangeLevel.Cell)
            {
                invalidate = true;

                switch (e.ColumnType)
                {
                    case GridEditorColumnType.Preview:
                        mode |= UpdateLayoutMode.UpdatePreview;
                        mode |= UpdateLayoutMode.UpdateMainLabel;
                        break;

                    case GridEditorColumnType.Name:
                    case GridEditorColumnType.Path:
                    case GridEditorColumnType.ID:
                        mode |= UpdateLayoutMode.UpdatePreview;
                        mode |= UpdateLayoutMode.UpdateMainLabel;
                        break;

                }

            }

            this.UpdateLayout(mode);

            if (invalidate)
            {
                this.PlayListEditor.Grid.Invalidate();
            }

            if (buttons)
            {
                UpdateButtons();
            }
        }

        /// <summary>
        /// When the editor or grid is missing, every button is disabled. Otherwise each button
        /// needs both the editor's permission and EditAllowed. Delete All and Shuffle follow
        /// RemoveEnabled, like Delete.
        /// </summary>
        public void UpdateButtons()
        {
            bool SetNotRegular = true;
            if (PlayListEditor != null && dgvPlaylist != null)
            {
                this.buttonAdd.Enabled =  this.PlayListEditor.AddEnabled && this.EditAllowed;
                this.buttonAddFolder.Enabled = PlayListEditor.AddEnabled && this.EditAllowed;
                this.buttonClone.Enabled = PlayListEditor.CopyEnabled && this.EditAllowed;
                this.buttonDelete.Enabled = PlayListEditor.RemoveEnabled && this.EditAllowed;
                this.buttonDeleteAll.Enabled = PlayListEditor.RemoveEnabled && this.EditAllowed;
                this.buttonUp.Enabled = PlayListEditor.MoveUpEnabled && this.EditAllowed;
                this.buttonDown.Enabled = PlayListEditor.MoveDownEnabled && this.EditAllowed;
                this.buttonShuffle.Enabled = PlayListEditor.RemoveEnabled && this.EditAllowed;

                SetNotRegular = false;
            }

            if (SetNotRegular)
            {
                this.buttonAdd.Enabled = false;
                this.buttonAddFolder.Enabled = false;
                this.buttonClone.Enabled = false;
                this.buttonDelete.Enabled = false;
                this.buttonDeleteAll.Enabled = false;
                this.buttonUp.Enabled = false;
                this.buttonDown.Enabled = false;
                this.buttonShuffle.Enabled = false;
            }
        }

        /// <summary>
        /// Pushes a track's measured duration into the grid, then updates highlights and repaints
        /// so the new value shows.
        /// </summary>
        public void UpdateTrack(string trackFileName, decimal TotalMilliseconds)
        {
            this.Editor.UpdateTrack(trackFileName, TotalMilliseconds);
            this.UpdateLayout(UpdateLayoutMode.UpdateMainLabel);
            this.PlayListEditor.Grid.Invalidate();
        }

        /// <summary>
        /// None returns at once. The UpdateMainLabel flag updates the row highlights. UpdatePreview
        /// or EnsureGalleryView refreshes the audio player or image viewer for the matching list
        /// type, if one is attached. Movie lists get no preview update.
        /// </summary>
        public void UpdateLayout(UpdateLayoutMode Mode)
        {
            if (Mode == UpdateLayoutMode.None)
            {
                return;
            }

            FilePlayList temp = new FilePlayList(this.ListType);
            this.PlayListEditor.Extract(temp, 0);

            if ((Mode & UpdateLayoutMode.UpdateMainLabel) > 0)
            {
                this.PlayListEditor.UpdateAllHighlights();
            }

            if ((Mode & (UpdateLayoutMode.UpdatePreview | UpdateLayoutMode.EnsureGalleryView)) > 0)
            {
                if (this.ListType == PlayListType.Audio)
                {
                    if (this.playerControl != null)
                    {
                        UpdateAudioPlayList();
                    }

                }
                else if (this.ListType == PlayListType.Image)
                {
                    if (viewerControl != null)
                    {
                        UpdatePicturePlayList();
                    }
                }
            }
        }

        /// <summary>
        /// A call that finds switchinprogress already set returns at once. The player's list is
        /// replaced only when it differs from the current selection, so the track that is playing
        /// is not restarted. An empty selection clears the player.
        /// </summary>
        private void UpdateAudioPlayList()
        {
            try
            {
                if (switchinprogress)
                {
                    return;
                }
                switchinprogress = true;

                // это нужно для того, чтобы не переключать плей-лист при повторном добавлении трека
                // однако для корректной работы требуется: список проиграет до конца - переконвертируется, и плеер его не переложит
                var lst = PlayListEditor.GetSelectedElements(this.EnlistSelectedTracksOnly);
                if (lst != null && lst.Count > 0)
                {
                    bool sameplaylist = false;
                    var mp = playerControl.GetMediaPlayerDispatcher();

                    if (mp != null)
                    {
                        sameplaylist = mp.TheSameListAs(lst);
                    }
                    if (!sameplaylist)
                    {
                        playerControl.SetFileList(lst);
                    }
                }
                else
                {
                    playerControl.SetFileList(null);
                }
            }
            finally
            {
                switchinprogress = false;
            }
        }

        /// <summary>
        /// Shows the first selected element's file in the viewer. An empty selection passes null to
        /// SetFile.
        /// </summary>
        private void UpdatePicturePlayList()
        {
            string _fileName = null;

            var lst = PlayListEditor.GetSelectedElements(true);
            if (lst != null && lst.Count > 0)
            {
                var filelst = new List<string>();
                foreach (var item in lst)
                {
                    filelst.Add(item.FullFileName);
                }
                if (filelst != null && filelst[0] != null)
                {
                    _fileName = filelst[0];
                }
            }
            viewerControl.SetFile(_fileName);
        }

        /// <summary>
        /// Set from outside; while null, audio previews are skipped.
        /// </summary>
        public PlayerControl playerControl;
        /// <summary>
        /// Set from outside; while null, image previews are skipped.
        /// </summary>
        public ViewerControl viewerControl;
    }
    
}
