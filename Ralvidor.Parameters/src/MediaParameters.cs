/*
 * Holds the media playback and recording settings, which are persisted to XML mostly as
 * attributes, together with a list of media device descriptions. Callers find a device by its
 * role, and read or set the sync flag and the volume for player index 0 or 1. Speed is stored as
 * an integer exponent, SpeedBoost, and turned into a power-of-two factor on demand. Validate
 * clamps the stored timings and then validates each device. Clone gives the copy its own list of
 * cloned devices.
 */
using Ralvidor.CommonData;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    public class MediaParameters : IParametersBase, ICloneable
    {
        #region XMLMembers
        /// <summary>
        /// Serialized as a child element, not an attribute. It may be null, and every method here
        /// checks for that before using it.
        /// </summary>
        public List<MediaDeviceDescription> DevList;
        [XmlAttribute(AttributeName = "RootPath")]
        public string RootPath = null;
        [XmlAttribute(AttributeName = "PerformanceLabel")]
        public bool ShowPerformanceLabel = false;
        [XmlAttribute(AttributeName = "SpeedBoost")]
        public int SpeedBoost = 0;
        /// <summary>
        /// SpeedBoost is kept between these bounds by ValidateSpeedBoost, so SpeedFactor ranges
        /// from 2^-4 = 1/16 up to 2^4 = 16.
        /// </summary>
        [XmlIgnore]
        public const int SpeedBoostMin = -4;
        [XmlIgnore]
        public const int SpeedBoostMax = +4;
        /// <summary>
        /// These two flags are not persisted, so every new or deserialized instance starts with
        /// sync enabled for both players.
        /// </summary>
        [XmlIgnore]
        public bool Record0SyncEnabled = true;
        [XmlIgnore]
        public bool Record1SyncEnabled = true;
        /// <summary>
        /// The default is 600 s, which is ten minutes. Validate keeps this value between
        /// SignificantVideoLengthSeconds and 86400 s, which is one day.
        /// </summary>
        [XmlAttribute(AttributeName = "SplitSec")]
        public int VideoSplitSeconds = 10 * 60;
        [XmlAttribute(AttributeName = "RecDelay")]
        public int RecordDelayMilliseconds = 500;
        [XmlAttribute(AttributeName = "VideoMinSec")]
        public int SignificantVideoLengthSeconds = 2;
        [XmlAttribute(AttributeName = "Step")]
        public int StepMilliseconds = 40;

        // Panel Lock Mode
        [XmlAttribute(AttributeName = "LockPanel1")]
        public bool LockControlPanel_1 = true;
        [XmlAttribute(AttributeName = "LockPanel2")]
        public bool LockControlPanel_2 = true;
        // PTZ Parameters
        [XmlAttribute(AttributeName = "ZoomFactor")]
        public float ZoomFactor = 0.4f;
        [XmlAttribute(AttributeName = "PanFactor")]
        public float PanFactor = 0.8f;
        [XmlAttribute(AttributeName = "TiltFactor")]
        public float TiltFactor = 0.8f;
        /// <summary>
        /// Stored as an ISO 8601 duration string; "PT5S" is five seconds.
        /// </summary>
        [XmlAttribute(AttributeName = "ContinuousTimeout")]
        public string PtzTimeout = "PT5S";
        // Volumes parameters
        [XmlAttribute(AttributeName = "Volume1")]
        public float Volume_1 = 0.5f;
        [XmlAttribute(AttributeName = "Volume2")]
        public float Volume_2 = 0.5f;

        [XmlAttribute(AttributeName = "MarkerMode")]
        public MediaMarkerMode MarkerMode = MediaMarkerMode.AdjustEEG;
        #endregion

        public MediaParameters()
        {
        }

        /// <summary>
        /// Возможность получить конкретный описатель устройства
        /// </summary>
        /// <param name="Role">
        /// </param>
        /// <returns></returns>
        public MediaDeviceDescription GetMediaDeviceDescription(MediaDeviceRole Role)
        {
            // Returns the first entry whose Role matches. It returns null when the list is null or
            // when no entry matches.
            if (DevList != null)
            {
                foreach (var item in DevList)
                {
                    if (item.Role == Role)
                        return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Возможность получить состояние режима  синхронизации записи
        /// </summary>
        /// <param name="MediaIndex"></param>
        /// <returns></returns>
        public bool GetRecordSyncMode(int MediaIndex)
        {
            // Any index other than 0, including negative values and 2, reads the second player's
            // flag.
            if (MediaIndex == 0)
                return Record0SyncEnabled;
            return Record1SyncEnabled;
        }

        /// <summary>
        /// Возможность установки состояния  режима синхронизации записи
        /// </summary>
        /// <param name="MediaIndex"></param>
        /// <param name="State"></param>
        public void SetRecordSyncMode(int MediaIndex, bool State)
        {
            if (MediaIndex == 0)
                Record0SyncEnabled = State;
            else
                Record1SyncEnabled = State;
        }

        /// <summary>
        /// Получение значения громкости для экземпляра плеера по индексу.
        /// </summary>
        /// <param name="MediaIndex"></param>
        /// <returns></returns>
        public float GetVolume(int MediaIndex)
        {
            // An index other than 0 or 1 gives a volume of 0.
            if (MediaIndex == 0)
                return Volume_1;
            else if (MediaIndex == 1)
                return Volume_2;
            return 0f;
        }

        /// <summary>
        /// Установка значения громкости для экземпляра плеера по индексу. [0..1]
        /// </summary>
        /// <param name="MediaIndex"></param>
        /// <param name="Value"></param>
        public void SetVolume(int MediaIndex, float Value)
        {
            // Other indices are ignored, and Value is stored without being clamped to 0..1.
            if (MediaIndex == 0)
                Volume_1 = Value;
            else if (MediaIndex == 1)
                Volume_2 = Value;
        }

        [XmlIgnore]
        public double SpeedFactor
        {
            // Computed on every read; for example, SpeedBoost -2 gives 0.25 and SpeedBoost 3 gives
            // 8.
            get { return SpeedBoostToSpeedFactor(SpeedBoost); }
        }

        public void ValidateSpeedBoost()
        {
            if (SpeedBoost < SpeedBoostMin)
                SpeedBoost = SpeedBoostMin;
            if (SpeedBoost > SpeedBoostMax)
                SpeedBoost = SpeedBoostMax;
        }

        public static double SpeedBoostToSpeedFactor(int speedBoost)
        {
            if (speedBoost == 0)
                return 1.0;
            return Math.Pow(2.0, speedBoost);
        }

        /// <summary>
        /// Reverses SpeedBoostToLong by removing the offset of 100, so 103 gives 3. A stored 0 is
        /// read as boost 0, not -100.
        /// </summary>
        public static int LongToSpeedBoost(long value)
        {
            if (value == 0)
                return 0;
            return (int)(value - 100);
        }

        /// <summary>
        /// Adds an offset of 100, so the clamped range -4..4 maps to 96..104 and never produces 0.
        /// </summary>
        public static long SpeedBoostToLong(int speedBoost)
        {
            return speedBoost + 100;
        }

        /// <summary>
        /// Explicit implementation, so it can be called only through an IParametersBase reference;
        /// ForceReset is not used. SignificantVideoLengthSeconds is clamped before
        /// VideoSplitSeconds because the split length uses it as its lower bound. For example,
        /// significant -5 becomes 0, and then a split of -10 is raised to 0.
        /// </summary>
        void IParametersBase.Validate(bool ForceReset)
        {
            ValidateSpeedBoost();

            if (RecordDelayMilliseconds < 0)
                RecordDelayMilliseconds = 0;
            if (RecordDelayMilliseconds > 60 * 1000)
                RecordDelayMilliseconds = 60 * 1000;

            if (SignificantVideoLengthSeconds < 0)
                SignificantVideoLengthSeconds = 0;

            if (VideoSplitSeconds < SignificantVideoLengthSeconds)
                VideoSplitSeconds = SignificantVideoLengthSeconds;
            if (VideoSplitSeconds > 24 * 60 * 60)
                VideoSplitSeconds = 24 * 60 * 60;

            if (DevList != null)
            {
                foreach (var item in DevList)
                {
                    item.Validate();
                }
            }
        }

        public object Clone()
        {
            // MemberwiseClone copies the value fields but would leave the device list shared, so a
            // new list is built from each entry's Clone result, cast back to
            // MediaDeviceDescription.
            MediaParameters tc = MemberwiseClone() as MediaParameters;

            if (DevList != null)
            {
                tc.DevList = new List<MediaDeviceDescription>();
                foreach (MediaDeviceDescription item1 in DevList)
                {
                    tc.DevList.Add(((MediaDeviceParametersBase)item1).Clone() as MediaDeviceDescription);
                }
            }
            else
                tc.DevList = null;

            return tc;
        }
    }
}
