/*
 * Controls playback of one media file as a chain of three steps: Connect creates a player through
 * MediaCore, OpenFile opens FileName at the stored shift and reads its duration, and Link binds
 * the player to a window handle through a video sink and an optional audio sink, then registers it
 * with the manager. StartMediaTransmission runs whichever steps are still undone, in that order,
 * and stops at the first failure. StopMediaTransmission undoes them in reverse order. The two
 * volatile flags let start and stop calls on different threads wait for each other, while
 * playerlocker keeps each chain from interleaving on the player. Each failing step records its
 * reason in ErrorState.
 */
using System;
using MediaLibraryContracts;
using System.Text;
using Diagnostics = System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Linq;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Processing;
using Ralvidor.Parameters;
using Ralvidor.Media;

namespace Ralvidor.EEG9
{
    class MediaPlaybackController : MediaController
    {
        // Состояние контроллера
        public volatile bool StartingTransmission;   ///< Флаг начала запуска трансмиссии
        /// <summary>
        /// Both flags are volatile because Start and Stop poll them outside the lock, and each call
        /// must see the other's change without locking.
        /// </summary>
        public volatile bool StoppingTransmission;   ///< Флаг остановки трансмиссии

        public IMediaSegment SegmentPlayer { get; private set; }    ///< Главный объект трансмиссии
        public string        FileName { get; private set; }           ///< Имя файла для проигрывания
        /// <summary>
        /// The long cast in OpenFile truncates this value, so 1500.9 is passed to the player as
        /// 1500.
        /// </summary>
        public double        TimeMillisecondsShift { get; private set; }     ///< Текущее позиция сдвига, сек
        /// <summary>
        /// OpenFile fills this from the player's duration in milliseconds. It stays 0 until a file
        /// has been opened.
        /// </summary>
        public double        TimeLength { get; private set; }        ///< Длина файла, сек
        
        /// <summary>
        /// Start holds this lock across its whole chain and Stop across its whole teardown, so
        /// connect, open, link, unlink, close and disconnect never overlap.
        /// </summary>
        object playerlocker = new object();


        public MediaDeviceParameters DeviceParameters { get; private set; }
         
        // Конструктор. Создаёт контроллер, открывает шлюз, но не запускает
        // ------------------------------------------------------------------------
        internal MediaPlaybackController(MediaManager MediaMan, string FileName, double TimeMillisecondsShift, MediaDeviceParameters DeviceParameters)
            : base(MediaMan)
        {
            // Запишем файл и инициализируем шлюз
            _transmissionmode = MediaWindowTransmissionMode.Playback;

            this.FileName             = FileName;
            this.TimeMillisecondsShift = TimeMillisecondsShift;
            this.DeviceParameters = DeviceParameters;

            // Nothing is created here. The player exists only after Connect succeeds during a
            // start.
            SegmentPlayer = null;
        }


        // Обработка событий

        // Поток данных
        // ------------------------------------------------------------------------
        public override bool Broadcasting
        {
            get
            {
                // True only when all three steps have completed, e.g. after a successful start.
                return Connected & FileOpened & Linked;
            }
        }

        public bool Connected { get; private set; }
        public bool FileOpened { get; private set; }
        public bool Linked { get; private set; }
        public bool Playing { get; private set; }

