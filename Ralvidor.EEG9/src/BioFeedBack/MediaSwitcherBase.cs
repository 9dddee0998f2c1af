/*
 * Holds the state and helpers shared by the media switchers: the error code and message, play list
 * parameters, stage condition, involvement, and the factor and its mode. Subclasses override Init,
 * CheckStageConditions, CheckFactor and Draw; the base versions only store the factor or do
 * nothing. The subclasses shown return early from CheckStageConditions while no play list
 * parameters are set, so SetFileList has to be called first.
 */
using System;
using System.Drawing;
using Ralvidor.CommonData;
using Ralvidor.Media.Player;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9.BioFeedback
{
    internal class MediaSwitcherBase
    {
        protected PresenterErrorCode errorCode;
        public PresenterErrorCode ErrorCode
        {
            get
            {
                return errorCode;
            }
        }

        public string errorMessage_ { get; protected set; }

        /// <summary>
        /// Returns true only for OK, so callers can write return SetErrorCode(...) to report
        /// success. The message is overwritten each time and becomes null when none is given.
        /// </summary>
        public virtual bool SetErrorCode(PresenterErrorCode errorCode, string errorMessage = null)
        {
            this.errorCode = errorCode;
            this.errorMessage_ = errorMessage;

            return (this.errorCode == PresenterErrorCode.OK);
        }

        /// <summary>
        /// Translates the four list errors into the presenter code for this switcher's type:
        /// MediaListEmpty gives AudioFileListEmpty for audio and PictureFileListEmpty for pictures.
        /// Every other code, and any other switcher type, gives OK.
        /// </summary>
        public virtual PresenterErrorCode ConvertMediaErrorCodeToPresenterExtendedErrorCode(MediaFileErrorCode MediaErrorCode)
        {
            switch (SwitcherType)
            {
                case MediaSwitcherType.Audio:
                    switch (MediaErrorCode)
                    {
                        case MediaFileErrorCode.MediaListDoesNotExists:
                            return PresenterErrorCode.AudioFileDoesNotExists;

                        case MediaFileErrorCode.MediaListEmpty:
                            return PresenterErrorCode.AudioFileListEmpty;

                        case MediaFileErrorCode.MediaListLoadError:
                            return PresenterErrorCode.AudioFileLoadError;

                        case MediaFileErrorCode.MediaListNotSelected:
                            return PresenterErrorCode.AudioFileNotSelected;
                    }
                    break;
                case MediaSwitcherType.Picture:
                    switch (MediaErrorCode)
                    {
                        case MediaFileErrorCode.MediaListDoesNotExists:
                            return PresenterErrorCode.PictureFileDoesNotExists;

                        case MediaFileErrorCode.MediaListEmpty:
                            return PresenterErrorCode.PictureFileListEmpty;

                        case MediaFileErrorCode.MediaListLoadError:
                            return PresenterErrorCode.PictureFileLoadError;

                        case MediaFileErrorCode.MediaListNotSelected:
                            return PresenterErrorCode.PictureFileNotSelected;
                    }
                    break;
                case MediaSwitcherType.Video:
                    switch (MediaErrorCode)
                    {
                        case MediaFileErrorCode.MediaListDoesNotExists:
                            return PresenterErrorCode.VideoFileDoesNotExists;

                        case MediaFileErrorCode.MediaListEmpty:
                            return PresenterErrorCode.VideoFileListEmpty;

                        case MediaFileErrorCode.MediaListLoadError:
                            return PresenterErrorCode.VideoFileLoadError;

                        case MediaFileErrorCode.MediaListNotSelected:
                            return PresenterErrorCode.VideoFileNotSelected;
                    }
                    break;
            }

            return PresenterErrorCode.OK;
        }

        public MediaSwitcherType SwitcherType { get; private set; }

        protected bool DebugSwitcher = true;

        /// <summary>
        /// Stays -1 until set; among the switchers shown, only the audio switcher reads it, in
        /// Effect mode.
        /// </summary>
        public Int32 EffectID { get; set; } = -1;

        /// <summary>
        /// Position in the picture list; MediaPictureSwitcher sets it to 0 for a new list and
        /// advances it once per picture shown.
        /// </summary>
        protected int CurrentMediaFileIndex;
        protected BioFeedbackManager bfbMan;

        protected bool RestMode;
        /// <summary>
        /// Starts true; the switchers shown change it only in CheckStageConditions, and each change
        /// forces a reset.
        /// </summary>
        protected bool Involved = true;
        protected FilePlayListParameters playListPars;

        
        public MediaSwitcherBase(MediaSwitcherType SwitcherType, BioFeedbackManager bfbMan, bool RestMode)
        {
            this.SwitcherType = SwitcherType;
            this.RestMode = RestMode;
            this.bfbMan = bfbMan;
        }

        public virtual void Destroy()
        {
            bfbMan = null;
        }

        /// <summary>
        /// Keeps the object returned by Clone rather than the caller's instance. In LibraryFile
        /// mode, the custom play list is looked up in the program's library by file name; otherwise
        /// it is cleared. Passing null drops the parameters entirely.
        /// </summary>
        public void SetFileList(FilePlayListParameters playListPars)
        {
            if (playListPars != null)
            {
                this.playListPars = playListPars.Clone() as FilePlayListParameters;

                if (this.playListPars.Mode == PresenterPlayListCustomizationMode.LibraryFile)
                {
                    this.playListPars.CustomPlayList_ = Program.PlayListList.GetLibraryItem_ByFileName(this.playListPars.LibraryItemFileName, false);
                }
                else
                {
                    this.playListPars.CustomPlayList_ = null;
                }
            }
            else
            {
                this.playListPars = null;
            }
        }

        public virtual bool Init(bool AutoPlayEnabled, bool ResetEnabled)
        {
            return true;
        }

        public FactorTreatMode FactorMode { get; set; }

        protected PresenterStageCondition StageCondition { get; set; }

        public float Factor { get; protected set; }
        /// <summary>
        /// The base version only applies the stored factor again.
        /// </summary>
        public virtual void CheckStageConditions(PresenterStageCondition newStageCondition,
            bool NewInvolved, bool ForcedResetEnabled)
        {
            CheckFactor(Factor);
        }

        public virtual void CheckFactor(float Factor)
        {
            this.Factor = Factor;
        }

        public virtual void Draw(Graphics g, Rectangle clientrect)
        {
        }
    }
}
