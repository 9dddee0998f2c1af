/*
 * Runs a game scene through a ZukorSupport object instead of a local control. CreateControl builds
 * that object and starts its connection and launcher, and it records the outcome in errorCode. The
 * game counts as initialized only while that code is OK. That flag gates starting the presentation
 * and showing the presenter, and it decides how GetErrorCode reports failures. Stage changes
 * pause, stop or start the game. Feedback changes update the optional audio switcher and send the
 * current value and edge to the game. DestroyControl tears the object down and resets the code to
 * Uninitialized.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Biofeedback;
using Ralvidor.EEG9.Media;
using System.Xml.Serialization;
using System.ServiceModel;

namespace Ralvidor.EEG9.BioFeedback
{
    /// <summary>
    /// Презентер с Игровой сценой.
    /// </summary>
    class ZukorGamePresenter : MediaSwitcherPresenterEx
    {
        /// <summary>
        /// Created in CreateControl and released in DestroyControl; every other use checks it for
        /// null first.
        /// </summary>
        private ZukorSupport zsupport;
        protected override void InitPresenterProperties()
        {
            // External window mode with rendering off, so this presenter draws nothing itself.
            Props = new PresenterProperties
            {
                RenderEnabled = false,
                SupportsFullScreen = true,
                TransparentMouseContainer = false,
                SupportsSettings = true,
                WindowMode = PresenterWindowMode.External
            };
        }

        protected override void CreateSwitchers()
        {
            if(Description == null)
            {
                return;
            }
            // Adds an audio switcher only for PresenterParametersFileList2 parameters with the
            // audio flag set. Otherwise SwitcherList stays null and the base loops skip it.
            var pars = Description.PresenterParameters as PresenterParametersFileList2;
            if (pars != null)
            {
                if (pars.Flags.AudioEnabled())
                {
                    AddSwitcher(new MediaAudioSwitcher(docForm.BFBMan, false));
                }
            }
        }

        #region PRIVATE PART

        /// <summary>
        /// Состояние ошибки.
        /// </summary>
        private GameExerciseErrorCode errorCode = GameExerciseErrorCode.OK;

        /// <summary>
        /// Сообщение об ошибке.
        /// </summary>
        private string errorMessage;

        #endregion

        #region CONSTRUCTION

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="docForm">Владелец презентера.</param>
        /// <param name="Desc">Описатель.</param>
        public ZukorGamePresenter(DocumentForm docForm, PresenterDescription Desc)
            : base(docForm, Desc)
        {
        }

        #endregion CONSTRUCTION

        /// <summary>
        /// Создать контрол в связи с созданием презентера.
        /// </summary>
        /// <returns>Создаваемый контрол.</returns>
        protected override IBioFeedbackControl CreateControl()
        {
            // Handles pending window messages before the support object is built.
            System.Windows.Forms.Application.DoEvents();
            // Set to Uninitialized first so GameInitialized stays false if any of the four calls
            // throws. OK is set only after all of them succeed.
            SetError(GameExerciseErrorCode.Uninitialized);
            try
            {
                zsupport = new ZukorSupport();
                zsupport.Create();
                zsupport.StartConnection();
                zsupport.StartLauncher();
                // Ok.
                SetError(GameExerciseErrorCode.OK);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("ZukorGamePresenter. Create Failed " + e.ToString());
                // The full exception text is stored, so GetErrorCode later returns
                // GameFileLoadError with that text.
                SetError(GameExerciseErrorCode.AssemblyLoadException, e.ToString());
            }

            // Returns null on every path, whether setup succeeded or failed.
            return null;
        }
        protected override void DestroyControl()
        {
            if (zsupport != null)
            {
                // Teardown runs Exit, then StopConnection, then Destroy. Clearing the reference
                // makes later stage and feedback calls skip the game.
                zsupport.Exit();
                zsupport.StopConnection();
                zsupport.Destroy();
                zsupport = null;
            }
            // GameInitialized is false again, so PresentationStart does nothing until
            // CreateControl succeeds once more.
            SetError(GameExerciseErrorCode.Uninitialized);
        }

        /// <summary>
        /// Запустить демонстрацию.
        /// </summary>
        public override void PresentationStart()
        {
            if (GameInitialized)
            {
                // StartLauncher runs again here even though CreateControl already called it, and
                // Start follows it.
                if (zsupport != null) { zsupport.StartLauncher();zsupport.Start();}
                docForm.InstantMan.LinkClient(this);
                State = BioFeedbackPresenterState.Started;
            }
        }

        /// <summary>
        /// Остановить демонстрацию.
        /// </summary>
        public override void PresentationStop()
        {
            // Unlinking from InstantMan happens every time; State changes only when the game is
            // initialized.
            docForm.InstantMan.UnlinkClient(this);
            if (GameInitialized)
            {
                State = BioFeedbackPresenterState.Stopped;
            }
        }

        /// <summary>
        /// Выполнить действия, необходимые для запуска стадии.
        /// </summary>
        /// <param name="_condition">Условие стадии.</param>
        public override void LaunchStage(PresenterStageCondition _condition)
        {
            // Reads the stage last stored by the base CheckStageConditions, so it acts on whatever
            // stage that method recorded.
            if (_presenterstageType == FeedbackProcessStageType.BioFeedback)
            {
                if (State != BioFeedbackPresenterState.Started)
                {
                    PresentationStart();
                }
            }
            else
            {
                // Leaving the biofeedback stage first stops a running presentation and records
                // that it was running.
                bool isStarted = false;
                if (State == BioFeedbackPresenterState.Started)
                {
                    isStarted = true;
                    PresentationStop();
                }

                // Отдых. Титры
                switch (_presenterstageType)
                {
                    // Базовый уровень
                    case FeedbackProcessStageType.Baseline:
                    // Отдых, Резерв
                    case FeedbackProcessStageType.Relax:
                    case FeedbackProcessStageType.Reserve:
                        // Baseline, Relax and Reserve pause the game but keep it loaded.
                        if (zsupport != null) zsupport.Pause();
                        break;

                    // Титры
                    case FeedbackProcessStageType.Title:
                        // The game is stopped for titles only if the presentation was running when
                        // this stage began.
                        if (isStarted && zsupport != null) zsupport.Stop();
                        break;

                    default:
                        // Other stages start the game directly, without PresentationStart. There
                        // is then no InstantMan link and State does not become Started.
                        if (zsupport != null) zsupport.Start();
                        break;
                }
            }
        }

        #region  Интерфейс системный объекты экрана

        /// <summary>
        /// Переопределяется для настройки параметров презентера.
        /// </summary>
        protected override void AdjustFeedbackParameters(FeedbackValueChangeLevel ChangeLevel)
        {
            if (ChangeLevel == FeedbackValueChangeLevel.EgdePercentChanged)
            {
                return;
            }

            var switcher = GetSwitcher(MediaSwitcherType.Audio) as MediaAudioSwitcher;
            // AdjustAudio returns false for a null switcher and does nothing unless State is
            // Started, so no guard is needed here.
            AdjustAudio(switcher);

            // Параметры презентера.
            if (State == BioFeedbackPresenterState.Started && zsupport!=null)
            {
                // The raw value and edge are sent unchanged; for example 12 and 10 are sent, not
                // their difference 2.
                zsupport.SendParameters(Props.FeedbackValue, Props.Edge);
            }
        }

        public override bool ShowSettingsDialog()
        {
            if(Description == null)
            {
                return false;
            }

            if (Description.PresenterParameters == null)
            {
                // Missing parameters are replaced with default game parameters. Parameters of
                // another type make the method return false below.
                Description.PresenterParameters = new PresenterParametersGame();
            }

            // Проверяем параметры
            var psGame = Description.PresenterParameters as PresenterParametersGame;
            if (psGame == null)
            {
                return false;
            }

            // Дополнительные (общие) настройки
            // Проверяем параметры
            var restPresenter = docForm.BFBMan.RestPresenter;
            var restSettings = restPresenter.Description.PresenterParameters as PresenterParametersCommon;
            bool restSettingsIntegrating = (restPresenter.Description.PresenterParameters as PresenterParametersCommon).RestSettingsIntergated;

            // Создаем диалог
            GameSettingsDlg dlg = new GameSettingsDlg(Description.PType, true, restSettingsIntegrating);
            // на закрытие диалога создаем анонимную функцию - процедуру обновления параметров
            Action OnClose = () =>
            {
                // Фиксируем данные в памяти.
                Description.PresenterParameters = dlg.GetResultPars();
                ((LibraryItem)Description).Parameters.Status = LibraryItemStatus.Modified;
                restPresenter.Description.PresenterParameters = dlg.GetResultCommonPars();
                ((LibraryItem)restPresenter.Description).Parameters.Status = LibraryItemStatus.Modified;
                UpdateDependentPresenters(restPresenter);
            };

            // Далее база.
            try
            {
                // OnClose writes the dialog's results into both descriptions, marks both as
                // modified and updates dependent presenters. If Setup fails the method returns
                // false, and finally still destroys the dialog.
                if (!dlg.Setup(Description, psGame, restSettings, OnClose))
                {
                    return false;
                }

                // Отображается диалог.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // True only for an OK result; any other result falls through to false after
                    // the dialog is destroyed.
                    return true;
                }
            }
            finally
            {
                dlg.Destroy();
            }

            // По умолчанию
            return false;
        }

        #endregion

        #region  Интерфейс внутренний (процедуры)

        /// <summary>
        /// Корректность презентера для рисования.
        /// </summary>
        /// <returns>Признак корректности.</returns>
        public override bool IsValidForVisible()
        {
            // Visible only between a successful CreateControl and the next DestroyControl.
            return GameInitialized;
        }

        /// <summary>
        /// Задать ошибку.
        /// </summary>
        /// <param name="ErrorCode">Код ошибки.</param>
        /// <param name="ErrorMessage">Сообщение об ошибке.</param>
        private void SetError(GameExerciseErrorCode ErrorCode, string ErrorMessage = null)
        {
            // Each call replaces both the code and the message; leaving out the message stores
            // null.
            errorCode = ErrorCode;
            errorMessage = ErrorMessage;
        }

        /// <summary>
        /// Описатели состояния ошибки.
        /// </summary>
        private enum GameExerciseErrorCode
        {
            /// <summary>
            /// Подсистема не инициализирована.
            /// </summary>
            Uninitialized = 0,

            /// <summary>
            /// Исключение при инициализации графической подсистемы.
            /// </summary>
            DirectXException = 1,

            /// <summary>
            /// Игра инициализирована успешно.
            /// </summary>
            OK = 2,

            /// <summary>
            /// Файл сборки игровой сцены не задан.
            /// </summary>
            AssemblyFileNotSet = 3,

            /// <summary>
            /// Файл сборки игровой сцены не найден.
            /// </summary>
            AssemblyFileNotFound = 4,

            /// <summary>
            /// Исключение при загрузке сборки игровой сцены.
            /// </summary>
            AssemblyLoadException = 5,

            /// <summary>
            /// Неизвестная ошибка.
            /// </summary>
            UnknownError = 6,
        }

        /// <summary>
        /// Игра инициализирована в нужном режиме.
        /// </summary>
        private bool GameInitialized
        {
            // Reads only this class's errorCode.
            get { return errorCode == GameExerciseErrorCode.OK;  }
        }

        /// <summary>
        /// Возвращает код ошибки на стадии инициализации.
        /// </summary>
        /// <param name="ErrorMessage">Сообщение об ошибке.</param>
        /// <returns>Код ошибки.</returns>
        public override PresenterErrorCode GetErrorCode(ref string ErrorMessage)
        {
            // Uninitialized and UnknownError fall to the default branch, which returns
            // PresenterUnknownError with no message. DirectXException, AssemblyFileNotFound and
            // AssemblyLoadException pass on the stored text; AssemblyFileNotSet returns none.
            switch (errorCode)
            {
                default:
                    ErrorMessage = null;
                    return PresenterErrorCode.PresenterUnknownError;

                case GameExerciseErrorCode.DirectXException:
                    ErrorMessage = errorMessage;
                    return PresenterErrorCode.GameVideoSystemError;

                case GameExerciseErrorCode.AssemblyFileNotSet:
                    ErrorMessage = null;
                    return PresenterErrorCode.GameFileNotSet;

                case GameExerciseErrorCode.AssemblyFileNotFound:
                    ErrorMessage = errorMessage;
                    return PresenterErrorCode.GameFileNotFound;

                case GameExerciseErrorCode.AssemblyLoadException:
                    ErrorMessage = errorMessage;
                    return PresenterErrorCode.GameFileLoadError;

                case GameExerciseErrorCode.OK:
                    // Once the game is OK, the base check returns the first switcher error. An
                    // audio failure therefore shows only after the game itself started cleanly.
                    return base.GetErrorCode(ref ErrorMessage);
            }
        }
        #endregion
    }
}
