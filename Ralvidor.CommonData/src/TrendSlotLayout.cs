using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A trend slot of a dashboard: the trend kind it shows, the curves chosen by the user,
    /// its channel configuration, active contacts and bands.
    /// </summary>
    [Serializable]
    public class TrendSlotLayout : ICloneable
    {
        public TrendKind Kind = new TrendKind();

        [XmlAttribute]
        public UID UserPrimaryUID;

        [XmlAttribute]
        public UID UserSecondaryUID;

        [XmlIgnore]
        public TrendKindParameters KindPars = new TrendKindParameters();
        public TrendChannelConfigurationMode ChannelConfigMode;
        public string MatrixCompactFileName;
        [XmlIgnore]
        public UID ActivePrimaryUID;
        [XmlIgnore]
        public UID ActiveSecondaryUID;
        [XmlIgnore]
        public BandSet ActiveBands;
        public string BandsCompactFileName;
        [XmlIgnore]
        public AverageMatrix AvMatrix;
        [XmlAttribute]
        public DataValueMode ValueMode;
        [XmlIgnore]
        public GradientScaleAdjust Adj_GradientScale;
        public ValueScaleAdjust Adj_ValueScale;

        /// <summary>The slot's number on its board.</summary>
        [XmlAttribute]
        public int InstanceID;

        /// <summary>The slot's height in unscaled pixels.</summary>
        [XmlAttribute]
        public int Wideness = 60;

        public bool InfoSectionsVisible = true;

        [XmlIgnore]
        public System.Collections.Generic.List<TrendInfoSectionBase> InfoSectionList;

        /// <summary>What keeps the slot from showing its trend; OK while it shows.</summary>
        [XmlIgnore]
        public TrendErrorState ErrorState = TrendErrorState.OK;

        /// <summary>Whether the channels the slot shows stand in the montage of the record.</summary>
        [XmlIgnore]
        public bool PresentInMontage = true;

        [XmlIgnore]
        public bool Valid { get { return Kind != null && KindPars != null; } }

        /// <summary>A title the slot shows instead of its kind's name; null for the kind's name.</summary>
        public string Title;

        /// <summary>The slot shows its status (info) bar.</summary>
        public bool StatusBarEnabled = true;

        /// <summary>The slot's position (from 0) on its board, as the board was last built.</summary>
        [XmlIgnore]
        public int PositionIndex_ = -1;

        /// <summary>The slot has not been calculated yet since it was laid out.</summary>
        [XmlIgnore]
        public bool PrimaryRecalculation = true;

        /// <summary>A calculation run is to calculate this slot.</summary>
        [XmlIgnore]
        public bool RequiresRecalculation;

        public string GetSlotTitle(bool Short = false)
        {
            if (!string.IsNullOrEmpty(Title)) return Title;
            return Kind == null ? string.Empty : Kind.BaseType.ToString();
        }

        /// <summary>The slot's title as its context menu heads it.</summary>
        public string GetContextMenuTitle()
        {
            return GetSlotTitle(false);
        }

        /// <summary>Takes the kind's settings (kind, parameters, height, recent bands) from a template.</summary>
        public void Assign(TrendKindParameters Template)
        {
            if (Template == null) return;
            KindPars = Template;
            if (Template.Kind != null) Kind = (TrendKind)Template.Kind.Clone();
            Wideness = Template.CommonWideness;
            if (string.IsNullOrEmpty(BandsCompactFileName)) BandsCompactFileName = Template.RecentBandsCompactFileName;
        }

        /// <summary>The slot takes the settings last chosen for its kind.</summary>
        public void SetRecentParameters()
        {
            if (KindPars != null && !string.IsNullOrEmpty(KindPars.RecentBandsCompactFileName))
                BandsCompactFileName = KindPars.RecentBandsCompactFileName;
        }

        /// <summary>A copy made for a new slot drops what bound the original to its data.</summary>
        public void ClearDependencies()
        {
            ActivePrimaryUID = UID.Undefined;
            ActiveSecondaryUID = UID.Undefined;
            ActiveBands = null;
            AvMatrix = null;
            Adj_GradientScale = null;
            InfoSectionList = null;
            ErrorState = TrendErrorState.OK;
            PresentInMontage = true;
            PrimaryRecalculation = true;
            RequiresRecalculation = false;
        }

        /// <summary>The low and high value of the slot's scale (value scale dimensions 0 and 1).</summary>
        public void GetDoubleScales(ref double Low, ref double High)
        {
            if (Adj_ValueScale == null || Adj_ValueScale.Dimensions < 2) return;
            Low = Adj_ValueScale[0].Value;
            High = Adj_ValueScale[1].Value;
        }

        public void SetDoubleScales(double Low, double High)
        {
            if (Adj_ValueScale == null) Adj_ValueScale = new ValueScaleAdjust();
            while (Adj_ValueScale.Dimensions < 2) Adj_ValueScale.__Values.Add(new ValueScaleAdjustValue());
            Adj_ValueScale[0].Value = Low;
            Adj_ValueScale[1].Value = High;
        }

        /// <summary>Pixels a value unit for a slot of that height, and the value at its bottom; -1 where the scale is empty.</summary>
        public double GetValueFactor(double Height, out double Low)
        {
            Low = 0;
            double High = 0;
            GetDoubleScales(ref Low, ref High);
            return High > Low ? Height / (High - Low) : -1;
        }

        public double GetValueFactor(double Height)
        {
            double Low;
            return GetValueFactor(Height, out Low);
        }

        /// <summary>Units of the values the slot's kind shows.</summary>
        public MeasureUnits GetScaleUnits()
        {
            switch (ValueMode)
            {
                case DataValueMode.EstimatedPower:
                case DataValueMode.Square: return MeasureUnits.V_SQR;
                case DataValueMode.SqrtAmplitude:
                case DataValueMode.Sqrt: return MeasureUnits.V_SQRT;
            }
            return MeasureUnits.V;
        }

        /// <summary>
        /// The gradient's range: its upper end lowered (Dir above 0, the shades deepen) or raised by
        /// its step factor within its bounds; Dir 0 takes the widest range back. False where the
        /// slot is painted through no gradient.
        /// </summary>
        public bool ChangeNormalization(int Dir)
        {
            GradientScaleAdjust adj = Adj_GradientScale;
            if (adj == null) return false;
            float To = (Dir > 0) ? adj.Norm_To / adj.StepFactor : (Dir < 0) ? adj.Norm_To * adj.StepFactor : adj.ToMax;
            if (adj.ToMax > adj.ToMin) To = Math.Min(Math.Max(To, adj.ToMin), adj.ToMax);
            adj.Norm_From = adj.FromMin;
            adj.Norm_To = To;
            adj.DefaultDetected = Dir == 0;
            return true;
        }

        public RequiredBandsMode GetBandsMode()
        {
            return KindPars == null ? RequiredBandsMode.NotRequired : KindPars.BandsMode;
        }

        /// <summary>Each modification of a kind keeps its own gradient scale.</summary>
        public int GetGradientScaleAdjustID()
        {
            return Kind == null ? 0 : Kind.Modification;
        }

        /// <summary>Takes a copy of the given value scale where one is given; an empty scale where none stands.</summary>
        public void ValidateValueScaleAdjust(ValueScaleAdjust Sample)
        {
            if (Sample != null) Adj_ValueScale = (ValueScaleAdjust)Sample.Clone();
            if (Adj_ValueScale == null) Adj_ValueScale = new ValueScaleAdjust();
        }

        public TrendSlotLayout()
        {
        }

        public TrendSlotLayout(TrendKind Kind)
        {
            this.Kind = Kind;
        }

        /// <summary>A slot of the described trend: its kind and its title.</summary>
        public TrendSlotLayout(TrendDescription Description) : this((TrendKind)Description.Kind.Clone())
        {
            Title = Description.SlotTitle;
        }

        public object Clone()
        {
            TrendSlotLayout result = (TrendSlotLayout)MemberwiseClone();
            if (Kind != null) result.Kind = (TrendKind)Kind.Clone();
            if (KindPars != null) result.KindPars = (TrendKindParameters)KindPars.Clone();
            if (Adj_ValueScale != null) result.Adj_ValueScale = (ValueScaleAdjust)Adj_ValueScale.Clone();
            return result;
        }
    }
}
