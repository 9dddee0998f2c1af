/*
 * Holds the settings of an ERP test run. These cover the presentation display and window, the
 * image and sensor screen areas, stimulus detection and calibration, and a separate presentation
 * PC. It also holds two SignalDetectorParameters sets, one for audio detection and one for visual
 * detection. The constructor fills most settings with defaults, and XML serialization attributes
 * control how each one is stored. The RectangleF areas are skipped directly and round-tripped
 * through float[] attribute properties, while the derived Scenario and NeedPopulateIP are not
 * stored. Clone goes through CloneService, and ToString returns the XML form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using Ralvidor.CommonData.XmlSerialization;
using Ralvidor.Essentials;

namespace Ralvidor.Parameters
{
    /// <summary>
    /// ExpandableObjectConverter lets property grids expand this object and its nested settings,
    /// and the Description attributes supply the text shown for each property.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof (ExpandableObjectConverter))]
    public class ERPParameters : ICloneable
    {
        private string separateIP;
        private string separateMachineName;
        /// <summary>
        /// A public field rather than a property; XmlSerializer still writes it, and it starts
        /// true.
        /// </summary>
        public bool AudioExclusiveModeEnabled = true;

        public ERPParameters()
        {
            // Defaults: display device \\.\DISPLAY1, 100 percent scaling, full screen, an 800 by
            // 600 window, 20 calibration stimuli and at most 2 nonconfirmed trials.
            DisplayName = "\\\\.\\DISPLAY1";
            ImageScalling = 100.0;
            LastTest = "";
            FullScreen = true;
            AudioExclusiveModeEnabled = true;
            WindowHeight = 600;
            WindowWidth = 800;
            ExpandedGroup = "";
            ERPSourceTestPath = "";
            IsOneDetectedStimulusOnTrial = false;
            CanDetectVisualStimulus = true;
            CanDetectAudialStimulus = true;
            CountCalibrationStimuls = 20;
            CalibrationSignalRecordEnabled = false;
            MaxNonconfirmedTrialsDuringTest = 2;
            DrawingSensorSignalAreaDurationInMilliseconds = 100;

            // The image area spans x 0 to 0.8 and y 0 to 1, and the sensor area spans x 0.9 to 1.0
            // and y 0 to 0.5, so the two default areas do not overlap.
            ImageArea = new RectangleF(0.0f, 0.0f, 0.8f, 1.0f);
            SensorSignalArea = new RectangleF(0.9f, 0.0f, 0.1f, 0.5f);

            PhotoSensorSettings = new PhotoSensor
            {
                IndentX = 10.5,
                IndentY = 7.5,
                SensorSize = new Size(14, 14)
            };

            IsStartOfTrialCalculatedByVisual = true;
            UsePostProcessing = true;
            // With 20 trials, Scenario reports Test.
            TestTrialAmount = 20;
            UseFixedSoundDelay = false;
            UseMonitorAdjustment = false;
            SeparatePC = false;

            // Starts as an empty list, not null, so names can be added right away.
            TestOrder = new List<string>();

            // The audio and visual defaults differ only in FirstStepAverageOrder (1 vs 35),
            // DebugChannelID (133 vs 134), TrashAngle (10 vs 0.1) and EdgeDetectorLatency (100 vs
            // 0); both use UID 990 for the preliminary and detected sensor channels.
            var audioDParams = new SignalDetectorParameters
            {
                FirstStepAverageOrder = 1,
                ImpulseDetectorLPFOrder = 1200,
                EdgeEqualityFactor = 2.0f,
                LowTrashHoldInMKV = 30.0f,
                HighTrashHoldInMKV = 200.0f,
                MaxImpulseDurationInMilliseconds = 1000,
                SteadyStateLengthInMilliseconds = 1000,
                BooleanFalseSignalValueInMKV = -200.0f,
                BooleanTrueSignalValueInMKV = 200.0f,
                PreliminarySensorChannelUID = (UID)990,
                DetectedSensorChannelUID = (UID)990,
                DebugChannelID = (UID)133,
                EnableUseDebugChannelID = false,
                ProbePoint = "ImpulseDetectorLPFOutput",
                NoiseEdge = 3.0f,
                TrashAngle = 10,
                EdgeDetectorLatency = 100.0f
            };

            var videoDParams = new SignalDetectorParameters
            {
                FirstStepAverageOrder = 35,
                ImpulseDetectorLPFOrder = 1200,
                EdgeEqualityFactor = 2.0f,
                LowTrashHoldInMKV = 30.0f,
                HighTrashHoldInMKV = 200.0f,
                MaxImpulseDurationInMilliseconds = 1000,
                SteadyStateLengthInMilliseconds = 1000,
                BooleanFalseSignalValueInMKV = -200.0f,
                BooleanTrueSignalValueInMKV = 200.0f,
                PreliminarySensorChannelUID = (UID)990,
                DetectedSensorChannelUID = (UID)990,
                DebugChannelID = (UID)134,
                EnableUseDebugChannelID = false,
                ProbePoint = "ImpulseDetectorLPFOutput",
                NoiseEdge = 3.0f,
                TrashAngle = 0.1,
                EdgeDetectorLatency = 0.0f
            };
            AudialDetectorParameters = audioDParams;
            VisualDetectorParameters = videoDParams;
        }

        /// <summary>
        /// TestTrialAmount is a ushort, so only 0 gives Manual and any positive count, such as 20,
        /// gives Test; the value is not stored because it follows from the count.
        /// </summary>
        [XmlIgnore]
        public Scenario Scenario
            => TestTrialAmount <= 0 ? Scenario.Manual : Scenario.Test;

        [Description("Параметры аудио")]
        public SignalDetectorParameters AudialDetectorParameters { get; set; }

        [Description("Установлен, если в ходе теста ВП работает система контроля предъявления звуковых стимулов")]
        public bool CanDetectAudialStimulus { get; set; }

        [Description("Установлен, если в ходе теста ВП работает система контроля предъявления визуальных стимулов")]
        public bool CanDetectVisualStimulus { get; set; }

        [Description("Имя монитора, на котором предъявлять изображения")]
        public string DisplayName { get; set; }

        [Description("Длительность отображения активного значения сигнала в области экрана, анализируемой фотодатчиком")]
        public int DrawingSensorSignalAreaDurationInMilliseconds { get; set; }

        [Description("Путь к папке, из который последний раз конвертили тест")]
        public string ERPSourceTestPath { get; set; }

        [Description("Имя последней выбранной группы тестов")]
        public string ExpandedGroup { get; set; }

        [Description("Режим показа картинок: во весь экран или нет (в окне)")]
        public bool FullScreen { get; set; }

        /// <summary>
        /// Not serialized directly; _imageArea carries it as the ImageRect attribute.
        /// </summary>
        [XmlIgnore]
        public RectangleF ImageArea { get; set; }

        /// <summary>
        /// The getter packs X, Y, Width, Height. The setter needs exactly four values; null or any
        /// other length resets to 0, 0, 1, 1, not the constructor's 0.8-wide default. Example:
        /// [0.1, 0, 0.5, 1] gives x 0.1 and width 0.5, while [0.5, 0.5] gives 0, 0, 1, 1.
        /// </summary>
        [XmlAttribute(AttributeName = "ImageRect")]
        [Description("Сериализатор для ImageArea")]
        public float[] _imageArea
        {
            get { return new[] { ImageArea.X, ImageArea.Y, ImageArea.Width, ImageArea.Height }; }
            set
            {
                if (null != value && 4 == value.Length)
                    ImageArea = new RectangleF(value[0], value[1], value[2], value[3]);
                else
                    ImageArea = new RectangleF(0.0f, 0.0f, 1.0f, 1.0f);
            }
        }

        [Description("Масштабирование изображения в процентах")]
        public double ImageScalling { get; set; }

        [Description("Установлен, если программе предъявления стимулов следует генерировать один детектируемый сигнал на трайл, сброшен если на каждый")]
        public bool IsOneDetectedStimulusOnTrial { get; set; }

        [Description("Если в трайле присутствуют и аудиальные и визуальные стимулы, то значение параметра используется для выбора стимула (первый аудио или первый визуальный) по которому вычисляется начало трайла")]
        public bool IsStartOfTrialCalculatedByVisual { get; set; }

        [Description("Имя последнего выбранного теста")]
        public string LastTest { get; set; }

        [Description(
            "Число трайлов которое допустимо пропустить при контроле числа подтвержденных трайлдов во время теста")]
        public int MaxNonconfirmedTrialsDuringTest { get; set; }

        [Description("Настройки отрисовки области для фотодатчика")]
        public PhotoSensor PhotoSensorSettings { get; set; }

        [XmlIgnore]
        public RectangleF SensorSignalArea { get; set; }

        /// <summary>
        /// Same packing and the same 0, 0, 1, 1 fallback as _imageArea, stored under the
        /// SensorSignalRect attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "SensorSignalRect")]
        [Description("Сериализатор для SensorSignalArea")]
        public float[] _sensorSignalArea
        {
            get { return new[] { SensorSignalArea.X, SensorSignalArea.Y, SensorSignalArea.Width, SensorSignalArea.Height }; }
            set
            {
                if (null != value && 4 == value.Length)
                    SensorSignalArea = new RectangleF(value[0], value[1], value[2], value[3]);
                else
                    SensorSignalArea = new RectangleF(0.0f, 0.0f, 1.0f, 1.0f);
            }
        }

        [Description("Указывает необходимость демонстрации меток для служебных каналов")]
        public bool ShowStimulsLabels { get; set; }

        [Description("Количество тестовых сигналов")]
        public ushort TestTrialAmount { get; set; }

        [Description("Указывает необходимость пост обработки")]
        public bool UsePostProcessing { get; set; }

        [Description("Указывает необходимость сохранения лога ERP теста")]
        public bool SaveErpLog { get; set; }

        [Description("Использовать фиксированную задержку для аудио")]
        public bool UseFixedSoundDelay { get; set; }

        [Description("Использовать постройку монитора")]
        public bool UseMonitorAdjustment { get; set; }

        [Description("Использовать отдельный компьютер для предъявления")]
        public bool SeparatePC { get; set; }

        [Description("IP отдельного ПК")]
        public string SeparateIP
        {
            get { return separateIP; }
            set { separateIP = value; }
        }

        [Description("MachineName отдельного ПК")]
        public string SeparateMachineName
        {
            get { return separateMachineName; }
            set { separateMachineName = value; }
        }

        [Description("Параметры видео")]
        public SignalDetectorParameters VisualDetectorParameters { get; set; }

        [Description("Высота окна для предъявления изображений")]
        public int WindowHeight { get; set; }

        [Description("Ширина окна для предъявления изображений")]
        public int WindowWidth { get; set; }

        /// <summary>
        /// CloneService.Clone fills a new instance through its out parameter; how far nested
        /// objects such as the detector settings and TestOrder are copied is up to CloneService.
        /// </summary>
        public object Clone()
        {
            ERPParameters erpp;
            CloneService.Clone(this, out erpp);
            return erpp;
        }

        public void Validate()
        {
        }
        /// <summary>
        /// Stored as the CalSignalRecord attribute; the constructor sets it to false.
        /// </summary>
        [XmlAttribute(AttributeName = "CalSignalRecord")]
        public bool CalibrationSignalRecordEnabled { get; set; }

        [Description("Количество калибровочных стимулов")]
        public int CountCalibrationStimuls { get; set; }

        [Description("Показывать метки калибровочных стимулов")]
        public bool ShowCalibrationLabels { get; set; }

        /// <summary>
        /// True only when SeparatePC is set and SeparateIP is null or empty. For example,
        /// SeparatePC true with SeparateIP "" gives true, and SeparatePC false gives false whatever
        /// the IP.
        /// </summary>
        [XmlIgnore]
        public bool NeedPopulateIP
        {
            get { return SeparatePC && string.IsNullOrEmpty(SeparateIP); }
        }

        /// <summary>
        /// If serialization throws, the exception is dropped and object.ToString, the full type
        /// name, is returned instead.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return XmlSerializerService.SerializeObject(this);
            }
            catch (Exception)
            {
                return base.ToString();
            }
        }

        /// <summary>
        /// Like ShowStimulsLabels, SaveErpLog and ShowCalibrationLabels, this is not set by the
        /// constructor, so it starts false.
        /// </summary>
        public bool ErpAnalysis { get; set; }

        /// <summary>
        /// Each name is written as a TestName element inside the TestOrder element.
        /// </summary>
        [XmlArrayItem(ElementName = "TestName")]
        public List<string> TestOrder { get; set; }

        /// <summary>
        /// Settings for one stimulus detector; ERPParameters holds one instance for audio and one
        /// for visual detection, and its constructor fills both.
        /// </summary>
        [Serializable]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class SignalDetectorParameters
        {
            /// <summary>
            /// Starts at 0; the replacement with 10.0 applies only through the setter, so a new
            /// instance reports 0 until NoiseEdge is assigned.
            /// </summary>
            private float noiseEdge;
            /// <summary>
            /// Starts at 990, the same UID the ERPParameters constructor assigns to both sensor
            /// channels.
            /// </summary>
            private UID preliminarySensorChannelUID = (UID)990;

            [Description("Угол, для определения начала сигнала")]
            public double TrashAngle { get; set; }

            [Description("То же, но соотвествующее логичексому нулю")]
            public float BooleanFalseSignalValueInMKV { get; set; }

            [Description(
                "Значение сигнала в канале отладки, выраженное в микровольтах, когда на вход этого канала подаётся  булевский сигнал,- значение, соответствующее логической единице")]
            public float BooleanTrueSignalValueInMKV { get; set; }

            [Description(
                "Идентификатор канала отладки. Сигнал в этом канале заменяется на отладочный, заданный в поле ProbePoint"
                )]
            public UID DebugChannelID { get; set; }

            [Description("На сколько допутсимо отличаться соседним разностям на фронте сигнала")]
            public float EdgeEqualityFactor { get; set; }

            [Description(
                "Признак, разрешающий запись одного из промежуточных сигналов детектора стимулов, в канал отладки")]
            public bool EnableUseDebugChannelID { get; set; }

            [Description("Порядок среднего на первой ступени детектирования (среднее над входным сигналом)")]
            public int FirstStepAverageOrder { get; set; }

            [Description(
                "Верхний уровень срабатывания триггера Шмитта детектирующего усреднённый сигнал датчика в микровольтах")
            ]
            public float HighTrashHoldInMKV { get; set; }

            [Description(
                "Число усреднений при вычислении в импульсном детекторе постоянной составляющей"
                )]
            public int ImpulseDetectorLPFOrder { get; set; }

            [Description(
                "Нижний уровень срабатывания триггера Шмитта детектирующего усреднённый сигнал датчика в микровольтах"
                )]
            public float LowTrashHoldInMKV { get; set; }

            [Description("Максимальная длительность детектируемого импульса")]
            public int MaxImpulseDurationInMilliseconds { get; set; }

            [Description("Порог уровня шума, для определения удаления постоянной составляющей [мкв]")]
            public float NoiseEdge
            {
                get { return noiseEdge; }
                set
                {
                    // Any value that CommonProc.AlmostEqual treats as equal to 0.0 within 0.0001
                    // is stored as 10.0, so 0 becomes 10 while 3.0 stays 3.0.
                    noiseEdge = CommonProc.AlmostEqual(0.0, value, 0.0001) ? 10.0f : value;
                }
            }

            [Description(
                "Имя сигнала, подаваемого на вход канала отладки. Должно быть одно из начений Ralvidor.EEG9.ERP.SignalProcessing.ProbePoints")]
            public string ProbePoint { get; set; }

            /// <summary>
            /// Stored under the element name SensorUID, so the XML must use that name and not the
            /// property name.
            /// </summary>
            [Description("Идентификатор канала с сигналам датчика")]
            [XmlElement(ElementName = "SensorUID")]
            public UID PreliminarySensorChannelUID
            {
                get { return preliminarySensorChannelUID; }
                set { preliminarySensorChannelUID = value; }
            }

            /// <summary>
            /// Stored under the element name DetectedUID; it has no field initializer, unlike the
            /// preliminary channel.
            /// </summary>
            [XmlElement(ElementName = "DetectedUID")]
            public UID DetectedSensorChannelUID { get; set; }

            [Description("Максимальная длительность \"спокойного\" участка без импульса")]
            public int SteadyStateLengthInMilliseconds { get; set; }

            [Description("Период пассивности детектора фронта [мс]")]
            public float EdgeDetectorLatency { get; set; }
        }
    }
}
