/*
 * Wraps one composite channel together with per-channel processing data: primary and referent
 * UIDs, name, units, filter check code, calibration, a copy of the electrode, and an optional
 * `UnionDataBox` buffer. Constructors either set only the UIDs or fill everything from a channel
 * through `CreateWrapper`. That path leaves no data box, so one must be created or attached
 * afterwards. `Clone` gives a new wrapper that shares the channel, electrode and data box with the
 * source.
 */
using System;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using System.Text;

namespace Ralvidor.ObsaNor {
    public class Wrapper : ICloneable {
        /// <summary>
        /// Null on wrappers made from UIDs alone, and on those built from a null channel.
        /// </summary>
        public CompositeChannel channel_;
        public int DeviceIndex {
            get;
            private set;
        } = -1;
        public UID PrimaryUID {
            get;
            private set;
        } = UID.UNDEFINED;
        public UID SecondaryUID {
            get;
            private set;
        } = UID.UNDEFINED;
        public string Name {
            get;
            private set;
        } = "";
        public int FilterCheckCode {
            get;
            private set;
        }
        public MeasureUnits Units {
            get;
            private set;
        }
        public bool RequiresRealViewChannel = false;
        public bool RequiresRealInputChannel = false;
        public bool RequiredChannelValid = false;
        private Electrode _electrodeInstance;
        public float CalGain {
            get;
            private set;
        } = 1.0f;
        public float CalOffset {
            get;
            private set;
        }
        public bool Calibrating = false;
        public uint IndividualityID {
            get;
            private set;
        }
        public float UPS {
            get;
            private set;
        } = 1.0f;
        public Electrode ElectrodeInstance {
            get { return _electrodeInstance; }
        }
        private UnionDataBox dataBox_;
        public int LastResamplingValue;// контроль мультитаймфрейма. работает в паре с FilterCheckCode
        public float Weight = 0.0f;
        public byte ActiveFlags = 0xFF;
        public int ProcessorIndex = -1; // for UpdateSession_ChannelsSortedByType fast finding.
        /// <summary>
        /// Never resizes, and returns null until a box has been created or set.
        /// </summary>
        public UnionDataBox GetDataBox() {
            return GetDataBox(0);
        }
        /// <summary>
        /// A nonzero length resizes an existing box in place. A missing box is not created, so the
        /// result can still be null.
        /// </summary>
        private UnionDataBox GetDataBox(int TargetLength) {
            if (TargetLength != 0 && dataBox_ != null) {
                dataBox_.CheckLength(TargetLength);
            }
            return dataBox_;
        }
        public void SetDataBox(UnionDataBox dataBox) {
            dataBox_ = dataBox;
        }
        /// <summary>
        /// Replaces any box already held. A length of zero or less leaves a fresh, unallocated
        /// `UnionArray` that can be sized later through `CheckLength`.
        /// </summary>
        public UnionDataBox CreateDataBox(int InitialLength = 0) {
            dataBox_ = new UnionDataBox();
            // первый проход, память еще не выделена:
            if (InitialLength > 0) {
                dataBox_.union.SetLength(InitialLength);
            } else {
                dataBox_.union = new UnionArray();
            }
            return dataBox_;
        }
#region CONSTRUCTORS
        /// <summary>
        /// These UID-only constructors leave `channel_` null, `DeviceIndex` -1, `Name` empty, and
        /// the calibration gain at 1.
        /// </summary>
        public Wrapper(UID uid) {
            PrimaryUID = uid;
            SecondaryUID = UID.UNDEFINED;
        }
        public Wrapper(UID uid, UID ref_uid) {
            PrimaryUID = uid;
            SecondaryUID = ref_uid;
        }
        public Wrapper(UID uid, UID ref_uid, int DeviceIndex) {
            PrimaryUID = uid;
            SecondaryUID = ref_uid;
            this.DeviceIndex = DeviceIndex;
        }
        public Wrapper(UID uid, UID ref_uid, float Weight) {
            PrimaryUID = uid;
            SecondaryUID = ref_uid;
            this.Weight = Weight;
        }
        public Wrapper(CompositeChannel channel_, int DeviceIndex, float UnitsPerSample, Electrode electrode) {
            this.CreateWrapper(channel_, DeviceIndex, UnitsPerSample, electrode);
        }
#endregion
        /// <summary>
        /// A view channel supplies the referent UID, units and filter check code. An input channel
        /// supplies calibration, and any other channel type keeps gain 1 and offset 0. A null
        /// channel gives a placeholder wrapper with `UNDEFINED` UIDs, and `UPS` stays 1.
        /// </summary>
        private void CreateWrapper(CompositeChannel channel_, int DeviceIndex, float UnitsPerSample, Electrode electrode) {
            if (channel_ != null) {
                this.channel_ = channel_;
                this.DeviceIndex = DeviceIndex;
                PrimaryUID = channel_.UID;

                if (channel_ is ViewCompositeChannel viewChannel) {
                    SecondaryUID = viewChannel.REF_UID;
                    Units = viewChannel.Units;
                    FilterCheckCode = viewChannel.FilterCheckCode;
                } else {
                    if (channel_ is InputCompositeChannel inpChannel) {
                        CalOffset = inpChannel.CalOffset;
                        CalGain = inpChannel.CalGain;
                    }
                    SecondaryUID = UID.UNDEFINED;
                    Units = MeasureUnits.UNDEFINED;
                }

                Name = channel_.Name;
                IndividualityID = 0;
                UPS = UnitsPerSample;
                // ELECTRODE INSTANCE COPY:
                if (electrode != null) {
                    // The electrode is cloned so that later changes to the caller's electrode
                    // don't reach this wrapper.
                    _electrodeInstance = (Electrode)electrode.Clone();
                } else {
                    _electrodeInstance = null;
                }
            } else { // NOP CHANNELS          
                this.channel_ = null;
                this.DeviceIndex = -1;
                PrimaryUID = UID.UNDEFINED;
                Name = "NOP CHANNELS";
                IndividualityID = 0;
                _electrodeInstance = null;
            }
            // Any previous box is dropped, so buffers must be created or set after construction.
            dataBox_ = null;
        }
        public override string ToString() {
            StringBuilder stb = new StringBuilder();
            stb.Append("WRAPPER. UIDS: " + PrimaryUID.ToString() + "-" + SecondaryUID.ToString());
            stb.Append(" WRAPPER HASH [" + this.GetHashCode().ToString("X8") + "]");
            if (dataBox_ != null) {
                stb.Append(" DataBox = [" + dataBox_.ToString());
            } else {
                stb.Append(" DataBox = NULL");
            }
            return stb.ToString();
        }
        /// <summary>
        /// The explicit assignments keep the references that `MemberwiseClone` already copied.
        /// Source and clone share one data box, so data written through either is seen by both.
        /// </summary>
        public object Clone() {
            Wrapper wrp = this.MemberwiseClone() as Wrapper;
            wrp.channel_ = this.channel_;
            wrp._electrodeInstance = ElectrodeInstance;
            wrp.dataBox_ = this.dataBox_;
            return wrp;
        }
    }
}
