/*
 * Holds the channel list, commutation profile, data sources and electrode configurations shared by
 * composites, with lookups by position, data index, UID and data-source type. Channels point at
 * data sources through DataSourceID, so a type-based lookup first finds a matching channel and
 * then resolves its ID. The electrode configurations are not serialized directly; two string
 * properties carry them as hex XML attributes. Serialization hooks normalize channel names and
 * commutation status, and the copy methods rebuild the lists with cloned elements.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.ObsaNor
{
    /// <summary>
    /// Composite is a composite set of Data/Event sources, with CommutationProfile representing their 
    /// mixing/arrangement/commutation scheme.
    /// </summary>
    [Serializable]
    public abstract class Composite : LibraryItem
    {
        public CommutationProfile Commutation;
        public List<DataSource> DataSources;

        /// <summary>
        /// The two XmlArrayItem attributes let XmlSerializer write and read both channel subclasses
        /// as their own element types within this list.
        /// </summary>
        [XmlArrayItem(Type = typeof(InputCompositeChannel))]
        [XmlArrayItem(Type = typeof(ViewCompositeChannel))]
        public List<CompositeChannel> Channels = new List<CompositeChannel>();

        [XmlIgnore]
        public ElectrodeConfiguration ElectrodeConfig;

        [XmlIgnore]
        public ElectrodeConfiguration ElectrodeConfig2;

        #region Retrieval

        public CompositeChannel GetChannelByIndex(int Index)
        {
            if (Index >= 0 && Index < Channels.Count)
                return Channels[Index];
            return null;
        }

        public CompositeChannel GetChannelByDataIndex(int DataIndex, string DataSourceID)
        {
            foreach (var ch in Channels)
            {
                // Matches only when both the data source ID and the data index equal the
                // arguments, and returns the first such channel.
                if (ch.DataSourceID == DataSourceID & ch.DataIndex == DataIndex) return ch;
            }
            return null;
        }

        /// <summary>
        /// Returns -1 if channel is absent
        /// </summary>
        public int GetChannelIndex(UID uid, string DSID = null)
        {
            // A null or empty DSID matches a channel of any data source, so the first channel with
            // the UID wins. Otherwise the UID and DSID must both match.
            if (Channels != null)
            {
                for (int i = 0; i < Channels.Count; i++)
                {
                    var ch = Channels[i] as CompositeChannel;
                    if (ch.UID == uid)
                    {
                        if (ch.DataSourceID == DSID || string.IsNullOrEmpty(DSID)) return i;
                    }
                }
            }
            return -1;
        }
        #endregion

        public void AddDataSource(DataSource datasource)
        {
            if (DataSources == null) DataSources = new List<DataSource>();
            // An empty ID is replaced by one built from the current source count. For example, an
            // ID-less source added third gets the ID built from 2.
            if (datasource.ID == "")
            {
                datasource.ID = DataSource.ConstructID(DataSources.Count);
            }
            DataSources.Add(datasource);
        }


        public DataSource GetDataSource(string ID)
        {
            if (DataSources != null)
            {
                foreach (var ds in DataSources)
                {
                    if (ds.ID == ID) return ds;
                }
            }
            return null;
        }

        public DataSource GetDataSource(int Index)
        {
            if (DataSources != null)
            {
                if (Index >= 0 && Index < DataSources.Count) return DataSources[Index];
            }
            return null;
        }

        public DataSource GetDataSource(UTID TypeMask)
        {
            var DSID = "";
            // Scans the channels in order and takes the DataSourceID of the first one whose UID
            // type shares a bit with the mask, then resolves that ID.
            foreach (var ch in this.Channels)
            {
                if ((UIDDefaultsEx.GetType(ch.UID) & TypeMask) != 0)
                {
                    DSID = ch.DataSourceID;
                    break;
                }
            }
            return GetDataSource(DSID) as DataSource;
        }

        public DataSource GetDataRelatedDataSource()
        {
            return GetDataSource(UTID.T_DATA) as DataSource;
        }

        public DataSource GetEventRelatedDataSource()
        {
            return GetDataSource(UTID.T_EVENT) as DataSource;
        }




        /// <summary>
        /// Electrode configuration hex-repr presence serves as a marker whether configuration exist. 
        /// The Electrodeconfig member is converted to hex representation/serialized for backward library 
        /// compatible compliance. Before serialization electrode configuration is nulled in order 
        /// to avoid redundant data tags
        /// </summary>
        [XmlAttribute(AttributeName = "ElectrodeConfig")]
        public string _electrodeConfig
        {
            get
            {
                // A zero configuration returns null, which XmlSerializer omits, so the attribute
                // is present only when a configuration exists. Any other value is written in base
                // 16.
                if (this.ElectrodeConfig == 0) return null;
                return CommonProc.LongToStr((long)this.ElectrodeConfig, 16);
            }

            set
            {
                // Null or empty input restores the zero configuration; anything else is parsed as
                // base 16.
                if (string.IsNullOrEmpty(value))
                {
                    this.ElectrodeConfig = (ElectrodeConfiguration)0;
                }
                else this.ElectrodeConfig = (ElectrodeConfiguration)CommonProc.StrToLong(value, 16);
            }
        }


        /// <summary>
        /// Same hex round trip as the first property, applied to ElectrodeConfig2.
        /// </summary>
        [XmlAttribute(AttributeName = "ElectrodeConfig2")]
        public string _electrodeConfig2
        {
            get
            {
                if (this.ElectrodeConfig2 == 0) return null;
                return CommonProc.LongToStr((long)this.ElectrodeConfig2, 16);
            }

            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.ElectrodeConfig2 = (ElectrodeConfiguration)0;
                }
                else this.ElectrodeConfig2 = (ElectrodeConfiguration)CommonProc.StrToLong(value, 16);
            }
        }

        public virtual void ClearAll()
        {
            if (Channels != null) Channels.Clear();
            if (Commutation != null) Commutation.Clear();
            // Data sources are destroyed along with their data, after the channels and commutation
            // are cleared.
            ClearDataSources(true);
        }

        #region DataSource Handling

        public void ClearDataSources(bool DestroyData)
        {
            if (DataSources != null)
            {
                foreach (var dsource in DataSources)
                {
                    dsource.Destroy(DestroyData);
                }
                // The list is set to null after clearing, so the GetDataSource lookups return null
                // until AddDataSource creates a new list.
                DataSources.Clear(); DataSources = null;
            }
        }

        #endregion

        /// <summary>
        /// The base parameters are validated before the commutation profile's own parameters.
        /// </summary>
        public override void ValidateParameters()
        {
            base.ValidateParameters();
            if (Commutation != null)
            {
                Commutation.ValidateParameters();
            }
        }


        #region Serialization Handling(library)
        /// <summary>
        /// Each channel name passes through CommonProc.ValidateString, and the commutation status
        /// is set to Normal before the base check runs; the base result is returned.
        /// </summary>
        public override bool CheckBeforeSerialization()
        {
            if (Channels != null)
            {
                foreach (CompositeChannel ch in Channels)
                {
                    ch.Name = CommonProc.ValidateString(ch.Name);
                }
            }
            if (Commutation != null)
            {
                Commutation.Parameters.Status = LibraryItemStatus.Normal;
                Commutation.CheckBeforeSerialization();
            }
            return base.CheckBeforeSerialization();
        }

        /// <summary>
        /// After the base step, the commutation status is forced back to Normal as well.
        /// </summary>
        public override void CheckAfterDeserialization()
        {
            base.CheckAfterDeserialization();
            if (Commutation != null)
            {
                Commutation.Parameters.Status = LibraryItemStatus.Normal;
            }
        }
        #endregion

        #region Copy&Cloning

        /// <summary>
        /// Replaces the target's parameters, commutation and channels with clones, keeping null as
        /// null, but leaves the target's DataSources untouched. Channels are cloned with
        /// MemberwiseClone, so reference fields such as InfoValues are shared with this composite's
        /// channels.
        /// </summary>
        public void CopyTo(Composite composite)
        {
            if (composite == null) return;

            // clone parameters
            if (Parameters != null)
            {
                composite.Parameters = (LibraryItemParameters)Parameters.Clone();
            }
            else composite.Parameters = null;

            // clone commutation
            if (Commutation != null)
            {
                composite.Commutation = Commutation.Clone() as CommutationProfile;
            }
            else composite.Commutation = null;

            // clone channels
            if (Channels != null)
            {
                composite.Channels = new List<CompositeChannel>();
                foreach (CompositeChannel ch in Channels)
                {
                    composite.Channels.Add((CompositeChannel)ch.Clone());
                }
            }
            else composite.Channels = null;
        }


        /// <summary>
        /// Works like CopyTo, but also clones every data source into a new list, and returns the
        /// filled target.
        /// </summary>
        protected object CloneContents(Composite composite)
        {
            // clone parameters
            if (Parameters != null)
            {
                composite.Parameters = (LibraryItemParameters)Parameters.Clone();
            }
            else composite.Parameters = null;

            // clone commutation
            if (Commutation != null)
            {
                composite.Commutation = Commutation.Clone() as CommutationProfile;
            }
            else composite.Commutation = null;

            // clone channels
            composite.Channels = new List<CompositeChannel>();
            foreach (CompositeChannel ch in Channels)
            {
                composite.Channels.Add((CompositeChannel)ch.Clone());
            }
            if (this.DataSources != null)
            {
                composite.DataSources = new List<DataSource>();
                foreach (var ds in DataSources)
                {
                    composite.DataSources.Add((DataSource)ds.Clone());
                }
            }
            else composite.DataSources = null;
            return composite;
        }
        #endregion

    }
}
