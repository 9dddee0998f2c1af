using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System;
using System.Xml.Serialization;

namespace Ralvidor.ObsaNor
{
    /// <summary>
    /// Defines a general channel entity and represents a single channel within a given composite.
    /// </summary>
    [Serializable]
    public class CompositeChannel : ICloneable, IComparable
    {
        /// <summary>
        /// Only Name and UID are serialized. Source, index and runtime state are rebuilt after
        /// loading.
        /// </summary>
        [XmlAttribute(AttributeName = "Name")]
        public string Name;

        [XmlAttribute(AttributeName = "UID")]
        public UID UID = UIDDefaults.NL;

        [XmlIgnore]
        public string DataSourceID;

        /// <summary>The DataIndex of a channel bound to no data.</summary>
        public const int UndefinedDataIndex = -1;

        [XmlIgnore]
        public int DataIndex = UndefinedDataIndex;

        [XmlIgnore]
        public int ProcessIndex = -1;

        [XmlIgnore]
        public ChannelInfoValues InfoValues;

        [XmlIgnore]
        public ChannelImpedanceInfoMode ImpedanceInfoMode;

        [XmlIgnore]
        public int EnumerationID;


        #region InfoValues

        /// <summary>
        /// Protects InfoValue from null reference exceptions;
        /// </summary>
        public bool ValidateInfoValue()
        {
            if (InfoValues == null)
            {
                InfoValues = new ChannelInfoValues();
                return true;
            }
            return false;
        }

        /// <summary>
        /// InfoValue "Reset" denotes "Error" state. This function resets infovalue to its initial state
        /// </summary>
        /// <param name="ValueType">Input|Browse mode values</param>
        /// <param name="CreateIfAbsent">Create InfoValue if absent</param>
        public void ResetInfoValue(ChannelInfoValueType ValueType, DerivationPanelInfoValueMode complexInfoMode, bool CreateIfAbsent)
        {
            // Throws if InfoValues is null. Call ValidateInfoValue first.
            InfoValues.Reset(ValueType, complexInfoMode, UID, CreateIfAbsent);
        }

        #endregion

        #region Constructors

        public CompositeChannel() { }

        public CompositeChannel(string Name, UID UID)
        {
            this.Name = Name;
            this.UID = UID;
        }

        #endregion

        /// <summary>
        /// A shallow copy: the clone shares the same InfoValues instance.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Orders by UID, then by DataSourceID (only when both are set), then by DataIndex. Throws
        /// for null or for a non-CompositeChannel argument.
        /// </summary>
        public int CompareTo(object obj)
        {
            var cobj = (CompositeChannel)obj;
            int res = UIDDefaultsEx.Compare(this.UID, cobj.UID, (UIDDefaultsEx.UIDOrderType)1);
            if (res == 0)
            {
                if (cobj.DataSourceID != null && this.DataSourceID != null)
                {
                    res = string.Compare(this.DataSourceID, cobj.DataSourceID);
                }

                if (res == 0)
                {
                    if (this.DataIndex > cobj.DataIndex) res = 1;
                    else if (this.DataIndex < cobj.DataIndex) res = -1;
                }
            }
            return res;
        }
    }
}
