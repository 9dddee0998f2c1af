/*
 * XML-serializable session records: each segment carries a start time and a list of hardware
 * items, each holding a device ID, an index and a counter, and `SessionSegmentList` wraps the list
 * of segments. A segment's start time is held as a `DateTime` but written and read through a
 * string attribute. `Clone` on a segment copies the hardware list and each of its items.
 */
using System.Collections.Generic;
using Ralvidor.CommonData;
using System.Xml.Serialization;
using System;

namespace Ralvidor.ObsaNor.Depository {
    public class SessionSegmentHardwareHierachyItem : ICloneable {
        [XmlAttribute(AttributeName = "DeviceID")]
        public string DeviceID;
        [XmlAttribute(AttributeName = "Index")]
        public int DeviceIndex;
        [XmlIgnore]
        private long _Counter;
        [XmlAttribute(AttributeName = "Counter")]
        public long Counter {
            get {
                return _Counter;
            }
            set {
                _Counter = value;
            }
        }

        /// <summary>
        /// A member-wise copy is enough here because the fields are a string and value types.
        /// </summary>
        public object Clone() {
            return this.MemberwiseClone();
        }
    }

    public class SessionSegment : ICloneable {
        [XmlIgnore]
        public DateTime AbsoluteStartTime;
        /// <summary>
        /// The serializer reads and writes this string property. An unparsable value is ignored, so
        /// the previous `AbsoluteStartTime` stays. A parsed value keeps only the clock time from
        /// `DateTimeOffset.DateTime`, and the offset is dropped.
        /// </summary>
        [XmlAttribute(AttributeName = "StartTime")]
        public string __absoluteStartDateTime {
            get {
                return System.Xml.XmlConvert.ToString(AbsoluteStartTime, System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
            }
            set {
                DateTimeOffset __temp;
                if (DateTimeOffset.TryParse(value, out __temp)) {
                    AbsoluteStartTime = __temp.DateTime;
                }
            }
        }
        public List<SessionSegmentHardwareHierachyItem> HardwareHierachy;

        /// <summary>
        /// The new list holds cloned items, so editing the copy's counters leaves the original
        /// untouched. A null list is left shared as null.
        /// </summary>
        public object Clone() {
            SessionSegment v = this.MemberwiseClone() as SessionSegment;
            if (HardwareHierachy != null) {
                v.HardwareHierachy = new List<SessionSegmentHardwareHierachyItem>();
                foreach (var item in HardwareHierachy) {
                    v.HardwareHierachy.Add(item.Clone() as SessionSegmentHardwareHierachyItem);
                }
            }
            return v;
        }
    }

    public class SessionSegmentList {
        public List<SessionSegment> List;
    }


}
