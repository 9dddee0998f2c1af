/*
 * Shows a single picture or a sequence of pictures as a presenter background. CheckStageConditions
 * decides whether to reset and calls Init, which takes over the current file list through
 * InitViewer. It then loads a picture through RebuildBitmap, which also advances the list index.
 * While the stage is Valid and the list holds more than one file, a Windows Forms timer calls
 * RebuildBitmap at the play list's wait interval and asks the presenter to repaint. Draw paints
 * the loaded bitmap with black bars around it, or fills the area with a colour chosen from the
 * stage condition and, in shadow colour mode, from the mode value itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.CommonData.PlayList;



namespace Ralvidor.EEG9.BioFeedback
{
    internal class MediaPictureSwitcher : MediaSwitcherBase
    {
        /// <summary>
        /// The top byte of the mode value selects a mode family; ShadowColorPictureMode in that
        /// byte means the lower 24 bits carry an RGB colour.
        /// </summary>
        private const int PictureModeMask = unchecked((int)0xFF000000);
        private const int ShadowColorPictureMode = 0x08000000;

        private PresenterPlayListCustomizationMode _pictureMode;
        /// <summary>
        /// True when InitViewer last ended with OK; CheckFactor stores a factor only while it is
        /// set.
        /// </summary>
        private bool active;

        /// <summary>
        /// The list in use, replaced only on a reset. InitViewer compares incoming lists against
        /// it, and CheckStageConditions compares its reference before and after Init to detect a
        /// new list.
        /// </summary>
        protected List<String> CurrentMediaFileList;

        /// <summary>
        /// Cleared at the start of every RebuildBitmap and set only when the file at the current
        /// index is loaded or already loaded, so Draw never shows a bitmap from a failed rebuild.
        /// </summary>
        private bool BitmapValidated;

        private Bitmap backgroundBitmap;
        /// <summary>
        /// Name of the file behind backgroundBitmap; when the next file has the same name,
        /// RebuildBitmap skips reloading it.
        /// </summary>
        private string currentBackgroundBitmapFileName;

        /// <summary>
        /// Created on first use and running only while a sequence is active.
        /// </summary>
        private Timer pictureTimer;

        private bool PreloadEnabled = true;

        /// <summary>
        /// Fill colour for the bars and for the no-picture case, chosen again by Draw on each
        /// paint.
        /// </summary>
        private Color backcolor = Color.Black;

        public MediaPictureSwitcher(BioFeedbackManager bfbMan, bool RestMode = false) :
            base(MediaSwitcherType.Picture, bfbMan, RestMode)
        {
            this.RestMode = RestMode;
        }



        /// <summary>
        /// Frees the bitmap and the timer before the base clears the manager reference.
        /// </summary>
        public override void Destroy()
        {
            GraphicUtility.DestroyBitmapDelicate(ref backgroundBitmap);
            backgroundBitmap = null;
            currentBackgroundBitmapFileName = null;

            DestroyTimer();

            base.Destroy();
        }
        

        /// <summary>
        /// Only LibraryFile, File and AutomaticBackground need a bitmap; for other modes
        /// RebuildBitmap reports success without loading anything.
        /// </summary>
        private bool PictureModeRequiresBitmap
        {
            get
            {
                PresenterPlayListCustomizationMode mode = _pictureMode;

                if (mode == PresenterPlayListCustomizationMode.LibraryFile ||
                    mode == PresenterPlayListCustomizationMode.File ||
                    mode == PresenterPlayListCustomizationMode.AutomaticBackground)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Always returns true; whether InitViewer succeeded is kept in active. With autoplay the
        /// current picture is loaded at once and the index moves on.
        /// </summary>
        public override bool Init(bool AutoPlayEnabled, bool ResetEnabled)
        {
            List<String> FileNames = null;
            if (playListPars != null)
            {
                FileNames = playListPars.GetFileNameList(RestMode);
            }

            // The mode is cached because Draw and PictureModeRequiresBitmap read it between Init
            // calls.
            _pictureMode = playListPars.Mode;

            bool active_new = false;

            if (InitViewer(FileNames, ResetEnabled))
            {
                active_new = true;
            }

            active = active_new;

            if (AutoPlayEnabled)
            {
                RebuildBitmap(true);
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the error code ends up OK.
        /// </summary>
        private bool InitViewer(List<String> FileNames, bool ResetEnabled)
        {
            // With no forced reset, a list that differs from the one in use still causes a reset.
            // An equal list keeps both the list and the index, so a running sequence continues.
            bool Reset = ResetEnabled;
            if (!Reset)
            {
                List<string> CurrentMediaFileListCopy = CurrentMediaFileList;
                bool listsAreTheSame = CommonProc.AreTheSame(FileNames, CurrentMediaFileListCopy);
                if (!listsAreTheSame)
                {
                    Reset = true;
                }
            }

            if (Reset)
            {
                // The list is dropped before the early returns below. A disabled, uninvolved or
                // shadow colour presenter is therefore left with no list after a reset, and
                // UpdateTimerState stops the timer.
                CurrentMediaFileList = null;
            }

            // Example: a mode value whose top byte is 0x08, such as 0x08336699, counts as shadow
            // colour mode.
            bool ShadowMode = (((int)playListPars.Mode & PictureModeMask) == ShadowColorPictureMode);

            if (playListPars.Mode == PresenterPlayListCustomizationMode.Disabled ||
                Involved == false || ShadowMode)
            {
                return SetErrorCode(PresenterErrorCode.OK);
            }

            // A missing or empty list is an error only for modes that reach this point; the cases
            // above have already returned OK.
            if (((FileNames == null) || (FileNames.Count == 0)))
            {
                return SetErrorCode(PresenterErrorCode.PictureFileListEmpty);
            }

            if (Reset)
            {
                // A new list always starts at its first picture.
                CurrentMediaFileList = FileNames;
                CurrentMediaFileIndex = 0;
            }

            return SetErrorCode(PresenterErrorCode.OK);
        }


        /// <summary>
        /// A reset comes from the caller, from a change of involvement, or from a move into or out
        /// of Off.
        /// </summary>
        public override void CheckStageConditions(PresenterStageCondition newStageCondition,
            bool NewInvolved, bool ForcedResetEnabled)
        {
            if (playListPars == null)
            {
                return;
            }

            bool Reset = ForcedResetEnabled;

            if (NewInvolved != Involved)
            {
                Involved = NewInvolved;
                Reset = true;
            }

            bool stageCondInvolvedChange = false;
            // Records any change of condition, not only to or from Off, so moving from Invalid to
            // Valid still loads a picture below.
            bool stageChanged = (newStageCondition != StageCondition);
            if (newStageCondition != StageCondition)
            {
                if (newStageCondition == PresenterStageCondition.Off || StageCondition == PresenterStageCondition.Off)
                {
                    Reset = true;
                }

                if (StageCondition == PresenterStageCondition.Off && newStageCondition != PresenterStageCondition.Off)
                {
                    stageCondInvolvedChange = true;
                }

                StageCondition = newStageCondition;
            }

            // Init runs on every call while the stage is Valid; a picture is loaded and the index
            // moved on only after a reset, a stage change or a new file list.
            if (StageCondition == PresenterStageCondition.Valid || stageCondInvolvedChange)
            {
                bool AutoplayEnabled = (StageCondition == PresenterStageCondition.Valid);
                List<String> previousList = CurrentMediaFileList;
                // Init is called without autoplay so that the picture is rebuilt at most once,
                // under the condition checked next.
                Init(false, Reset);
                if (AutoplayEnabled && (Reset || stageChanged || previousList != CurrentMediaFileList))
                {
                    RebuildBitmap(true);
                }
            }

            // The factor is only stored, and only while active; pictures do not react to it.
            CheckFactor(this.Factor);

            // The timer follows the stage condition and list length after every check.
            UpdateTimerState();
        }

        public override void CheckFactor(float Factor)
        {
            if (active)
            {
                this.Factor = Factor;
            }
        }



        /// <summary>
        /// Loads the file at CurrentMediaFileIndex and, when asked, then moves the index to the
        /// next file with wrap-around, so each call shows one picture and prepares the next.
        /// Returns true only if the error code ends up OK.
        /// </summary>
        private bool RebuildBitmap(bool SwitchToNextEnabled)
        {
            BitmapValidated = false;

            if (!PictureModeRequiresBitmap)
            {
                return true;
            }

            if (!Involved)          // Picture can be in "full black" mode.  That it is nonactive.
            {
                return true;
            }

            if (CurrentMediaFileList == null ||
                CurrentMediaFileList.Count == 0)
            {
                return SetErrorCode(PresenterErrorCode.PictureFileListEmpty);
            }

            string bmpFileName = null;
            // An index outside the list leaves bmpFileName null, which is handled below.
            if (CurrentMediaFileIndex >= 0 &&
                CurrentMediaFileIndex < CurrentMediaFileList.Count)
            {
                bmpFileName = CurrentMediaFileList[CurrentMediaFileIndex];
            }

            string nextBmpFileName = null;
            if (SwitchToNextEnabled)
            {
                // Example: with three files and index 2, the picture at index 2 is loaded and the
                // index wraps to 0 for the next call.
                CurrentMediaFileIndex++;
                if (CurrentMediaFileIndex >= CurrentMediaFileList.Count)
                {
                    CurrentMediaFileIndex = 0;
                }

                int normalizedIndex = CurrentMediaFileIndex % CurrentMediaFileList.Count;
                nextBmpFileName = CurrentMediaFileList[normalizedIndex];
            }

            if (!string.IsNullOrEmpty(bmpFileName))
            {
                if (File.Exists(bmpFileName))
                {
                    // A different file replaces the old bitmap, which is destroyed first. If
                    // loading then fails, backgroundBitmap stays null and BitmapValidated stays
                    // false, so Draw falls back to a plain fill.
                    if (currentBackgroundBitmapFileName != bmpFileName)
                    {
                        GraphicUtility.DestroyBitmapDelicate(ref backgroundBitmap);
                        backgroundBitmap = null;
                        currentBackgroundBitmapFileName = null;

                        try
                        {
                            backgroundBitmap = new Bitmap(bmpFileName);
                            currentBackgroundBitmapFileName = bmpFileName;
                            BitmapValidated = true;
                        }
                        catch (Exception ex)
                        {
                            return SetErrorCode(PresenterErrorCode.PictureFileLoadError, bmpFileName);
                        }
                    }
                    else
                    {
                        BitmapValidated = true;
                    }
                }
                else
                {
                    return SetErrorCode(PresenterErrorCode.PictureFileDoesNotExists, bmpFileName);
                }
            }
            else
            {
                // A missing name is an error only in AutomaticBackground mode; in other modes the
                // method ends with OK but no validated bitmap.
                if (playListPars.Mode == PresenterPlayListCustomizationMode.AutomaticBackground)
                {
                    return SetErrorCode(PresenterErrorCode.PictureFileNotSelected, bmpFileName);
                }
            }

            return SetErrorCode(PresenterErrorCode.OK);
        }

        /// <summary>
        /// Creates the timer on first use and refreshes its interval on every call.
        /// </summary>
        private void StartPictureTimer()
        {
            if (pictureTimer == null)
            {
                pictureTimer = new Timer();
                pictureTimer.Tick += new System.EventHandler(OnPictureTimer_Tick);
            }

            if (playListPars != null &&
                playListPars.CustomPlayList_ != null)
            {
                // The timer counts milliseconds, so WaitInterval is multiplied by 1000: a value of
                // 5 gives 5000 ms. CustomPlayList_ is set only in LibraryFile mode, so in other
                // modes the timer keeps whatever interval it already had.
                pictureTimer.Interval = playListPars.CustomPlayList_.WaitInterval * 1000;
            }

            if (!pictureTimer.Enabled)
            {
                pictureTimer.Start();
            }
        }

        private void StopPictureTimer()
        {
            if (pictureTimer != null &&
                pictureTimer.Enabled)
            {
                pictureTimer.Stop();
            }
        }

        /// <summary>
        /// Removing a newly created delegate works because delegates with the same target and
        /// method compare equal.
        /// </summary>
        private void DestroyTimer()
        {
            if (pictureTimer != null)
            {
                pictureTimer.Tick -= new System.EventHandler(OnPictureTimer_Tick);
                pictureTimer.Dispose();
                pictureTimer = null;
            }
        }

        /// <summary>
        /// Each tick shows the prepared picture, advances the index, and then repaints the current
        /// presenter.
        /// </summary>
        private void OnPictureTimer_Tick(object sender, EventArgs e)
        {
            RebuildBitmap(true);

            if (bfbMan != null && bfbMan.CurrentPresenter != null)
            {
                bfbMan.CurrentPresenter.RenderAndUpdateParentContainer();
            }
        }

        /// <summary>
        /// A sequence runs only while the stage is Valid and the list has at least two files; a
        /// single picture needs no timer.
        /// </summary>
        private void UpdateTimerState()
        {
            bool PictureSequenceActive = (false);

            if (StageCondition == PresenterStageCondition.Valid &&
                CurrentMediaFileList != null)
            {
                if (CurrentMediaFileList.Count > 1)
                {
                    // Sequence picture mode
                    PictureSequenceActive = true;
                }
            }

            if (PictureSequenceActive)
            {
                StartPictureTimer();
            }
            else
            {
                StopPictureTimer();
            }
        }

        /// <summary>
        /// Without a bitmap, the whole client rectangle is returned; otherwise the bitmap size is
        /// fitted into the client size with its aspect ratio kept.
        /// </summary>
        private Rectangle GetDestinationRectangle(Rectangle clientRect)
        {
            Rectangle dstRect = clientRect;

            if (backgroundBitmap != null)
            {
                Size backgroundBitmapSize = new Size(backgroundBitmap.Width, backgroundBitmap.Height);
                {
                    bool preserveAspectRatio = true;
                    dstRect = CommonData.GraphicUtility.AspectRatioResize(clientRect.Size,
                        backgroundBitmapSize, preserveAspectRatio);
                }
            }

            return dstRect;
        }

        /// <summary>
        /// A bitmap 20 pixels or smaller in either dimension is not drawn: a 21 by 21 picture is
        /// drawn, but a 20 by 400 one is not.
        /// </summary>
        private bool DrawBitmapEnabled
        {
            get
            {
                return (StageCondition == PresenterStageCondition.Valid && BitmapValidated &&
                    backgroundBitmap != null && backgroundBitmap.Width > 20 &&
                    backgroundBitmap.Height > 20);
            }
        }

        /// <summary>
        /// debugMedia is a local switch; when it is true, each filled bar gets a cross drawn
        /// through it.
        /// </summary>
        public override void Draw(Graphics g, Rectangle clientrect)
        {
            bool debugMedia = false;

            Rectangle dstRect = GetDestinationRectangle(clientrect);

            if (DrawBitmapEnabled)
            {
                backcolor = Color.Black;

                g.DrawImage(backgroundBitmap, dstRect);

                Rectangle borderR;
                using (SolidBrush bcbr = new SolidBrush(backcolor))
                {

                    // A destination that starts at the top means the picture fills the height, so
                    // the bars go left and right. For an 800-pixel-wide client and a destination
                    // from 100 to 700, both bars are 100 pixels wide.
                    if (dstRect.Top == 0)
                    {
                        borderR = new Rectangle(0, 0, dstRect.Left, dstRect.Height);
                        if (borderR.Width > 0 && borderR.Height > 0)
                        {
                            g.FillRectangle(bcbr, borderR);

                            if (debugMedia)
                            {
                                g.DrawLine(Pens.Black, borderR.Left, borderR.Top, borderR.Right, borderR.Bottom);
                                g.DrawLine(Pens.Black, borderR.Left, borderR.Bottom, borderR.Right, borderR.Top);
                            }
                        }

                        borderR = new Rectangle(dstRect.Right, 0, clientrect.Width - dstRect.Right, dstRect.Height);
                        if (borderR.Width > 0 && borderR.Height > 0)
                        {
                            g.FillRectangle(bcbr, borderR);

                            if (debugMedia)
                            {
                                g.DrawLine(Pens.Black, borderR.Left, borderR.Top, borderR.Right, borderR.Bottom);
                                g.DrawLine(Pens.Black, borderR.Left, borderR.Bottom, borderR.Right, borderR.Top);
                            }
                        }
                    }
                    else
                    {
                        // Vertical up
                        borderR = new Rectangle(0, 0, dstRect.Width, dstRect.Top);
                        if (borderR.Width > 0 && borderR.Height > 0)
                        {
                            g.FillRectangle(bcbr, borderR);

                            if (debugMedia)
                            {
                                g.DrawLine(Pens.Black, borderR.Left, borderR.Top, borderR.Right, borderR.Bottom);
                                g.DrawLine(Pens.Black, borderR.Left, borderR.Bottom, borderR.Right, borderR.Top);
                            }
                        }

                        // The lower bar runs from the destination's bottom edge down to the client
                        // height.
                        borderR = new Rectangle(clientrect.Left, dstRect.Bottom, dstRect.Width, clientrect.Height - dstRect.Bottom);
                        if (borderR.Width > 0 && borderR.Height > 0)
                        {
                            g.FillRectangle(bcbr, borderR);

                            if (debugMedia)
                            {
                                g.DrawLine(Pens.Black, borderR.Left, borderR.Top, borderR.Right, borderR.Bottom);
                                g.DrawLine(Pens.Black, borderR.Left, borderR.Bottom, borderR.Right, borderR.Top);
                            }
                        }
                    }
                }

            }
            else // NOT DrawBitmapEnabled
            {
                // With no drawable bitmap, the whole area is filled with a single colour chosen by
                // stage condition.
                if (StageCondition == PresenterStageCondition.Valid)
                {
                    // In shadow colour mode, the low 24 bits of the mode become the colour and the
                    // alpha is forced to 255: 0x08336699 gives opaque RGB 0x336699.
                    if (((int)_pictureMode & PictureModeMask) == ShadowColorPictureMode)
                    {
                        // Bug - в ColourConverter неправильная инициализация A компонента
                        // Пока она не исправлена, явная обработка
                        backcolor = Color.FromArgb(
                            (((int)_pictureMode) & 0x00FFFFFF) | unchecked((int)0xFF000000));
                    }
                    else
                    {
                        backcolor = Color.Black;
                    }
                }
                else if (StageCondition == PresenterStageCondition.Blank)
                {
                    backcolor = Color.FromArgb(255, 0, 0, 0);
                }
                else
                {
                    backcolor = Color.FromArgb(255, 252, 31, 46);      // Error state on
                }

                using (SolidBrush bcbr = new SolidBrush(backcolor))
                {
                    g.FillRectangle(bcbr, clientrect);
                }
            }
        }
    }
}
