using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Settings a dashboard keeps for one trend kind.
    /// </summary>
    [Serializable]
    public class TrendKindParameters : ICloneable
    {
        public TrendKind Kind = new TrendKind();

        /// <summary>Colours the user gave this kind; null where the kind's default applies.</summary>
        public ColorStorage _DefaultBackColor;

        public ColorStorage _DefaultForeColor;

        /// <summary>The colours a slot of this kind paints with; the stored colour where the user gave one.</summary>
        [XmlIgnore]
        public System.Drawing.Color BackColor { get { return _DefaultBackColor != null ? _DefaultBackColor.ToColor() : System.Drawing.Color.White; } }

        [XmlIgnore]
        public System.Drawing.Color ForeColor { get { return _DefaultForeColor != null ? _DefaultForeColor.ToColor() : System.Drawing.Color.Black; } }

        [XmlIgnore]
        public System.Drawing.Color SecondaryColor { get { return System.Drawing.Color.Red; } }

        [XmlIgnore]
        public System.Drawing.Color GridColor { get { return System.Drawing.Color.Gray; } }

        [XmlIgnore]
        public System.Drawing.Color LightGridColor { get { return System.Drawing.Color.LightGray; } }

        /// <summary>The value past which a gradient or impedance slot marks a value as critical.</summary>
        public int EdgeValue;

        /// <summary>What the mouse wheel does over a slot of this kind, without and with the modifier key.</summary>
        public TrendMouseWheelAction PrimaryWheelAction = TrendMouseWheelAction.ChangeScale;
        public TrendMouseWheelAction SecondaryWheelAction = TrendMouseWheelAction.ChangeSecondaryScale;

        /// <summary>The height (unscaled pixels) every slot of this kind takes.</summary>
        public int CommonWideness = 60;

        public void SetCommonWidenesss(int Value)
        {
            CommonWideness = Value;
        }

        /// <summary>Which channels a trend of this kind needs.</summary>
        public RequiredChannelMode ChannelMode;
        public bool PartialRepeaterEnabled;
        public bool ChannelMatrixSupported;

        /// <summary>The band set last chosen for this kind.</summary>
        public string RecentBandsCompactFileName;

        [XmlElement("GradientScale")]
        public List<GradientScaleAdjust> GradientScaleAdjustList;

        /// <summary>The kind's calculation settings, set by the dashboard.</summary>
        [XmlIgnore]
        public TrendCalculationParameters CalcParams;

        /// <summary>The spectrum kinds and the kinds drawn from bands of a spectrum show bands; the others none.</summary>
        [XmlIgnore]
        public RequiredBandsMode BandsMode
        {
            get
            {
                switch (Kind == null ? TrendBaseDataType.None : Kind.BaseType)
                {
                    case TrendBaseDataType.BAND:
                    case TrendBaseDataType.HBAND:
                    case TrendBaseDataType.HFO:
                    case TrendBaseDataType.EXPR:
                    case TrendBaseDataType.INDEX:
                    case TrendBaseDataType.DSA:
                    case TrendBaseDataType.Spectrum:
                    case TrendBaseDataType.Spectrum2:
                    case TrendBaseDataType.Spectrum3:
                    case TrendBaseDataType.AEEG2:
                    case TrendBaseDataType.AutoSpectrum:
                        return RequiredBandsMode.Full;
                }
                return RequiredBandsMode.NotRequired;
            }
        }

        [XmlIgnore]
        public bool RequiresBands { get { return BandsMode != RequiredBandsMode.NotRequired; } }

        [XmlIgnore]
        public bool RequiresChannel { get { return ChannelMode != RequiredChannelMode.None; } }

        /// <summary>The kinds painted through a gradient scale.</summary>
        [XmlIgnore]
        public bool RequiresGradientScaleAdjust
        {
            get
            {
                switch (Kind == null ? TrendBaseDataType.None : Kind.BaseType)
                {
                    case TrendBaseDataType.BodyPos:
                    case TrendBaseDataType.BTBracket:
                    case TrendBaseDataType.Spectrum:
                    case TrendBaseDataType.AutoSpectrum:
                    case TrendBaseDataType.Impedance:
                        return true;
                }
                return false;
            }
        }

        /// <summary>The kind's gradient scale setting of that ID, made (Created) where there was none.</summary>
        public GradientScaleAdjust GetGradientScaleAdjust(int ID, out bool Created)
        {
            Created = false;
            if (GradientScaleAdjustList == null) GradientScaleAdjustList = new List<GradientScaleAdjust>();
            GradientScaleAdjust adj = GradientScaleAdjustList.Find(a => a.ID == ID);
            if (adj == null)
            {
                adj = new GradientScaleAdjust(ID);
                GradientScaleAdjustList.Add(adj);
                Created = true;
            }
            return adj;
        }

        /// <summary>A stored colour left empty (zero) is dropped, so the kind's default applies.</summary>
        public void ValidateColors()
        {
            if (_DefaultBackColor != null && _DefaultBackColor.ToUint() == 0) _DefaultBackColor = null;
            if (_DefaultForeColor != null && _DefaultForeColor.ToUint() == 0) _DefaultForeColor = null;
        }

        public TrendKindParameters()
        {
        }

        public TrendKindParameters(TrendKind Kind)
        {
            this.Kind = Kind;
        }

        /// <summary>When the kind is calculated again; SetMandatoryParameters adds the bits the kind requires.</summary>
        [XmlAttribute]
        public TrendRecalcMode RecalcMode;

        /// <summary>The scale is fitted to the values after each calculation.</summary>
        [XmlAttribute]
        public bool AutoCorrectScaleAfterRecalc = true;

        /// <summary>The kind builds an occurrence of the session (heart rate, spikes, sleep stages).</summary>
        [XmlIgnore]
        public bool OccurrenceBased
        {
            get
            {
                switch (Kind == null ? TrendBaseDataType.None : Kind.BaseType)
                {
                    case TrendBaseDataType.CalculateOccurrences:
                    case TrendBaseDataType.CalculateHR:
                    case TrendBaseDataType.SpikeDetection:
                    case TrendBaseDataType.StagesOfSleep:
                    case TrendBaseDataType.HR:
                    case TrendBaseDataType.Spikes:
                    case TrendBaseDataType.SleepStages:
                        return true;
                }
                return false;
            }
        }

        /// <summary>The commands the kind's trend menu offers: the scale reset, which fits a trace to its values and a gradient kind (a spectrum) to its bins.</summary>
        [XmlIgnore]
        public TrendCommandAvailability CommandAvail
        {
            get { return TrendCommandAvailability.ResetScale; }
        }

        /// <summary>A board shows the kind once: its occurrence is the session's only one.</summary>
        [XmlIgnore]
        public bool Singular { get { return OccurrenceBased; } }

        /// <summary>The kind is calculated from the record; live values (impedance, battery, DC, events) are not.</summary>
        [XmlIgnore]
        public bool RecalculateAvailable
        {
            get
            {
                switch (Kind == null ? TrendBaseDataType.None : Kind.BaseType)
                {
                    case TrendBaseDataType.None:
                    case TrendBaseDataType.Impedance:
                    case TrendBaseDataType.Impedances:
                    case TrendBaseDataType.Battery:
                    case TrendBaseDataType.DC:
                    case TrendBaseDataType.DC_Test:
                    case TrendBaseDataType.DataEvent:
                    case TrendBaseDataType.Events:
                        return false;
                }
                return true;
            }
        }

        /// <summary>A channel of that contact suits the kind: one of a signal (EEG, bio, pulse, extra, AD) where the kind takes a channel at all.</summary>
        public bool ChannelTypeSupported(Ralvidor.Essentials.UID uid)
        {
            if (ChannelMode == RequiredChannelMode.None) return false;
            Ralvidor.Essentials.UTID type = Ralvidor.Essentials.UIDDefaultsEx.GetType(uid);
            return (type & (Ralvidor.Essentials.UTID.EEG | Ralvidor.Essentials.UTID.BIO | Ralvidor.Essentials.UTID.PULSE | Ralvidor.Essentials.UTID.EXTRA | Ralvidor.Essentials.UTID.AD)) != 0;
        }

        /// <summary>Adds the recalculation the kind requires: occurrence kinds rebuild their occurrence, the others go with the session.</summary>
        public void SetMandatoryParameters()
        {
            RecalcMode &= ~(TrendRecalcMode.OccurrenceDependentSingular | TrendRecalcMode.SessionLinked);
            RecalcMode |= OccurrenceBased ? TrendRecalcMode.OccurrenceDependentSingular : TrendRecalcMode.SessionLinked;
        }

        public void SetDefaultParameters()
        {
        }

        public void Validate()
        {
            if (Kind == null) Kind = new TrendKind();
        }

        public void Validate(DashboardLayout Layout)
        {
            Validate();
        }

        public object Clone()
        {
            TrendKindParameters result = (TrendKindParameters)MemberwiseClone();
            if (Kind != null) result.Kind = (TrendKind)Kind.Clone();
            if (_DefaultBackColor != null) result._DefaultBackColor = (ColorStorage)_DefaultBackColor.Clone();
            if (_DefaultForeColor != null) result._DefaultForeColor = (ColorStorage)_DefaultForeColor.Clone();
            if (GradientScaleAdjustList != null)
                result.GradientScaleAdjustList = GradientScaleAdjustList.ConvertAll(a => (GradientScaleAdjust)a.Clone());
            return result;
        }
    }
}
