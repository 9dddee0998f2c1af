/*
 * Keeps the configuration of one acquisition setup: an ordered list of EmitterDescription entries
 * plus reference mode, sampling frequencies, byte-coded gain and mode settings, a private copy of
 * the electrode montage and a bit set of extra-channel options. Lookups by UID scan the list
 * linearly and fall back to -1 or to a fresh UID.NOP entry when nothing matches. FIR coefficients
 * are held once here and handed to each entry's DispMsrValues by SetFir, so SetFir must come after
 * the Add calls for those entries to receive them. Members marked XmlIgnore are left out when an
 * XmlSerializer writes the object.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Ralvidor.Essentials
{
    [Serializable]
    public class EmitterDescriptionFactory : IEnumerable
    {
        // referent operation mode
        public ReferentOperationMode RefMode
        {
            get
            {
                return _refMode;
            }
            set
            {
                _refMode = value;
            }
        }
        private ReferentOperationMode _refMode = ReferentOperationMode.Unassigned;

        // Visualization - montage 
        [XmlIgnore]
        public List<Electrode> _ElectrodeList = null;
        /// <summary>
        /// Read-only view of the field; it is replaced as a whole by SetElectrodeList and stays
        /// null until a non-null list has been set.
        /// </summary>
        [XmlIgnore]
        public List<Electrode> ElectrodeList { get { return _ElectrodeList; } }

        /// <summary>
        /// Copies each electrode through Clone, so later edits to the caller's list or its
        /// electrodes do not reach this copy; a null argument sets the stored list to null rather
        /// than emptying it.
        /// </summary>
        public void SetElectrodeList(List<Electrode> _electrodeList)
        {
            if (_electrodeList != null)
            {
                _ElectrodeList = new List<Electrode>();
                foreach (Electrode el in _electrodeList)
                    _ElectrodeList.Add(el.Clone() as Electrode);
            }
            else _ElectrodeList = null;
        }

        // sampling frequency
        private double _practicalSamplingFrequency = 723;
        /// <summary>
        /// Defaults to 723 until set; the setter has no range check, so zero or negative values are
        /// stored as given.
        /// </summary>
        public double SamplingFrequency
        {
            get { return _practicalSamplingFrequency; }
            set { _practicalSamplingFrequency = value; }
        }

        /// <summary>
        /// Kept apart from SamplingFrequency and defaults to 934; ToString prints only
        /// SamplingFrequency.
        /// </summary>
        private double _carrierSamplingFrequency = 934; // for carrier
        public double CarrierSamplingFrequency
        {
            get { return _carrierSamplingFrequency; }
            set { _carrierSamplingFrequency = value; }
        }

        //gain codes
        [XmlIgnore]
        public byte GainCodeEEG = 0;
        [XmlIgnore]
        public byte GainCodeREF = 0;
        [XmlIgnore]
        public byte GainCodePoly = 0;
        /// <summary>
        /// Like the gain codes, these byte settings are XmlIgnore fields, so an object read back by
        /// XmlSerializer has them at their initial 0.
        /// </summary>
        [XmlIgnore]
        public byte ImpedanceProbingMode = 0;
        [XmlIgnore]
        public byte DataCompressionMode = 0;
        [XmlIgnore]
        public byte DataCompensationMode = 0;

        // extra channels config 
        [XmlIgnore]
        ExtraChannelConfig ExtraChannelConfig = ExtraChannelConfig.None;

        #region Substitution Methodes

        /// <summary>
        /// Sets or clears every bit in config at once: enabling ORs the mask in, disabling ANDs
        /// with its complement, so other options are untouched. Example: with Accelerometer and
        /// Sync set, disabling Sync leaves Accelerometer only.
        /// </summary>
        public void SetExtraChannelConfigState(ExtraChannelConfig config, bool EnabledState)
        {
            if (EnabledState)
            {
                this.ExtraChannelConfig |= config;
            }
            else
            {
                this.ExtraChannelConfig &= ~config;
            }
        }

        /// <summary>
        /// Clears every option, including the three the constructor enables by default.
        /// </summary>
        public void ResetExtraChannelConfigState()
        {
            this.ExtraChannelConfig = Essentials.ExtraChannelConfig.None;
        }

        /// <summary>
        /// Copies the whole option set from the other factory, replacing this one's bits rather
        /// than merging with them.
        /// </summary>
        public void SetExtraChannelConfigState(EmitterDescriptionFactory factory)
        {
            this.ExtraChannelConfig = factory.ExtraChannelConfig;
        }

        /// <summary>
        /// True when at least one bit of flag is set, so a mask of several options tests true if
        /// any one of them is on.
        /// </summary>
        public bool IsExtraChannelConfigFlagSet(ExtraChannelConfig flag)
        {
            return ((ExtraChannelConfig) & flag) != 0;
        }

        #endregion

        /// <summary>
        /// Field initializers have already created the empty list, so ClearAll leaves it empty and
        /// drops any FIR state; the option defaults enable the accelerometer, sync and poly-to-EEG
        /// bits.
        /// </summary>
        public EmitterDescriptionFactory()
        {
            SetDefaultExtraChannelConfigState();
            ClearAll();
        }

        private void SetDefaultExtraChannelConfigState()
        {
            ExtraChannelConfig = (ExtraChannelConfig.AccelerometerChannelEnabled |  // ENABLED(by default)
                    ExtraChannelConfig.SyncChannelsEnabled |                    // ENABLED(by default)
                    ExtraChannelConfig.PolyToEEGModeEnabled);                   // ENABLED(by default)
        }

        /// <summary>
        /// Kept in Add order; nothing prevents duplicate UIDs, and then the forward and backward
        /// index lookups return the first and the last match.
        /// </summary>
        private List<EmitterDescription> list = new List<EmitterDescription>();
        /// <summary>
        /// Shared FIR coefficients and the frequency they were set for; FirFreq is reset to 0
        /// whenever the coefficients are cleared.
        /// </summary>
        private float[] firCoeff = null;
        private int FirFreq = 0;

        public void ClearEmitters()
        {
            list.Clear();
        }

        public void ClearAll()
        {
            ClearEmitters();
            ClearFir();
        }

        /// <summary>
        /// Empties each entry's StatMsrValues where one exists; the entries themselves stay in the
        /// list.
        /// </summary>
        public void ClearStats()
        {
            foreach (EmitterDescription em in list)
            {
                if (em.StatMsrValues != null) em.StatMsrValues.Clear();
            }
        }

        /// <summary>
        /// True only when coefficients are held and were set for exactly this frequency; after
        /// ClearFir it is false for every Freq, including 0.
        /// </summary>
        public bool IsFirValidFor(int Freq)
        {
            if (firCoeff == null) return false;
            return FirFreq == Freq;
        }

        void ClearFir()
        {
            firCoeff = null;
            FirFreq = 0;
        }

        /// <summary>
        /// Stores the array reference itself, not a copy, and passes it to SetFirCoefficients on
        /// each current entry's DispMsrValues. Add does not pass the stored coefficients on, so
        /// entries added afterwards keep whatever they had.
        /// </summary>
        public void SetFir(float[] firCoeff, int Freq)
        {
            this.firCoeff = firCoeff;
            FirFreq = Freq;
            foreach (EmitterDescription em in list)
            {
                if (em.DispMsrValues != null) em.DispMsrValues.SetFirCoefficients(this.firCoeff);
            }
        }

        /// <summary>
        /// Clears the display measure set of each entry that has one; the factory's own FIR array
        /// and frequency are left as they are.
        /// </summary>
        public void InitDispStats(float[] firCoeff = null)
        {
            foreach (EmitterDescription em in list)
            {
                if (em.DispMsrValues != null) em.DispMsrValues.Clear();
            }
        }

        public int EmitterCount { get { return list.Count; } }

        public void Add(EmitterDescription em)
        {
            list.Add(em);
        }

        /// <summary>
        /// An out-of-range index yields a new UID.NOP entry that is not in the list, so callers
        /// never get null, and changes made to that entry are not kept.
        /// </summary>
        public EmitterDescription GetEmitterDescription(int Index)
        {
            if (Index >= 0 && Index < list.Count)
            {
                return list[Index];
            }
            return new EmitterDescription(UID.NOP);
        }

        /// <summary>
        /// Returns the position of the first entry with this UID, or -1 if there is none.
        /// </summary>
        public int GetEmitterDescriptionIndex(UID uid)
        {
            for (int i = 0; i < list.Count; i++)
            {
                EmitterDescription em = list[i];
                if (em.UID == uid) return i;
            }
            return -1;
        }
        public int GetEmitterDescriptionIndexBackward(UID uid)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                EmitterDescription em = list[i];
                if (em.UID == uid) return i;
            }
            return -1;
        }

        public bool IsUIDPresent(UID uid)
        {
            foreach (EmitterDescription em in list)
            {
                if (em.UID == uid) return true;
            }
            return false;
        }

        /// <summary>
        /// Resolves the first matching entry; when none matches, index stays -1 and the int
        /// overload supplies the UID.NOP placeholder.
        /// </summary>
        public EmitterDescription GetEmitterDescription(UID uid)
        {
            int index = -1;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].UID == uid)
                {
                    index = i; break;
                }
            }
            return GetEmitterDescription(index);
        }

        /// <summary>
        /// Returns the HardwareIndex of the first entry with this UID, or -1 if no entry has it.
        /// </summary>
        public int GetHardwareIndex(UID uid)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].UID == uid) return list[i].HardwareIndex;
            }
            return -1;
        }

        /// <summary>
        /// Typed enumeration, so foreach over the factory yields EmitterDescription entries.
        /// </summary>
        public List<EmitterDescription>.Enumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }

        /// <summary>
        /// Non-generic IEnumerable path; it returns the same list enumerator, boxed as IEnumerator.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)list.GetEnumerator();
        }

        /// <summary>
        /// One line per entry in list order, from each entry's own ToString; an empty list gives an
        /// empty string.
        /// </summary>
        public string ShowList()
        {
            StringBuilder sbResult = new StringBuilder();
            foreach (EmitterDescription em in list)
            {
                sbResult.AppendLine(em.ToString());
            }
            return sbResult.ToString();
        }

        /// <summary>
        /// Each line holds the UID, a space and the text of that entry's StatMsrValues.
        /// </summary>
        public string ShowStats()
        {
            StringBuilder sbResult = new StringBuilder();
            foreach (EmitterDescription em in list)
            {
                sbResult.Append(em.UID.ToString() + " ");
                sbResult.AppendLine(em.StatMsrValues.ToString());
            }
            return sbResult.ToString();
        }

        /// <summary>
        /// Header line, e.g. "SF= 723 REF= Unassigned" for a new factory, followed by one line per
        /// entry.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sbResult = new StringBuilder();
            sbResult.Append("SF= ");
            sbResult.Append(SamplingFrequency);
            sbResult.Append(" REF= ");
            sbResult.Append(RefMode);
            sbResult.AppendLine();

            foreach (EmitterDescription em in list)
            {
                sbResult.AppendLine(em.ToString());
            }
            return sbResult.ToString();
        }

        /// <summary>
        /// One line per option ending in True or False; the two info-value lines are marked with an
        /// asterisk and a tab.
        /// </summary>
        public string ExtraChannelConfigToString()
        {
            StringBuilder sbResult = new StringBuilder();
            sbResult.AppendLine("Accell: " + IsExtraChannelConfigFlagSet(Essentials.ExtraChannelConfig.AccelerometerChannelEnabled));
            sbResult.AppendLine("SyncChan: " + IsExtraChannelConfigFlagSet(Essentials.ExtraChannelConfig.SyncChannelsEnabled));
            sbResult.AppendLine("Feedback: " + IsExtraChannelConfigFlagSet(Essentials.ExtraChannelConfig.FeedbackChannelEnabled));
            sbResult.AppendLine("PulseOxy: " + IsExtraChannelConfigFlagSet(Essentials.ExtraChannelConfig.PulseOximeterChannelsEnabled));
            sbResult.AppendLine("PolyToEEG: " + IsExtraChannelConfigFlagSet(Essentials.ExtraChannelConfig.PolyToEEGModeEnabled));
            sbResult.AppendLine("*IV_IMP: \t" + IsExtraChannelConfigFlagSet(Essentials.ExtraChannelConfig.InfoValue_ImpedancelDataEnabled));
            sbResult.AppendLine("*IV_DC: \t" + IsExtraChannelConfigFlagSet(Essentials.ExtraChannelConfig.InfoValue_DCDataEnabled));
            return sbResult.ToString();
        }

    }
}
