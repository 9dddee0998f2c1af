/*
 * Describes one recorded media piece: its type, device, track, start time and expanded offset
 * range, plus a temporary file and the final compact file name. XmlSerializer sees only the
 * attribute-mapped members; enum, date and temporary-path values reach XML through string or int
 * shadow properties that convert in both directions. The offset range is stored as a start plus a
 * length, so Stop is always derived. FinalizeFile is the step that moves the temporary file to a
 * generated name and records the resulting compact name, which is then serialized as the FileName
 * attribute.
 */
namespace Ralvidor.ObsaNor
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    using Ralvidor.CommonData;
    using Ralvidor.Essentials;

    /// <summary>
    /// Serialized under the XML type name "Segment". Fields marked XmlIgnore exist only in memory
    /// and are lost on a serialize/deserialize round trip.
    /// </summary>
    [XmlType("Segment")]
    public class MediaSegment : ICloneable
    {
        [XmlIgnore]
        public MediaSegmentType MediaType;

        [XmlAttribute(AttributeName = "DeviceID")]
        public string DeviceID;

        [XmlAttribute(AttributeName = "TrackID")]
        public int TrackID;

        [XmlIgnore]
        public SegmentRecordState RecState;     // Flag: Was the segment recorded within this session or reused from other session/etc?

        [XmlIgnore]
        public bool Inputing;                   // Flag: Was there data inputs at least once?        

        [XmlIgnore]
        public bool Valid = true;

        [XmlIgnore]
        public DateTime AbsoluteStartTime;

        [XmlIgnore]
        public long ExpandedInputOffsetStart = 0;
        [XmlIgnore]
        public long ExpandedInputOffsetStop = 0;        // Extended range SplitMediaFile

        /// <summary>
        /// Not serialized, and Clone resets it to null so a copy never shares this list with its
        /// source.
        /// </summary>
        [XmlIgnore]
        public List<TickInterval> KeepList = null;


        /// <summary>
        /// Backing storage for the range: only the start and the length are kept, and
        /// ExpandedOffsetStop is computed from them.
        /// </summary>
        [XmlIgnore]
        private long _ExpandedOffsetStart;        
        
        [XmlIgnore]
        private long _ExpandedOffsetLength;

        [XmlAttribute(AttributeName = "FileName")]
        public string CompactFileName;
 
        [XmlIgnore]
        public MediaPath TempMediaPath;

        /// <summary>
        /// Passed to CommonProc.MoveFile as its timeout argument.
        /// </summary>
        private const int MoveFileTimeOut = 5000;


        public MediaSegment()
        {
        }

        public MediaSegment(MediaSegmentType MediaType, string DeviceID, int TrackID)
        {
            this.SetParameters(MediaType, DeviceID, TrackID);
        }

        public void SetParameters(MediaSegmentType MediaType, string DeviceID, int TrackID)
        {
            this.MediaType = MediaType;
            this.DeviceID = DeviceID;
            this.TrackID = TrackID;
        }

        [XmlAttribute(AttributeName = "Type")]
        public int __MediaType
        {
            get
            {
                return (int)this.MediaType;
            }

            set
            {
                this.MediaType = (MediaSegmentType)value;
            }
        }

        [XmlAttribute(AttributeName = "StartTime")]
        public string __absoluteStartDateTime
        {
            get
            {                
                // RoundtripKind writes the DateTimeKind into the text, so a Utc or Local value
                // keeps its zone marker in XML.
                return XmlConvert.ToString(this.AbsoluteStartTime, XmlDateTimeSerializationMode.RoundtripKind);
            }

            set
            {
                DateTimeOffset dto = new DateTimeOffset();
                // Parsing through DateTimeOffset and then taking .DateTime keeps the clock time as
                // written and drops any offset. If the text does not parse, AbsoluteStartTime
                // keeps its previous value.
                if (DateTimeOffset.TryParse(value, out dto))
                {
                    this.AbsoluteStartTime = dto.DateTime;
                }
            }
        }

        /// <summary>
        /// Builds an HHmmss string from the start time; for example, 09:05:07 gives "090507".
        /// FinalizeFile passes this into the generated file name.
        /// </summary>
        public string GetCompactTime()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.AbsoluteStartTime.Hour.ToString("D2"));
            sb.Append(this.AbsoluteStartTime.Minute.ToString("D2"));
            sb.Append(this.AbsoluteStartTime.Second.ToString("D2"));            
            return sb.ToString();
        }       

        /// <summary>
        /// Start and Length are the serialized pair; Stop is recomputed from them after reading.
        /// </summary>
        [XmlAttribute(AttributeName = "Start")]
        public long ExpandedOffsetStart
        {
            get
            {
                return this._ExpandedOffsetStart;
            }

            set
            {
                this._ExpandedOffsetStart = value;
            }
        }

        [XmlIgnore]
        public long ExpandedOffsetStop
        {
            get
            {
                return this._ExpandedOffsetStart + this._ExpandedOffsetLength;
            }

            // Setting Stop stores a length relative to the current start. With Start 100, setting
            // Stop to 250 stores length 150. If Start later becomes 200, Stop reads 350, so set
            // Start before Stop.
            set
            {
                this._ExpandedOffsetLength = value - this._ExpandedOffsetStart;
            }            
        }

        [XmlAttribute(AttributeName = "Length")]
        public long ExpandedOffsetLength
        {
            get
            {
                // Always equal to the stored length, because Stop is start plus length.
                return this.ExpandedOffsetStop - this._ExpandedOffsetStart;
            }

            set
            {
                this._ExpandedOffsetLength = value;
            }
        }

        [XmlAttribute(AttributeName = "TemporaryFileName")]
        public string CompactTemporaryFileName__
        {
            get
            {
                // Returns null when the temporary path is not valid, so XmlSerializer omits the
                // TemporaryFileName attribute.
                return this.TempMediaPath.IsValid ? this.TempMediaPath.CompactFileName : null;
            }
            
            set
            {                
                // A value without a root has a fixed rooted prefix placed in front, so
                // MediaPath.Parse always receives a rooted path; for example, "seg.dat" is parsed
                // as "C:\C\seg.dat".
                if( !string.IsNullOrEmpty(Path.GetPathRoot(value)))
                {
                    this.TempMediaPath = MediaPath.Parse(value);
                }
                else
                {
                    this.TempMediaPath = MediaPath.Parse(@"C:\C\" + value);
                }
            }
        }

        /// <summary>FinalizeFile, the move made before returning.</summary>
        public bool FinalizeFile(ref string ResultFileName)
        {
            // C# binds a one-argument call to this overload rather than to the one with an
            // optional flag. It always requests a non-async move.
            return FinalizeFile(ref ResultFileName, false);
        }

        // Moves temporary media file to its destination according to mediaPath
        public bool FinalizeFile(ref string ResultFileName, bool AsyncEnabled = false)
        {
            bool MoveComplete = false;
            // Cleared first, so with no valid temporary path the caller receives an empty name
            // together with false.
            ResultFileName = "";

            if (this.TempMediaPath.IsValid)
            {
                // Construct new full media file path
                MediaPath mp = this.TempMediaPath;
                // The destination name is built from the media type's prefix and extension, the
                // track ID, the HHmmss start time and the current compact temporary name.
                mp.GenerateFileName(this.MediaType.GetPrefix(), this.TrackID, this.GetCompactTime(), this.MediaType.GetExtention(), this.TempMediaPath.CompactFileName);

                // Set result file name
                ResultFileName = mp.FullFileName;

                // Actually move file or simply ignore it
                MoveComplete = CommonProc.MoveFile(this.TempMediaPath.FullFileName, mp.FullFileName, MoveFileTimeOut, AsyncEnabled);

                // Updated whether or not MoveFile reported success, so CompactFileName may name a
                // file that was not moved.
                this.CompactFileName = mp.CompactFileName;
            }

            return MoveComplete;
        }

        public object Clone()
        {
            // A shallow copy: every field and property value is carried over except KeepList,
            // which is reset below.
            MediaSegment temp = this.MemberwiseClone() as MediaSegment;
            temp.KeepList = null;
            return temp;
        }

        /// <summary>
        /// Diagnostic one-line summary of the track, offset range, start time, file, flags and
        /// temporary path state.
        /// </summary>
        public override string ToString()
        {            
            StringBuilder sb = new StringBuilder();
            sb.Append("TR" + this.TrackID.ToString());
            sb.AppendFormat(" [{0}-{1}] ", this.ExpandedOffsetStart, this.ExpandedOffsetStop);
            sb.Append(this.AbsoluteStartTime.ToDetailedTimeString(false));
            sb.Append(" file: " + this.CompactFileName);            
            sb.Append(" rec: " + this.RecState.ToString() +
                             " inputs: " + this.Inputing.ToString() +
                             " Valid " + this.Valid.ToString());

            if (this.TempMediaPath.IsValid)
            {
                sb.Append(" TEMP " + this.TempMediaPath.ToString());
            }
            else
            {
                sb.Append(" NO TEMP");
            }            
                
            return sb.ToString();
        }
    }
}
