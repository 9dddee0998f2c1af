/*
 * Time node that adds TempTime, a working timestamp that the full constructor sets from ExactTime
 * and that is excluded from XML. Clone is a shallow MemberwiseClone, which is a full copy for
 * TempTime because DateTime is a value type.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using MS = Ralvidor.Essentials;

namespace Ralvidor.ObsaNor
{
    /// <summary>
    /// Представляет узел корректировки времени синхронизации для прогонщика
    /// </summary>
    public class TimeNodeEx : TimeNode, ICloneable
    {
        /// <summary>
        /// The parameterless constructor, which XML loading uses, leaves TempTime at
        /// DateTime.MinValue.
        /// </summary>
        public TimeNodeEx() : base()
        {
        }

        public TimeNodeEx(TimeNodeFlags Flags, long InputTicks, long RecTicks, DateTime ExactTime, DateTime CorrectedTime)
            : base(Flags, InputTicks, RecTicks, ExactTime, CorrectedTime)
        {
            TempTime = ExactTime;
        }

        /// <summary>
        /// Временная метка для прогонщика
        /// </summary>
        [XmlIgnore]
        public DateTime TempTime;

        public override object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
