/*
 * Defines TimeNode, a time mark that holds flags, input and record tick positions, an exact time
 * and a corrected time. In XML the ticks are plain attributes, the flags are written as text
 * through CommonProc conversions, and the times are round-trip strings. An exact time whose text
 * ends with "Z" is read back with Kind Utc. Nodes are ordered by corrected time alone.
 * TimeNodeFlagsExtentions tests flag bits and builds the compact flag text that ToString shows.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using System.Xml;

namespace Ralvidor.ObsaNor
{
    /// <summary>
    /// Describes a time mark container class.
    /// </summary>
    public class TimeNode : ICloneable, IComparable
    {
        /// <summary>
        /// Not serialized directly; the "Flags" attribute proxy converts it to and from text.
        /// </summary>
        [XmlIgnore] public TimeNodeFlags Flags;

        /// <summary>
        /// Абсолютное время (UTC) установки отметки.
        /// </summary>
        [XmlIgnore] public DateTime ExactTime;

        /// <summary>
        /// Корректные время (Локальное) установки отметки.
        /// </summary>
        [XmlIgnore] public DateTime CorrectedTime;

        /// <summary>
        /// Both tick counts are written as plain numeric attributes, unlike the flags and times,
        /// which go through string proxies.
        /// </summary>
        [XmlAttribute(AttributeName = "InputTicks")] public long InputTicks;
        [XmlAttribute(AttributeName = "RecTicks")] public long RecTicks;

        /// <summary>
        /// Дополнительные флаги события.
        /// </summary>
        [XmlAttribute(AttributeName = "Flags")] public string __Flags { get { return CommonProc.DWORDToStr(((UInt32)Flags), 16); } set { this.Flags = (TimeNodeFlags)(UInt32)CommonProc.StrToDWORD(value, 16); } }
        /// <summary>
        /// Абсолютное время (UTC) установки отметки.
        /// </summary>
        [XmlAttribute(AttributeName = "Timer")] public string __ExactTime { get { return XmlConvert.ToString(ExactTime, XmlDateTimeSerializationMode.RoundtripKind); } set { DateTimeOffset res = new DateTimeOffset(); if (DateTimeOffset.TryParse(value, out res)) ExactTime = value.EndsWith("Z") ? DateTime.SpecifyKind(res.DateTime, DateTimeKind.Utc) : res.DateTime; } }
        /// <summary>
        /// Корректные время (Локальное) установки отметки.
        /// </summary>
        [XmlAttribute(AttributeName = "TimeCorr")] public string __CorrectedTime { get { return XmlConvert.ToString(CorrectedTime, XmlDateTimeSerializationMode.RoundtripKind); } set { DateTimeOffset res = new DateTimeOffset(); if (DateTimeOffset.TryParse(value, out res)) CorrectedTime = res.DateTime; } }

        /// <summary>
        /// Any kind other than Exact or Corrected falls through to ExactTime.
        /// </summary>
        public virtual DateTime GetTime(TimeKind kind)
        {
            switch(kind)
            {
                case TimeKind.Exact:
                    return ExactTime;
                case TimeKind.Corrected:
                    return CorrectedTime;
            }
            return ExactTime;
        }

        /// <summary>
        /// Any kind other than Exact or Corrected is ignored, and no field changes.
        /// </summary>
        public virtual void SetTime(DateTime time, TimeKind kind)
        {
            switch(kind)
            {
                case TimeKind.Exact:
                    ExactTime = time;
                break;
                case TimeKind.Corrected:
                    CorrectedTime = time;
                break;
            }
        }



        /// <summary>
        /// Stores every argument as given, with no check of the order of the ticks or the times.
        /// </summary>
        public TimeNode(TimeNodeFlags Flags, long InputTicks, long RecTicks, DateTime ExactTime, DateTime CorrectedTime)
        {
            this.Flags = Flags;
            this.InputTicks = InputTicks;
            this.RecTicks = RecTicks;
            this.ExactTime = ExactTime;
            this.CorrectedTime = CorrectedTime;
        }

        /// <summary>
        /// Copies only the five TimeNode fields; any extra data in the TimeNodeEx is not carried
        /// over.
        /// </summary>
        public TimeNode(TimeNodeEx node_)
        {
            Flags = node_.Flags;
            InputTicks = node_.InputTicks;
            RecTicks = node_.RecTicks;
            ExactTime = node_.ExactTime;
            CorrectedTime = node_.CorrectedTime;
        }

        /// <summary>
        /// Needed by XmlSerializer, which requires a parameterless constructor; every field keeps
        /// its default value.
        /// </summary>
        public TimeNode() {}

        /// <summary>
        /// Flags.Describe gives the dotted short codes, so a node with only Key set ends with "
        /// f=K.".
        /// </summary>
        public override string ToString()
        {
            return " i:" + InputTicks.ToString() +
                   " r:" + RecTicks.ToString() + 
                   " E:" + ExactTime.ToDetailedTimeString(false) + 
                   " C:" + CorrectedTime.ToDetailedTimeString(false) +
                   " f=" + Flags.Describe();
        }

        /// <summary>
        /// Virtual and shallow, so subclasses can extend it; every field here is a value type, so
        /// the copy is independent.
        /// </summary>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Compares CorrectedTime only, so two nodes with the same corrected time rank as equal
        /// even when their ticks or exact times differ.
        /// </summary>
        public int CompareTo(Object obj)
        {
            TimeNode node = obj as TimeNode;
            if (node.CorrectedTime < this.CorrectedTime)
                return 1;
            if (node.CorrectedTime > this.CorrectedTime)
                return -1;

            return 0;
        }
    }

    public static class TimeNodeFlagsExtentions
    {
        public static bool IsRecStart(this TimeNodeFlags flags)
        {
            return (flags & TimeNodeFlags.RecStart) != 0;
        }

        public static bool IsRecStop(this TimeNodeFlags flags)
        {
            return (flags & TimeNodeFlags.RecStop) != 0;
        }

        public static bool IsRecEvent(this TimeNodeFlags flags)
        {
            return (flags & TimeNodeFlags.RecEvents)!=0;
        }

        public static bool IsKey(this TimeNodeFlags flags)
        {
            return (flags & TimeNodeFlags.Key)!=0;
        }

        /// <summary>
        /// A node is removable unless it carries a bit from RecEvents, so this is the opposite of
        /// IsRecEvent.
        /// </summary>
        public static bool IsRemovable(this TimeNodeFlags flags)
        {
            if ((flags & TimeNodeFlags.RecEvents) > 0) return false;
            return true;
        }
        /// <summary>
        /// Walks bits 0 to 31 from low to high and appends a short code for each known flag. Every
        /// set bit adds "." even when it has no code, so an unknown bit shows as a lone ".". When k
        /// is 31, 1 &lt;&lt; k is negative as an int, but the cast to UInt32 still yields the top
        /// bit.
        /// </summary>
        public static string Describe(this TimeNodeFlags type)
        {
            UInt32 u = (UInt32)type;
            StringBuilder sb = new StringBuilder();
            for (int k = 0; k < 32; k++)
            {
                UInt32 e = (UInt32)(1 << k);
                if ((u & e) != 0)
                {
                    switch ((TimeNodeFlags)e)
                    {
                        case TimeNodeFlags.Interruption: sb.Append("I"); break;
                        case TimeNodeFlags.Key: sb.Append("K"); break;
                        case TimeNodeFlags.MandatoryKey: sb.Append("MK"); break;
                        case TimeNodeFlags.NotRecorded: sb.Append("nr"); break;
                        case TimeNodeFlags.Recorded: sb.Append("r"); break;
                        case TimeNodeFlags.RecStart: sb.Append("ri"); break;
                        case TimeNodeFlags.RecStop: sb.Append("ro"); break;
                        case TimeNodeFlags.Redundant: sb.Append("D"); break;
                        case TimeNodeFlags.TestBreak: sb.Append("X"); break;
                    }
                    sb.Append(".");
                }
            }
            return sb.ToString();
        }
    }
}