        public bool Frustrated
        {
            get
            {
                // Undetermined is set when a start begins with steps left to run. It persists if
                // that start fails without a step writing a specific error.
                if (ErrorState == MediaErrorState.Undetermined)
                {
                    return true;
                }
                else
                {
                    return StartingTransmission | StoppingTransmission;
                }
            }
        }
        // Запускает шлюз (и связанные контроллеры)
        //
        // Запуск по частям не проверяем.
        // Возвращает true если запуск всё-таки успешен для данного канала
        // ------------------------------------------------------------------------
        public override bool StartMediaTransmission()
        {
            bool result = false;

            // A second start during a running one returns true at once without waiting, so this
            // result does not mean the chain has finished.
            if (StartingTransmission)
            {
                return true;
            }
            else
                if (StoppingTransmission)
                {
                    // Waits in 10 ms steps for a running stop to end. If it is still stopping
                    // after 1000 ms, the start gives up and returns false.
                    Stopwatch sw = new Stopwatch();
                    sw.Restart();
                    while (StoppingTransmission)
                    {
                        Thread.Sleep(10);
                        if (sw.ElapsedMilliseconds > 1000)
                        {
                            return false;
                        }
                    }
                }
            try
            {
                // The flag is set before the lock is taken, so a concurrent Stop sees it and waits
                // rather than queueing on the lock.
                StartingTransmission = true;
                bool NoErrors = true;
                lock (playerlocker)
                {
                    // A start with any step left to run resets the error state to Undetermined, so
                    // Frustrated reads true until the whole chain succeeds and the state becomes OK.
                    if (!Connected || !FileOpened || !Linked)
                    {
                        ErrorState = MediaErrorState.Undetermined;
                    }
                    // NoErrors gates each later step. If Connect fails, OpenFile and Link are
                    // skipped, the result is false, and ErrorState keeps Connect's reason.
                    if (!Connected)
                    {
                        if (NoErrors)
                        {
                            NoErrors = Connect();
                        }
                    }
                    if (!FileOpened)
                    {
                        if (NoErrors)
                        {
                            NoErrors = OpenFile();
                        }
                    }
                    if (!Linked)
                    {
                        if (NoErrors)
                        {
                            NoErrors = Link(TargetHandle);
                        }
                    }
                    // Only a state of Undetermined is promoted to OK. When all steps were already
                    // done, the existing ErrorState is left untouched.
                    if (NoErrors && ErrorState == MediaErrorState.Undetermined)
                    {
                        ErrorState = MediaErrorState.OK;
                    }
                    StartingTransmission = false;
                }

                result = NoErrors;
            }
            finally
            {
                // Clearing the flag again here covers an exception thrown by a step. A flag left
                // set would make later starts return true at once and make stops wait.
                StartingTransmission = false;
            }
            return result;
        }
        // Останавливает шлюз (и связанные контроллеры)
        //
        // Остановка по частям не проверяем
        // Возвращает true если остановка всё-таки успешна.
        // ------------------------------------------------------------------------
        public override bool StopMediaTransmission(bool TerminateConnection)
        {
            // As with Start, a stop already in progress makes this call return true without
            // waiting.
            if (StoppingTransmission)
            {
                return true;
            }
            else
                if (StartingTransmission)
                {
                    Stopwatch sw = new Stopwatch();
                    sw.Restart();
                    while (StartingTransmission)
                    {
                        Thread.Sleep(10);
                        if (sw.ElapsedMilliseconds > 1000)
                        {
                            return false;
                        }
                    }
                }
            try
            {
                StoppingTransmission = true;
                lock (playerlocker)
                {
                    // CloseFile and Disconnect check their own state, so a stop works from any
                    // partially started state.
                    if (Linked)
                    {
                        Unlink();
                    }
                    CloseFile();
                    Disconnect();
                }

                StoppingTransmission = false;
            }
            finally
            {
                StoppingTransmission = false;
            }

            // Once past the wait, the stop always reports success, whatever the individual steps
            // returned.
            return true;
        }


