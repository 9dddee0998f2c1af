using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.EEG9.Media;


namespace Ralvidor.EEG9.BioFeedback
{
    /// <summary>
	/// Базовый класс презентера, оперирующий по одному или нескольким медиа-переключателям.
	/// </summary>
    internal class MediaSwitcherPresenterEx : BasePresenter, IMediaPlayerable
    {
        /// <summary>
		/// Список переключателей.
		/// </summary>
		protected List<MediaSwitcherBase> SwitcherList;

        /// <summary>
        /// Добавить переключатель в список.
        /// </summary>
        /// <param name="switcher">Переключатель.</param>
        protected void AddSwitcher(MediaSwitcherBase switcher)
        {
            // The list is created lazily on the first add, so it stays null for a presenter that
            // never adds a switcher.
            if (SwitcherList == null)
            {
                SwitcherList = new List<MediaSwitcherBase>();
            }
            SwitcherList.Add(switcher);
        }

        /// <summary>
        /// Получить переключатель по его типу.
        /// </summary>
        /// <param name="SwitcherType">Тип переключателя.</param>
        protected MediaSwitcherBase GetSwitcher(MediaSwitcherType SwitcherType)
        {
            // This returns the first switcher of the given type; a second switcher of the same
            // type is never found here.
            if (SwitcherList != null)
            {
                foreach (var i in SwitcherList)
                {
                    if (i.SwitcherType == SwitcherType)
                    {
                        return i;
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// Переопределяется для создания переключателей.
		/// </summary>
        protected virtual void CreateSwitchers()
        {
             // Subclasses override this to build their switchers; the base leaves the list null,
             // and every loop below treats a null list as "no switchers".
             SwitcherList = null;
        }

        /// <summary>
        /// CreateSwitchers is virtual and runs from this constructor, so overrides run before any
        /// subclass constructor body and can rely only on fields set by the base constructor.
        /// </summary>
        public MediaSwitcherPresenterEx(DocumentForm docForm, PresenterDescription Description)
            : base(docForm, Description)
        {
            // Создаем переключатели
            CreateSwitchers();
        }

        /// <summary>
        /// Проверка поддержки стадии процесса БОС.
        /// </summary>
        /// <param name="stageType">Стадия процесса БОС.</param>
        /// <returns>Признак поддержки.</returns>
        public override bool CanSupportStageType(FeedbackProcessStageType stageType)
        {
            // Самая обычная стадия БОС.
            if (stageType == FeedbackProcessStageType.BioFeedback)
            {
				return true;
			}

            // Базовая стадия могла быть замещена стадий "Базовый период";
            if (stageType == FeedbackProcessStageType.Baseline)
            {
                // A baseline stage is judged by the same rule as a relax stage.
                stageType = FeedbackProcessStageType.Relax;
            }

            // Если показ образов отдыха реализован в своем презентере.
            PresenterParametersMediaSwitcher pars = 
                Description.PresenterParameters as PresenterParametersMediaSwitcher;
            // pars is null when Description.PresenterParameters is not a
            // PresenterParametersMediaSwitcher, and then neither stage below is supported.
            if ((stageType == FeedbackProcessStageType.Relax) && (pars != null) && pars.SupportsRest)
            {
                // и если картинки разрешены (для специального случая)
                var restPresenter = docForm.BFBMan.RestPresenter;
                // When rest pictures are supported, this presenter handles the rest stage only if
                // the rest presenter is not itself allowed to show pictures.
                return !restPresenter.ShowPicturesAllowed;
            }

            // Заголовок
            if ((stageType == FeedbackProcessStageType.Title) && (pars != null) && (pars.SupportsTitle))
            {
				return true;
			}

			return false;
        }
        
		/// <summary>
		/// Преобразование режима работы звука.
		/// </summary>
		/// <param name="_AudioMode">Код режима работы звука.</param>
		protected FactorTreatMode AudioModeToFactorTreatMode(AudioControlMode _AudioMode)
		{
			// This maps the sound mode onto the switcher factor mode: Fase gives Effect, None
			// gives Instant, Smooth gives Fade, and any other value gives Ignore.
			switch (_AudioMode)
			{
				case AudioControlMode.Fase:
					return FactorTreatMode.Effect;

				case AudioControlMode.None:
					return FactorTreatMode.Instant;

				case AudioControlMode.Smooth:
					return FactorTreatMode.Fade;

				default:
					return FactorTreatMode.Ignore;
			}
		}

		/// <summary>
		/// Преобразование флажков звукового управления.
		/// </summary>
		protected FactorTreatMode PictureModeToFactorTreatMode()
		{
            // Picture switchers always get Ignore, so their factor is never scaled by volume.
            return FactorTreatMode.Ignore;
		}
        
		/// <summary>
		/// Адаптировать параметры (после изменения в свойствах).
		/// </summary>
        public override void AdoptParameters()
        {
			PresenterParametersMediaSwitcher pars = null;
            if (Description != null)
            {
                // Parameters are validated before they are read, so the switchers receive checked
                // play lists and effect IDs.
                Description.ValidateParameters();

                pars = Description.PresenterParameters as PresenterParametersMediaSwitcher;
            }
            if ((pars != null) && (SwitcherList != null))
            {
				foreach (var i in SwitcherList)
				{
					switch (i.SwitcherType)
					{
						case MediaSwitcherType.Picture:
                            i.SetFileList(pars.PicturePlayList);
							i.FactorMode = PictureModeToFactorTreatMode();
							i.EffectID = pars.PictureEffectID;
							break;

						case MediaSwitcherType.Audio:
							i.SetFileList(pars.AudioPlayList);
							i.FactorMode = AudioModeToFactorTreatMode(pars.AudioMode);
							i.EffectID = pars.AudioEffectID;
							break;

						case MediaSwitcherType.Video:
							// Video switchers take the picture play list, mode and effect, not the
							// audio ones.
							i.SetFileList(pars.PicturePlayList);
							i.FactorMode = PictureModeToFactorTreatMode();
							i.EffectID = pars.PictureEffectID;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Установить презентер.
		/// </summary>
		/// <param name="InitEnabled">Признак инициализации.</param>
		public override void Setup(bool InitEnabled)
		{
			// Setup runs only from the Closed state; a repeated call on an open presenter does
			// nothing, so the switchers are not initialised twice.
			if (State != BioFeedbackPresenterState.Closed)
			{
				return;
			}

            if (SwitcherList != null)
            {
                foreach (var i in SwitcherList)
                {
                    // Switchers are initialised only when InitEnabled is set, but base.Setup runs
                    // either way.
                    if (InitEnabled)
                    {
                        // NOTE: параметр RestMode не используется
                        i.Init(false, true);
                    }
                }
            }

            // Базовый установщик
			base.Setup(InitEnabled);

        }

		/// <summary>
		/// Закрыть презентер.
		/// </summary>
		public override void Close()
		{
            if (SwitcherList != null)
            {
                foreach (var i in SwitcherList)
                {
                    i.Destroy();
                }
            }
            base.Close();
		}

		/// <summary>
		/// Проверка условий стадии БОС.
		/// </summary>
		/// <param name="_presenterstageType">Стадия БОС.</param>
		/// <param name="ForcedResetEnabled">Признак продолжения по мере возможности.</param>
		/// <returns>Условия стадии.</returns>
        public override PresenterStageCondition CheckStageConditions(FeedbackProcessStageType _presenterstageType, bool ForcedResetEnabled)
		{
            // The stage type is stored so that later calls such as LaunchStage can act on the
            // current stage.
            this._presenterstageType = _presenterstageType;
			// Stages other than BioFeedback and Title keep Invalid, which the switchers get as
			// fixed values.
			PresenterStageCondition SwitchCondition = PresenterStageCondition.Invalid;

			// Управляемые параметры переключателей, изменяемые в зависимости от стадии
			// Процесс БОС
            if (_presenterstageType == FeedbackProcessStageType.BioFeedback)
			{
				SwitchCondition = PresenterStageCondition.Valid;
            }
			// Титры
            else if (_presenterstageType == FeedbackProcessStageType.Title)
			{
				// Титры
				SwitchCondition = PresenterStageCondition.Off;
			}
			else
			{
				// Параметры фиксированной величины.
			}

			if (SwitcherList != null)
			{
				foreach (var i in SwitcherList)
				{
					// Every switcher is always told that it is initialising when the stage
					// changes.
					bool Initializing = true;
                    i.CheckStageConditions(SwitchCondition, Initializing, ForcedResetEnabled);
				}
			}

			// Возврат
			return SwitchCondition;
		}

		/// <summary>
		/// Переопределяется для настройки параметров презентера.
		/// </summary>
		protected override void AdjustFeedbackParameters(FeedbackValueChangeLevel ChangeLevel)
		{
			// A change in edge percent alone does not change any switcher.
			if (ChangeLevel == FeedbackValueChangeLevel.EgdePercentChanged)
			{
				return;
			}

			// Параметры презентера.
			if (State == BioFeedbackPresenterState.Started)
			{
				if (SwitcherList != null)
				{
					foreach (var i in SwitcherList)
					{
						switch (i.SwitcherType)
						{
							case MediaSwitcherType.Picture:
                                AdjustPicture(i as MediaPictureSwitcher);
								break;

							case MediaSwitcherType.Audio:
                            case MediaSwitcherType.Video:
                                // Video switchers are adjusted as audio, so a video switcher must
                                // derive from MediaAudioSwitcher, or the cast gives null and
                                // AdjustAudio returns false.
                                AdjustAudio(i as MediaAudioSwitcher);
                                break;
						}
					}
				}
			}
		}

        /// <summary>
        /// Настройка переключателя картинок.
        /// </summary>
        /// <param name="sw">Переключатель.</param>
        /// <returns>Признак успешной настройки.</returns>
        protected virtual bool AdjustPicture(MediaPictureSwitcher sw)
        {
            if (sw == null)
            {
                return false;
            }

            bool success = true;

            // Параметры презентера.
            if (State == BioFeedbackPresenterState.Started)
            {
                float val = Props.FeedbackValue;
                float edge = Props.Edge;
                // The picture factor is the signed distance from the threshold, for example value
                // 12 with edge 10 gives 2, and value 8 gives -2.
                float deltaVal = val - edge;
                sw.CheckFactor(deltaVal);
			}

            return success;
        }

        /// <summary>
        /// Настройка переключателя аудио.
        /// </summary>
        /// <param name="sw">Переключатель.</param>
        /// <returns>Признак успешной настройки.</returns>
        protected virtual bool AdjustAudio(MediaAudioSwitcher sw)
        {
            if (sw == null)
            {
                return false;
            }

            bool success = true;

            // Параметры презентера.
            if (State == BioFeedbackPresenterState.Started)
            {
				// Получение значений.
				float val = Props.FeedbackValue;
				float edge = Props.Edge;
				
				// Расчет.
				bool factorIsConfigreded = false;
				// Instant, and Fade or Effect without matching parameters, leave
				// factorIsConfigreded false and fall through to the default calculation.
				if (sw.FactorMode != FactorTreatMode.Ignore)
				{
					if (sw.FactorMode == FactorTreatMode.Instant)
					{
						// Ничего не делаем.
					}
					else if (sw.FactorMode == FactorTreatMode.Fade)
					{
                        // Для случая: Гладкий
                        PresenterParametersMediaSwitcher pars = 
                            Description.PresenterParameters as PresenterParametersMediaSwitcher;
                        if (pars != null)
                        {
							// Приводим Volume в вид 0..1f для значений параметра Volume от 100 до 0
							float range = (int)GetVolumeFactor(val, edge, pars.VolumeFrom_fixed, pars.VolumeTo, 100);
							float Factor = range / 100f;
							sw.CheckFactor(Factor);
							factorIsConfigreded = true;
						}
					}
					else if (sw.FactorMode == FactorTreatMode.Effect)
					{
                        // Для случая: Фазоинвертор
                        PresenterParametersMediaSwitcher pars =
                            Description.PresenterParameters as PresenterParametersMediaSwitcher;
                        if (pars != null)
						{
							// Приводим Volume в вид 0..1f для значений параметра Volume от 100 до 0
							float range = (int)GetVolumeFactor(val, edge, pars.VolumeFrom_fixed, pars.VolumeTo, 100);
							float Factor = range / 100f;
							sw.CheckFactor(Factor);
							factorIsConfigreded = true;
						}
					}
				}

				// Расчет по умолчанию.
				if (!factorIsConfigreded)
				{
					// Приводим Volume в вид 0..1f для этого случая.
					float deltaVal = val - edge;
					// The default factor is clamped at zero, for example value 8 with edge 10
					// gives 0, and value 13 gives 3.
					if (deltaVal < 0)
					{
						deltaVal = 0;
					}
					sw.CheckFactor(deltaVal);
				}

                // Success reflects the switcher error state after CheckFactor, not only whether a
                // factor was set.
                success = sw.ErrorCode == PresenterErrorCode.OK;
            }

            return success;
        }

        /// <summary>
		/// Рисование дополнительных элементов в интерфейсе локального показа.
		/// </summary>
		/// <param name="g">Графический контекст.</param>
		/// <param name="clientRect">Область клиента для рисования.</param>
		public override void Draw(Graphics g, Rectangle clientRect)
        {
            // Только для картинок.
			if (SwitcherList != null)
			{
				// Only picture switchers draw into the local view; audio and video switchers are
				// skipped.
				foreach (var i in SwitcherList)
				{
					if (i.SwitcherType == MediaSwitcherType.Picture)
					{
						i.Draw(g, clientRect);
					}
				}
			}
		}

		/// <summary>
		/// Отобразить диалог настройки.
		/// </summary>
		/// <returns>Признак возможности настройки.</returns>
		public override bool ShowSettingsDialog()
		{
			if (Description == null)
			{
				return false;
			}

			if (Description.PresenterParameters == null)
			{
				// A description with no parameters gets fresh defaults, so the dialog can open for
				// a new item.
				Description.PresenterParameters = new PresenterParametersMediaSwitcher();
			}

			// Проверяем параметры
			var psMediaSwitcher = Description.PresenterParameters as PresenterParametersMediaSwitcher;
			if (psMediaSwitcher == null)
			{
				return false;
			}

			// Дополнительные (общие) настройки
			// Проверяем параметры
			var restPresenter = docForm.BFBMan.RestPresenter;
			// The rest presenter parameters must be a PresenterParametersCommon, because the next
			// line dereferences the cast without a null check.
			var restSettings = restPresenter.Description.PresenterParameters as PresenterParametersCommon;
			bool restSettingsIntegrating = (restPresenter.Description.PresenterParameters as PresenterParametersCommon).RestSettingsIntergated;

			// Создаем диалог
			MediaSwitcherSettingsDlg dlg = new MediaSwitcherSettingsDlg(
				Description.PType, BioFeedbackPresenterType.Switcher, true, restSettingsIntegrating);
			// на закрытие диалога создаем анонимную функцию - процедуру обновления параметров
			Action OnClose = () =>
            {
                // Фиксируем данные в памяти.
                Description.PresenterParameters = dlg.GetResultPars();
                ((LibraryItem)Description).Parameters.Status = LibraryItemStatus.Modified;
                // The shared rest settings are written back on close as well, and dependent
                // presenters are refreshed so that they take the new common settings.
                restPresenter.Description.PresenterParameters = dlg.GetResultCommonPars();
                ((LibraryItem)restPresenter.Description).Parameters.Status = LibraryItemStatus.Modified;
                UpdateDependentPresenters(restPresenter);
            };

			// Далее база.
			try
			{
				if (!dlg.Setup(Description, psMediaSwitcher, restSettings, OnClose))
				{
					return false;
				}

				// Отображается диалог.
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					return true;
				}
			}
			finally
			{
				// The dialog is destroyed on every path, including a failed Setup or an exception.
				dlg.Destroy();
			}

			// По умолчанию
			return false;
		}

        /// <summary>
        /// Получить код ошибки на стадии инициализации.
        /// </summary>
        /// <param name="ErrorMessage">Сообщение об ошибке.</param>
        /// <returns>Код ошибки.</returns>
        public override PresenterErrorCode GetErrorCode(ref string ErrorMessage)
        {
            if (SwitcherList != null)
            {
                foreach (var i in SwitcherList)
                {
                    // The first switcher with an error decides the returned code and message;
                    // later errors are not reported.
                    if (i.ErrorCode != PresenterErrorCode.OK)
                    {
                        ErrorMessage = i.errorMessage_; 
                        return i.ErrorCode;
                    }
                }
            }

            return PresenterErrorCode.OK;
        }

        /// <summary>
        /// Получить плеер, ассоциированный с контрелом проигрывания презентера.
        /// </summary>
        /// <returns>Интерфейс плеера.</returns>
        public virtual MediaPlayerDispatcher GetMediaDispatcher()
        {
            // Has audio
            var audioSwitcher = GetSwitcher(MediaSwitcherType.Audio) as MediaAudioSwitcher;
            // Only an audio switcher supplies a player dispatcher; without one the presenter
            // exposes no player control.
            if (audioSwitcher != null)
            {
                return audioSwitcher.MediaDisp;
            }

            return null;
        }
    }
}
