/*
 * Defines Occurrence, an event record with an optional tail span, cluster list, link restrictions
 * and per-UID values, and maps it to XML through XmlSerializer attributes. XmlIgnore runtime
 * fields are paired with string or numeric proxy properties that omit defaults (-1 IDs,
 * NotAService) and split the global type into an older-reader Type plus an exact hex TypeCode. A
 * long Attributes mask, which SetDefaultAttributes fills per global type, drives the read-only
 * capability flags. Tail bounds are kept in expanded and collapsed coordinates, and
 * SnapTailToClusterBounds and IntegrateCluster pull them to the first and last cluster. Clone
 * deep-copies the tail, its clusters and the link restrictions.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.ComponentModel;

using Ralvidor.Essentials;
using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor.Depository
{
    //------------------------------------------------------------
    // Класс:       Occurrence
    // Назначение:  Многокомпонентное событие (явное или неявное)
    //------------------------------------------------------------
    [Serializable()]
    public class Occurrence : ICloneable
    {
        //---------------- Общие поля

        // Выделено
        [XmlIgnore]
        public bool Selected = false;

        // Заголовок "проглочен"
        [XmlIgnore]
        public bool CaptionSwallowed = false;

        // Хвост "проглочен"
        [XmlIgnore]
        public bool TailSwallowed = false;

        // Недействительное значение смещения (начала хвоста событий)
        [XmlIgnore]
        public const long InvalidOffsetValue = -10000;

        // Вспомогательная отметка
        [XmlIgnore]
        public long Tag = 0;

        // Коллапсированная длина
        [XmlIgnore]
        public long CollapsedLength;
        /// <summary>
        /// Paired with ExpandedOffset by GetExpandedInterval, but only for an ErrorMark occurrence
        /// that has no tail.
        /// </summary>
        [XmlIgnore]
        public long ExpandedLength = 0;
        
        // Вид события
        [XmlAttribute("Name")]
        public string Name;


        //---------------- Штрихкоды

        public const double CombHorizontalSteps = 10;
        public const double CombVerticalSteps = 5;
        
        // Сервисное событие?
        [XmlIgnore]
        public ServiceOccurrenceMode ServiceMode = ServiceOccurrenceMode.NotAService;
    
        // Активно
        [XmlAttribute("Active")]
        public bool Active = true;

        // Состояние
        [XmlIgnore]
        public OccurrenceStatus Status = OccurrenceStatus.Normal;
        
        // Глобальный тип события
            [XmlAttribute("Script")]
            public string Script = null;
        /// <summary>
        /// Written as hex only when the compatible type differs from the real one, so XML from a
        /// type older readers see correctly carries only Type. For example, PulseMark writes
        /// TypeCode as its hex value and Type as GenericEvent. On reading, a non-null hex string
        /// overwrites globalType outright.
        /// </summary>
        [XmlAttribute("TypeCode")]
        public string GlobalTypeCode
        {
            get
            {
                if (GetCompatibleGlobalType(globalType) != globalType)
                {
                    return CommonProc.DWORDToStr((uint)globalType, 16);
                }
                else
                    return null;
            }
            set
            {
                if (value != null)
                {
                    globalType = (GlobalOccurrenceType)CommonProc.StrToDWORD(value, 16);
                }
            }
        }

        /// <summary>
        /// The real global type; GlobalType, TypeCode and Type all read or write this field.
        /// </summary>
        GlobalOccurrenceType globalType = GlobalOccurrenceType._unknown;
        /// <summary>
        /// The switch reads the globalType field, not the argument. Types in the first group map to
        /// themselves, PulseMark maps to GenericEvent, and every other type, Comment and
        /// SelectionBorder included, maps to _unknown.
        /// </summary>
        GlobalOccurrenceType GetCompatibleGlobalType(GlobalOccurrenceType type)
        {
            switch (globalType)
            {
                case GlobalOccurrenceType.NewFileFragment:
                case GlobalOccurrenceType.TimeStamp:
                case GlobalOccurrenceType.Spike:
                case GlobalOccurrenceType.ErrorMark:
                case GlobalOccurrenceType.GenericEvent:
                case GlobalOccurrenceType.MagicMarker1:
                case GlobalOccurrenceType.RRPeakWave:
                case GlobalOccurrenceType._reserved_4:
                case GlobalOccurrenceType._reserved_3:
                case GlobalOccurrenceType._reserved_7:
                case GlobalOccurrenceType._reserved_8:
                    return globalType;

                case GlobalOccurrenceType.PulseMark: return GlobalOccurrenceType.GenericEvent;

                case GlobalOccurrenceType.Comment:
                case GlobalOccurrenceType.SelectionBorder:
                default:
                    return GlobalOccurrenceType._unknown;


            }
        }

        /// <summary>
        /// Serialized as "Type", the reduced value from GetCompatibleGlobalType.
        /// </summary>
        [XmlAttribute("Type")]	// compatible with older versions
        public GlobalOccurrenceType _globalTypeCompatible
        {
            get { return GetCompatibleGlobalType(globalType); }
            set
            {
                // Only fills an unset type, so a type already set (for instance by TypeCode) is
                // not replaced by the reduced value.
                if (globalType == GlobalOccurrenceType._unknown)
                    globalType = value;
            }
        }

        /// <summary>
        /// Direct access to the real type with no mapping; SetDefaultAttributes and the interval
        /// getters branch on it.
        /// </summary>
        [XmlIgnore]
        public GlobalOccurrenceType GlobalType
        {
            get
            {
                return globalType;
            }
            set
            {
                globalType = value;
            }
        }

        // Признак действительности (for XML serializer)
        [XmlIgnore]
        public bool UpToDate = true;
        /// <summary>
        /// Carries Status as its raw number; any number is cast back, including values that no
        /// OccurrenceStatus member names.
        /// </summary>
        [XmlAttribute("Status")]
        public uint _status { get { return (uint)Status; } set { Status = (OccurrenceStatus)value; } }

        //------------ Геттеры-сеттеры

        // ID of occurrence group (session)
        [XmlIgnore]
        public int GroupID = -1;
        /// <summary>
        /// -1 means no group and makes the element absent from the XML.
        /// </summary>
        [XmlElement("Group")]
        public string _GroupID
        {
            get { return (GroupID != -1) ? GroupID.ToString() : null; }
            // int.TryParse leaves 0 on failure, so an unparsable string gives group 0, not -1;
            // only a null value restores -1.
            set { if (value != null) { int id = -1; int.TryParse(value, out id); GroupID = id; } else GroupID = -1; } 
        }
        
        [XmlIgnore]
        public int ID = -1;
        /// <summary>
        /// Same scheme as the group: -1 is omitted, a null value gives -1, and an unparsable string
        /// gives 0.
        /// </summary>
        [XmlAttribute("ID")]
        public string __ID { get { return (ID != -1) ? ID.ToString() : null; } set { if (value != null) { int id = -1; int.TryParse(value, out id); ID = id; } else ID = -1; } }
        


        //------------ File offset (XML serialized - compatibility)

        [XmlAttribute("Offset")]
        public long ExpandedOffset = -1;

        // относительное смещение события в развертке относительно начала входного файла, он же absolute time
        // базис отсчета всегда неразвертануый
        [XmlIgnore]
        public long ExpandedInputOffset = -1; 

        [XmlIgnore]
        public long CollapsedOffset = -1;


        //------------ Date and time (XML serialized)

        [XmlIgnore]
        public DateTime AbsoluteDateTime = DateTime.MinValue;
        
        /// <summary>
        /// Written in round-trip form, so a local or UTC kind survives the text.
        /// </summary>
        [XmlAttribute("DateTime")]
        public string __absolutedatetime
        {
            get { return XmlConvert.ToString(AbsoluteDateTime, XmlDateTimeSerializationMode.RoundtripKind); }
            set 
            {
                DateTimeOffset dt = new DateTimeOffset();
                // Parsed through DateTimeOffset and reduced to its DateTime, which drops the
                // offset. On a parse failure the previous value stays.
                if (DateTimeOffset.TryParse(value, out dt))
                    AbsoluteDateTime = dt.DateTime;
            }
        }
        /// <summary>
        /// Builds a timestamp string with a fixed year and random month, day, hour, minute and
        /// second, each two digits, and parses it. BaseDateTime does not take part.
        /// </summary>
        public void GenerateDateTime(DateTime BaseDateTime)
        {
            string s = "2010" + "-" + 
                        (CommonProc.GetRandom(12) + 1).ToString("D2") + "-" +
                        (CommonProc.GetRandom(29) + 1).ToString("D2") + "T" + 
                        (CommonProc.GetRandom(12) + 1).ToString("D2") + ":" +
                        (CommonProc.GetRandom(60)).ToString("D2") + ":" +
                        (CommonProc.GetRandom(60)).ToString("D2");
            // A string that does not parse leaves the current time instead.
            try { this.AbsoluteDateTime = DateTime.Parse(s); }
            catch { this.AbsoluteDateTime = DateTime.Now; }
        }
	
       	//------- iterator

       	//  iterator must be set manually in consequent objects
       	[XmlIgnore]
       	public int Index = -1;

        /// <summary>
        /// NotAService is omitted from the XML; any other mode is written by its enum name.
        /// </summary>
        [XmlAttribute("ServiceMode")]
        public string __ServiceMode
        {
            get
            {
                if (ServiceMode == ServiceOccurrenceMode.NotAService)
                    return null;
                else
                    return ServiceMode.ToString();
            }
            set
            {
                // Enum.IsDefined with a string matches member names exactly, so a number or a
                // differently cased name falls through to NotAService.
                if((value != null) && Enum.IsDefined(typeof(ServiceOccurrenceMode), value))
                {
                    ServiceOccurrenceMode svm;
                    if (Enum.TryParse<ServiceOccurrenceMode>(value, out svm))
                    {
                        ServiceMode = svm;
                        return;
                    }
                }

                ServiceMode = ServiceOccurrenceMode.NotAService;
            }
        }
        

        /// <summary>
        /// Capability bits read by the flag properties below. The default 771 is 512|256|2|1:
        /// Captioned, Swallowable, CaptionMovable and Removable.
        /// </summary>
        [XmlAttribute("Attr")]
        public long Attributes = 771;

        // Хвост события
        [XmlElement("Tail")]
        public OccurrenceTail Tail = null;

        [XmlElement("UIDData")]
        public OccurrenceUIDData UIDData = null;

        /// <summary>
        /// List of constraints on this occurrence regarding other ones
        /// </summary>
        [XmlElement("Restrictions")]
        public OccurrenceLinkRestrictions LinkRestrictions = null;


        //---------------- Функции обработки хвоста событий
        public bool SnapTailToClusterBounds()
        {
            // Snaps the tail to its clusters: the start goes to the first cluster's start, also
            // copied to the occurrence's own offsets, and the stop to the last cluster's stop.
            // Returns true if either end moved. For example, tail 90..300 with clusters 100..150
            // and 200..260 becomes 100..260 with ExpandedOffset 100. Returns false with no tail,
            // no cluster list or no items.
            Occurrence ocr = this;

            if (ocr.Tail == null)
                return false;

            if (ocr.Tail.Clustered == false)
                return false;

            if (ocr.Tail.Clusters.Items.Count == 0)
                return false;
            
            TailCluster prevc = null;
            // Clusters must be ascending by expanded start for the first and last item to be the
            // bounds; a descending pair only shows a message box and the method carries on.
            for (int i = 0; i < ocr.Tail.Clusters.Items.Count; i++)
            {
                TailCluster newc = ocr.Tail.Clusters.Items[i];
                if ((prevc != null) && (prevc.ExpandedOffsetStart > newc.ExpandedOffsetStart))
                {
                    // NON-ORDERED CLUSTERS

                    System.Windows.Forms.MessageBox.Show("CLUSTER ORDER FAILED " + ocr.Tail.Clusters.ToString());
                }
                prevc = newc;
            }

            bool res = false;

            TailCluster left  = ocr.Tail.Clusters.Items[0];
            TailCluster right = ocr.Tail.Clusters.Items[ocr.Tail.Clusters.Items.Count - 1];

            // compute missing coords if needed
            if (left != null)
            {
                // Only the expanded start is compared; when it differs, both the expanded and
                // collapsed starts are copied.
                if (left.ExpandedOffsetStart != Tail.ExpandedOffsetStart)
                {
                    ocr.Tail.ExpandedOffsetStart = left.ExpandedOffsetStart;
                    ocr.ExpandedOffset = left.ExpandedOffsetStart;

                    ocr.Tail.CollapsedOffsetStart = left.CollapsedOffsetStart;
                    ocr.CollapsedOffset = left.CollapsedOffsetStart;

                    res = true;
                }
            }
            if (right != null)
            {
                // Likewise, the expanded stop decides whether both stops are copied. The
                // occurrence has no stop field of its own, so only the tail changes.
                if (right.ExpandedOffsetStop != Tail.ExpandedOffsetStop)
                {
                    ocr.Tail.ExpandedOffsetStop = right.ExpandedOffsetStop;
                    ocr.Tail.CollapsedOffsetStop = right.CollapsedOffsetStop;

                    res = true;
                }
            }

            return res;
        }


        //---------------- Функция получения части длины события
        public TickInterval GetCollapsedInterval()
        {
            // The tail's collapsed span if there is a tail; otherwise a span only for ErrorMark,
            // from CollapsedOffset over CollapsedLength. Any other untailed occurrence gives null.
            TickInterval interval = null;

            if (Tail != null)
            {
                interval = new TickInterval(Tail.CollapsedOffsetStart, Tail.CollapsedOffsetStop);
            }
            else if (GlobalType == GlobalOccurrenceType.ErrorMark)
            {
                interval = new TickInterval(CollapsedOffset, CollapsedOffset + CollapsedLength);
            }
            
            return interval;
        }
        /// <summary>
        /// The expanded counterpart of GetCollapsedInterval with the same null rule, using
        /// ExpandedOffset and ExpandedLength for ErrorMark.
        /// </summary>
        public TickInterval GetExpandedInterval()
        {
            TickInterval interval = null;

            if (Tail != null)
            {
                interval = new TickInterval(Tail.ExpandedOffsetStart, Tail.ExpandedOffsetStop);
            }
            else if (GlobalType == GlobalOccurrenceType.ErrorMark)
            {
                interval = new TickInterval(ExpandedOffset, ExpandedOffset + ExpandedLength);
            }

            return interval;
        }


        //---------------- Общеклассные виртуальные функции
        public virtual string GetDisplayedTitle(bool AddTimeEnabled, bool ShowMillisecondsEnabled) { return ""; }
        /// <summary>
        /// The base versions return an empty string.
        /// </summary>
        public virtual string GetDisplayedTitleText(string _text) { return ""; }
        public virtual string GetDisplayedTitleText() { return ""; }
        public virtual string GetDisplayedTitleTime(DateTime dateTime, bool ShowMillisecondsEnabled) { return ""; }


        //---------------- Конструктор
        public Occurrence()
        {
            // empty
        }
        /// <summary>
        /// Sets only the type; Attributes keeps 771 until SetDefaultAttributes is called.
        /// </summary>
        public Occurrence(GlobalOccurrenceType globalType)
        {
            this.GlobalType = globalType;
        }
        /// <summary>
        /// Creates a tail over the given expanded span and aligns ExpandedOffset with its start.
        /// The collapsed offsets stay unset.
        /// </summary>
        public Occurrence(GlobalOccurrenceType globalType, long ExpandedOffsetStart, long ExpandedOffsetStop)
        {
            this.GlobalType = globalType;
            this.ExpandedOffset = ExpandedOffsetStart;
            this.Tail = new OccurrenceTail(ExpandedOffsetStart, ExpandedOffsetStop);
        }


        //---------------- Атрибуты по умолчанию
        public virtual void SetDefaultAttributes()
        {
            // Most cases replace the mask outright; ErrorMark and the default case carry some old
            // bits through from this copy.
            long oldAttr = this.Attributes; // сохранение target bits
            switch (this.GlobalType)
            {
                case GlobalOccurrenceType.NewFileFragment:
                    break;

                case GlobalOccurrenceType.PatientMark:
                    this.Attributes = 512;
                    break;

                case GlobalOccurrenceType.Spike:
                    this.Attributes = 768;
                    break;

                case GlobalOccurrenceType.BlockMarker:
                    this.Attributes = 4865;
                    break;

                case GlobalOccurrenceType.Artifact:
                    this.Attributes = 769;
                    break;

                case GlobalOccurrenceType._reserved_3:
                    this.Attributes = 8960;
                    break;

                case GlobalOccurrenceType._reserved_7:
                case GlobalOccurrenceType._reserved_8:
                    this.Attributes = 768;
                    break;

                // 576 is Captioned|Listable; the old TimeOrigin bit 16384 is kept, so an error
                // mark that was a time origin stays one.
                case GlobalOccurrenceType.ErrorMark:
                    this.Attributes = 576;
                    this.Attributes |= (oldAttr & 16384);
                    break;

                // NewFileFragment breaks out above and keeps its current mask; each case here
                // replaces it.
                case GlobalOccurrenceType.GenericEvent:
                    this.Attributes = 38795;
                    break;

                case GlobalOccurrenceType.MagicMarker1:
                    this.Attributes = 38841;
                    break;

                case GlobalOccurrenceType.PulseMark:
                    this.Attributes = 384;
                    break;

                case GlobalOccurrenceType.RRPeakWave:
                    this.Attributes = 37256;
                    break;

                case GlobalOccurrenceType._reserved_4:
                    this.Attributes = 0;
                    break;

                case GlobalOccurrenceType.Comment:
                    this.Attributes = 384;
                    break;

                case GlobalOccurrenceType.SelectionBorder:
                    this.Attributes = 384;
                    break;

                case GlobalOccurrenceType._reserved_5:
                    this.Attributes = 898;
                    break;

                case GlobalOccurrenceType.PsychedShape:
                    this.Attributes = 262528;
                    break;

                case GlobalOccurrenceType.ForeignDataHolder:
                    this.Attributes = (long)1413129;
                    break;

                case GlobalOccurrenceType.HypoxemiaPulse:
                    this.Attributes = 1146881;
                    break;

                case GlobalOccurrenceType._reserved_6:
                    this.Attributes = (long)7831945;
                    break;

                case GlobalOccurrenceType.TimeStamp: // в т.ч. разрыв записи
                default:
                    {
                        // The base mask 37775 holds Removable, the tail movement bits,
                        // Collapsible, Highlight, Swallowable, BodyDetectable and
                        // TailFrameVisible. A non-service occurrence adds 1538 (CaptionEditable,
                        // Captioned, CaptionMovable), a service one only 514, which lacks
                        // CaptionEditable.
                        this.Attributes = 37775;

                        if (this.ServiceMode == ServiceOccurrenceMode.NotAService)
                        {
                            this.Attributes |= 1538;
                        }
                        else
                        {
                            this.Attributes |= 514;
                        }

                        // Old bits in 1538 are kept, so a service occurrence whose caption was
                        // already editable stays editable.
                        this.Attributes |= oldAttr & 1538;

                    }
                    break;
            }
        }


        //-----------------------------

        [XmlIgnore]
        public bool CaptionMovable
        {
            // Each flag below tests one bit of Attributes, and two of them test a pair. Only
            // Captioned and TimeOrigin can be changed through their properties; the rest change
            // only through Attributes.
            get { return (this.Attributes & 2) > 0; }
        }

        [XmlIgnore]
        public bool TailHorizontallyMovable
        {
            get { return (this.Attributes & 8) > 0; }
        }
        [XmlIgnore]
        public bool TailVerticallyMovable
        {
            get { return (this.Attributes & 4) > 0; }
        }
        [XmlIgnore]
        public bool Removable
        {
            get { return (this.Attributes & 1) > 0; }
        }
        [XmlIgnore]
        public bool Collapsible
        {
            get { return (this.Attributes & 16) > 0; }
        }
        [XmlIgnore]
        public bool TimeBreaker
        {
            get { return (this.Attributes & 32) > 0; }
        }
        [XmlIgnore]
        public bool Highlight
        {
            get { return (this.Attributes & 128) > 0; }
        }
        [XmlIgnore]
        public bool Listable
        {
            get { return (this.Attributes & 64) > 0; }
        }
        [XmlIgnore]
        public bool Swallowable
        {
            get { return (this.Attributes & 256) > 0; }
        }
        [XmlIgnore]
        public bool Captioned
        {
            get { return (this.Attributes & 512) > 0; }
            // Sets or clears bit 512 alone; the other bits are untouched.
            set { if (value == true) this.Attributes |= 512; else this.Attributes &= ~512; }
        }
        [XmlIgnore]
        public bool CaptionEditable
        {
            get { return (this.Attributes & 1024) > 0; }
        }
        [XmlIgnore]
        public bool BodyDetectable
        {
            get { return (this.Attributes & 4096) > 0; }
        }
        [XmlIgnore]
        public bool Activetable
        {
            get { return (this.Attributes & 8192) > 0; }
        }
        [XmlIgnore]
        public bool TimeOrigin
        {
            get { return (this.Attributes & 16384) > 0; }
            // Sets or clears bit 16384, the bit SetDefaultAttributes keeps for ErrorMark.
            set { if (value == true) this.Attributes |= 16384; else this.Attributes &= ~16384; }
        }
        [XmlIgnore]
        public bool TailFrameVisible
        {
            get { return (this.Attributes & 32768) > 0; }
        }
        [XmlIgnore]
        public bool ClusterLeftEdgeDetectable
        {
            get { return (this.Attributes & 65536) > 0; }
        }
        [XmlIgnore]
        public bool ClusterRightEdgeDetectable
        {
            get { return (this.Attributes & 131072) > 0; }
        }

        [XmlIgnore]
        public bool ClusterBodyDetectable
        {
            get { return (this.Attributes & 262144) > 0; }
        }
        [XmlIgnore]
        public bool ClusterAnyEdgeDetectable
        {
            // 196608 is 65536|131072, true if either the left- or right-edge detect bit is set.
            get { return (this.Attributes & 196608) > 0; }
        }

        [XmlIgnore]
        public bool ClusterLeftEdgeMovable
        {
            get { return (this.Attributes & 1048576) > 0; }
        }
        [XmlIgnore]
        public bool ClusterRightEdgeMovable
        {
            get { return (this.Attributes & 2097152) > 0; }
        }
        [XmlIgnore]
        public bool ClusterBodyMovable
        {
            get { return (this.Attributes & 4194304) > 0; }
        }
        [XmlIgnore]
        public bool ClusterAnyEdgeMovable
        {
            // 3145728 is 1048576|2097152, true if either the left- or right-edge move bit is set.
            get { return (this.Attributes & 3145728) > 0; }
        }
        //-----------------------------

        //-------- Doubler
        public object Clone()
        {
            // MemberwiseClone copies fields shallowly, so the tail and the link restrictions are
            // cloned again below, while UIDData stays the same object in both copies.
            Occurrence ocr = (Occurrence)this.MemberwiseClone();
            if (this.Tail != null)
                ocr.Tail = (OccurrenceTail)this.Tail.Clone();
            else
                ocr.Tail = null;

            if (this.LinkRestrictions == null)
                ocr.LinkRestrictions = null;
            else
                ocr.LinkRestrictions = this.LinkRestrictions.Clone() as OccurrenceLinkRestrictions;

            return ocr;
        }

    } // class Occurrence



    //------------------------------------------------------------
    // Класс:       OccurrenceTail
    // Назначение:  Хвост события
    //------------------------------------------------------------
    [Serializable()]
    public class OccurrenceTail : ICloneable
    {
        // хвост события занимает следующие координаты
        [XmlAttribute("OffsetStart")]
        public long ExpandedOffsetStart = 0;
        /// <summary>
        /// The tail's span in expanded coordinates, the only coordinates written to XML.
        /// </summary>
        [XmlAttribute("OffsetStop")]
        public long ExpandedOffsetStop = 0;


        // только после коллапса
        [XmlIgnore]
        public long CollapsedOffsetStart = 0;
        /// <summary>
        /// Collapsed coordinates are not serialized; SetBounds or SnapTailToClusterBounds fill
        /// them.
        /// </summary>
        [XmlIgnore]
        public long CollapsedOffsetStop = 0;

        // процедура контроля целостности хвоста при сохранении/загрузке
        [XmlIgnore]
        public uint IntegrityCheckSum=0;
        
        // информация обо всех кластерах
        [XmlIgnore]
        public bool Clustered
        {
            // True only when both the cluster list and its item list exist; an empty item list
            // still counts.
            get
            {
                if ((this.Clusters != null) && (this.Clusters.Items != null))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Null for an unclustered tail; IntegrateCluster and SnapTailToClusterBounds then do
        /// nothing.
        /// </summary>
        public TailClusterList Clusters = null;
        /// <summary>
        /// Hands the cluster to the list and then resets the expanded bounds to the first start and
        /// last stop. When no items remain, the bounds become 10..20. The collapsed bounds are not
        /// touched.
        /// </summary>
        public void IntegrateCluster(TailCluster cluster, bool ConcatenationEnabled = false)
        {
            if (this.Clusters == null)
                return;

            this.Clusters.IntegrateItem(cluster, 0, ConcatenationEnabled);

            if (this.Clusters.Items.Count > 0)
            {
                this.ExpandedOffsetStart  = this.Clusters.Items[0].ExpandedOffsetStart;
                this.ExpandedOffsetStop   = this.Clusters.Items[this.Clusters.Items.Count - 1].ExpandedOffsetStop;
            }
            else
            {
                this.ExpandedOffsetStart = 10;
                this.ExpandedOffsetStop = 20;
            }
        }

        //-------- Конструктор
        public OccurrenceTail()
        {
        }
        /// <summary>
        /// Marks both ends as set with state bits 1 and 2, which the default constructor leaves at
        /// 0.
        /// </summary>
        public OccurrenceTail(long Start, long Stop)
        {
            ExpandedOffsetStart = Start;
            ExpandedOffsetStop = Stop;
            IntervalState = 1 | 2;
        }

        //-------- Функция указания границ хвоста
        public void SetBounds(TickIntervalSimple TickInt)
        {
            // Copies all four coordinates from the interval in one step, so expanded and collapsed
            // bounds stay in step.
            this.ExpandedOffsetStart = TickInt.ExpandedOffsetStart;
            this.ExpandedOffsetStop = TickInt.ExpandedOffsetStop;

            this.CollapsedOffsetStart = TickInt.CollapsedOffsetStart;
            this.CollapsedOffsetStop = TickInt.CollapsedOffsetStop;
        }
        

        //-------- Состояние хвоста
        [XmlAttribute("AltStart")]
        public int AltitudeStart = 0;
        [XmlAttribute("AltStop")]
        public int AltitudeStop = 10000;

        /// <summary>
        /// Bits 1 and 2 are set by the span constructor. In the 0xF00 nibble, 0x100 means collapsed
        /// and 0x400 means forced collapsed.
        /// </summary>
        [XmlAttribute("State")]
        public int IntervalState = 0;

        //-------- Оператор
        public override string ToString()
        {
            // Shows the collapsed bounds and the raw state, not the serialized expanded bounds.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(" L = {0}", this.CollapsedOffsetStart);
            sb.AppendFormat(" R = {0}", this.CollapsedOffsetStop);
            sb.AppendFormat(" S = {0}", this.IntervalState);
            return sb.ToString();
        }

        //-------- 
        // Назначение: Проверка текущего состояния хвоста на отношение к коллапсированному либо развёрнутому состоянию
        // Выход: true = хвост в коллапсированном состоянии, false = хвост в развёрнутом состоянии
        //-------------------------------
        public bool IsCollapsed()
        {
            // Only the 0xF00 nibble counts. It must equal 0x100 exactly, or include 0x400. For
            // example, 0x103 masks to 0x100 and is collapsed; 0x300 is not; 0x500 is, through the
            // 0x400 bit.
            int state = this.IntervalState & 0xF00;
            if (state == 0x100)
                return true;
            else if (0 < (state & 0x400))	// forced collaped mode
                return true;
            else
                return false;
        }

        //-------- 
        // Назначение: Проверка текущего состояния хвоста на отношение к коллапсированному жесткому состоянию
        // Выход: true = хвост в принудительном коллапсированном состоянии, false - нет
        //-------------------------------
        public bool IsForcedCollapsed()
        {
            // True whenever bit 0x400 is set, whatever the other bits in the nibble are.
            int state = this.IntervalState & 0xF00;
            if ((state & 0x400) > 0)	// forced collaped mode
                return true;
            else
                return false;
        }


        //-------- Doubler
        public object Clone()
        {
            // The cluster list is cloned so the copy's clusters can change without touching this
            // tail.
            OccurrenceTail t = this.MemberwiseClone() as OccurrenceTail;
            if(this.Clusters != null)
                t.Clusters = this.Clusters.Clone() as TailClusterList;
            else
                t.Clusters = null;

            return t;
        }

    } // class OccurrenceTail


    /// <summary>
    /// Pairs a UID with a numeric value.
    /// </summary>
    [Serializable()]
    public class OccurrenceUIDDataEntry
    {
        public OccurrenceUIDDataEntry()
        {

        }
        public OccurrenceUIDDataEntry(UID UID)
        {
            this.UID = UID;
        }
        public OccurrenceUIDDataEntry(UID UID, double Value)
        {
            this.UID = UID;
            this.Value = Value;
        }

        /// <summary>
        /// CT_WrongValue marks an entry whose UID was never given.
        /// </summary>
        [XmlAttribute("UID")]
        public UID UID = UID.CT_WrongValue;

        [XmlAttribute("Value")]
        public double Value = 0;
    }

    /// <summary>
    /// Per-UID values held by an occurrence, tagged with a device index and a description.
    /// </summary>
    [Serializable()]
    public class OccurrenceUIDData
    {
        /// <summary>
        /// Written as repeated Entry elements directly inside UIDData, with no wrapping list
        /// element.
        /// </summary>
        [XmlElement("Entry")]
        public List<OccurrenceUIDDataEntry> Entries = new List<OccurrenceUIDDataEntry>();

        [XmlAttribute("DeviceIndex")]
        public int DeviceIndex = 0;

        [XmlAttribute("Description")]
        public string Description = "";
    }
}