        /// <summary>
        /// Returns false if already connected, so callers check Connected first, as the start chain
        /// does.
        /// </summary>
        public bool Connect()
        {
            if (!Connected)
            {
                // Создаём объект проигрывателя
                SegmentPlayer = MediaCore.CreatePlayer();
                if (SegmentPlayer != null)
                {
                    Connected = true;
                    return true;
                }
                else
                {
                    // The core's own error is preferred when it has one; otherwise the generic
                    // creation failure is recorded.
                    if (MediaCore.ErrorState != MediaErrorState.OK)
                    {
                        ErrorState = MediaCore.ErrorState;
                    }
                    else
                    {
                        ErrorState = MediaErrorState.Player_CreateFail;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Only the flag is cleared. The old SegmentPlayer reference remains until the next Connect
        /// replaces it.
        /// </summary>
        public bool Disconnect()
        {
            Connected = false;
            return true;
        }
        
        public bool OpenFile()
        {
            if (String.IsNullOrEmpty(FileName))
            {
                ErrorState = MediaErrorState.Player_FileNotAssigned;
                return false;
            }
            else
            {
                // A name ending in "-" is treated the same as a missing name.
                if (FileName.EndsWith("-"))
                {
                    ErrorState = MediaErrorState.Player_FileNotAssigned;
                    return false;
                }
            }

            if (!File.Exists(FileName))
            {
                ErrorState = MediaErrorState.Player_FileNotExists;
                return false;
            }

            // When not connected, or already open, the method returns false without setting
            // ErrorState.
            if (Connected && !FileOpened)
            {
                try
                {
                    SegmentPlayer.Open(FileName, (long)TimeMillisecondsShift);
                    // Узнаём длину в миллисекундах файла
                    TimeSpan ts = SegmentPlayer.GetDuration();
                    TimeLength = ts.TotalMilliseconds;
                    FileOpened = true;
                    return true;
                }
                catch (Exception)
                {
                    // Any exception from Open or GetDuration is reported as FileOpenFail, and
                    // FileOpened stays false.
                    ErrorState = MediaErrorState.Player_FileOpenFail;
                }
            }

            return false;
        }
        public bool CloseFile()
        {
            if (Connected && FileOpened)
            {
                // The flag is cleared before Close is called. The method returns true even when
                // nothing was open.
                FileOpened = false;
                SegmentPlayer.Close();
            }
            return true;
        }

        public bool Link(IntPtr Handle)
        {
            // Link requires a connected player with an open file. Otherwise it returns false and
            // leaves ErrorState unchanged.
            if (Connected && FileOpened && !Linked)
            {
                // Проверим, есть ли заданный хэндл
                if (Handle == IntPtr.Zero)
                {
                    ErrorState = MediaErrorState.Common_DeviceContextFail;
                    return false;
                }

                // Делаем связку

                if (IsHandleValid(Handle))
                {
                    // The checked handle is stored so Unlink can refer to it later.
                    ResultHandle = Handle;
                }
                else
                {
                    ErrorState = MediaErrorState.Common_DeviceContextFail;
                    return false;
                }

                // A player without a video source makes Link return false without recording an
                // error.
                if (SegmentPlayer.VideoSource != null)
                {
                    AudioSink = null;
                    if (AudioPlaybackEnabled)
                    {
                        // The audio sink is only attempted when audio playback is enabled. A null
                        // audio sink does not block linking, because only the video sink decides
                        // the outcome.
                        AudioSink = StartSink(SinkMode.Audio, SegmentPlayer.AudioSource) as IAudioSink;
                    }
                    VideoSink = null;
                    VideoSink = StartSink(SinkMode.Video, SegmentPlayer.VideoSource) as IVideoSink;
                    if (VideoSink != null)
                    {
                        Linked = true;
                    }
                    if (Linked)
                    {
                        // The segment is registered with the manager only after the video sink is
                        // running.
                        MediaMan.AddPlaybackSegment(SegmentPlayer);
                        return true;
                    }
                    else
                    {
                        ErrorState = MediaErrorState.Common_SinkFail;
                    }
                }
            }
            return false;
        }
        public bool Unlink()
        {
            if (Connected && FileOpened && Linked)
            {
                // Teardown runs in reverse order: flag, manager registration, then the video and
                // audio sinks.
                Linked = false;
                MediaMan.RemovePlaybackSegment(SegmentPlayer);
                IsHandleValid(ResultHandle);
                StopSink(SinkMode.Video, VideoSink);
                StopSink(SinkMode.Audio, AudioSink);
                return true;
            }
            return false;
        }

        // провести команду над элементом трансмиссии
        public override void ExecuteCommand(MediaControllerCommand cmd, bool Async = true)
        {
            // Only Backward or Forward bits trigger a move. For example, Forward alone gives +1,
            // and Forward combined with DecreaseSpeed gives -1.
            if ((cmd & (MediaControllerCommand.Backward | MediaControllerCommand.Forward)) > 0)
            {
                int Delta = (cmd & MediaControllerCommand.DecreaseSpeed) > 0 ? -1 : 1;
                MediaMan.MoveDelta(Delta);
            }
            // реакция на все остальные команды игнорируется
        }
        
        public override object ExecuteSinkCommand(MediaControllerCommand Command, object obj = null, object obj2 = null)
        {
            // Sink commands pass to the base only when fully linked. Otherwise the result is null.
            if (Connected && FileOpened && Linked)
            {
                return base.ExecuteSinkCommand(Command, obj, obj2);
            }
            return null;
        }

        public override string GetCaption()
        {
            // Returns an empty string when no device parameters were supplied.
            MediaDeviceParametersBase dp = this.DeviceParameters;
            StringBuilder sbcaption = new StringBuilder();
            if (dp != null)
            {
                sbcaption.Append(dp.GetDescription());
            }
            return sbcaption.ToString();
        }


        public override string ToString()
        {
            // Gives a compact state summary, e.g. "MPC: a.avi C:True O:True L:False P:False".
            return "MPC: " + FileName + " C:" + Connected.ToString() + " O:" + FileOpened.ToString() + " L:" + Linked.ToString() + " P:" + Playing.ToString();
        }
    }
}
