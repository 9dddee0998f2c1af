/*
 * Builds and queries the input channel layout of an acquisition composite. CreateStructure clears
 * the composite and, for each hardware resource, turns emitter descriptions into
 * InputCompositeChannel entries through AddInputChannel. AddInputChannel maps physical UIDs to
 * logical ones via the CommutationProfile and groups channels under DataSource entries matched by
 * ID, sampling frequency and sample type. UpdateIndices builds per-source tables from UID offsets
 * to positions in Channels; the GetChannel overloads read these tables first and fall back to a
 * linear scan. The tables are not refreshed when Channels changes, so ClearIndices or
 * UpdateIndices must follow any edit. GetReferentKit and GetReferentChannelStates derive
 * referencing settings from each channel's RefMode and from the REF1, A2 and EOG1 channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Win32API;

namespace Ralvidor.ObsaNor
{
  [Serializable]
  public class InputComposite : Composite
  {

    [XmlIgnore]
    public bool BinariesReconciled = false;


    /// <summary>
    /// Lookup table for one DataSourceID: ch[k] holds the position in Channels of the channel whose
    /// UID is uidMin + k, or -1 when no channel has that UID.
    /// </summary>
    private class InputStructIndices
    {
      public String DataSourceID;
      public int DeviceIndex;
      public UID uidMin;
      public UID uidMax;
      public int ChannelCount;
      public int[] ch;
      public InputStructIndices(String DataSourceID, int DeviceIndex)
      {
        this.DataSourceID = DataSourceID;
        this.DeviceIndex = DeviceIndex;
        // Sentinel bounds, so that the first UID compared in UpdateIndices narrows both uidMin and
        // uidMax.
        uidMin = UID.UNKNOWN + 1;
        uidMax = 0;
        ch = null;
        ChannelCount = 0;
      }
      public override string ToString()
      {
         return DataSourceID+ " N=" + ChannelCount.ToString()+
           " UIDMin "+uidMin.ToString()+
           " UIDMax "+uidMax.ToString()+
           " L="+ch.Length.ToString();
      }
    }
    /// <summary>
    /// Null means no usable tables; the fast lookups then scan Channels, and GetAllChannels returns
    /// an empty list.
    /// </summary>
    private List<InputComposite.InputStructIndices> uidindices = null;

    /// <summary>
    /// Anything other than Free counts as secured, and UpdateIndices then keeps tables that already
    /// exist.
    /// </summary>
    ProcessingSecureState state = ProcessingSecureState.Free;
    [XmlIgnore]
    public bool Autonomous = false;

    [XmlAttribute(AttributeName = "State")]
    public ProcessingSecureState State
    {
      get { return state; }
      set
      { state = value; }
    }

    [XmlAttribute(AttributeName = "GainCodeEEG")]
    public byte GainCodeEEG = 0;

    [XmlAttribute(AttributeName = "GainCodeREF")]
    public byte GainCodeREF = 0;

    [XmlAttribute(AttributeName = "GainCodePoly")]
    public byte GainCodePoly = 0;

    [XmlAttribute(AttributeName = "Compression")]
    public byte DataCompression = 0;

    /// <summary>
    /// A fresh CommutationProfile is created so that AddInputChannel and UpdatePhysicalElectrodes
    /// always have a profile to query.
    /// </summary>
    public InputComposite()
    {
      State = ProcessingSecureState.Free;
      Parameters = null;
      Commutation = new CommutationProfile();
    }

    public bool IsSecured()
    {
      return State != ProcessingSecureState.Free;
    }

    /// <summary>How a lead from primary_uid to ref_uid joins on this input (Session.GetJointType).</summary>
    public LeadJointType GetJointType(UID primary_uid, UID ref_uid, ReferentKitEx refkit, Boolean CheckMode = false, bool AllowPrimaryAsReferent = false)
    {
      return Session.GetJointType(this, primary_uid, ref_uid, refkit, CheckMode, AllowPrimaryAsReferent);
    }

    /// <summary>
    /// Builds the kit from the channel RefModes first, then lets it record the REF channel states
    /// of this same input.
    /// </summary>
    public ReferentKitEx GetReferentKitWithRefStates()
    {
      ReferentKitEx kit = GetReferentKit();
      kit.UpdateREFChannelStates(this);
      return kit;
    }

    /// <summary>
    /// Only EEG, POLY and BIO channels are considered, grouped into one scope per DataSourceID and
    /// DeviceIndex. The average modes only set SuggestedRefMode. EEGModeAvg1ForEEGOnly always
    /// overrides the suggestion. EEGModeAvg1Single and EEGModeAvg2ForEEGOnly fill it only while it
    /// is still Undefined, so the first of these two that is seen wins. EEGModeAvg1 channels are
    /// skipped and leave the scope unchanged.
    /// </summary>
    public ReferentKitEx GetReferentKit()
    {
      ReferentKitEx kit = new ReferentKitEx();
      // With no channels, an empty kit is still validated before it is returned.
      if (Channels == null)
      {
        kit.Validate();
        return kit;
      }
      foreach (InputCompositeChannel ch in Channels)
      {
        UTID type = UIDDefaultsEx.GetType(ch.UID);
        switch (type)
        {
          case UTID.EEG:
          case UTID.POLY:
          case UTID.BIO:
            break;
          default:
            continue;
        }
        ReferentScope scope = kit.GetReferentScope(ch.DataSourceID, ch.DeviceIndex, true);
        if (scope != null)
        {
          if (ch.RefMode == ReferentOperationMode.EEGModeAvg1 ||
            ch.RefMode == ReferentOperationMode.EEGModeAvg1ForEEGOnly ||
            ch.RefMode == ReferentOperationMode.EEGModeAvg1Single ||
            ch.RefMode == ReferentOperationMode.EEGModeAvg2ForEEGOnly)
          {
            if (ch.RefMode == ReferentOperationMode.EEGModeAvg1ForEEGOnly)
            {
              scope.SuggestedRefMode = ReferentOperationMode.EEGModeAvg1ForEEGOnly;
            }
            if (scope.SuggestedRefMode == ReferentOperationMode.Undefined && ch.RefMode == ReferentOperationMode.EEGModeAvg1Single)
            {
              scope.SuggestedRefMode = ReferentOperationMode.EEGModeAvg1Single;
            }
            if (scope.SuggestedRefMode == ReferentOperationMode.Undefined && ch.RefMode == ReferentOperationMode.EEGModeAvg2ForEEGOnly)
            {
              scope.SuggestedRefMode = ReferentOperationMode.EEGModeAvg2ForEEGOnly;
            }
            continue;
          }


          // Each EEG channel overwrites the scope RefMode until a REF1, A2 or EOG1 channel is met.
          // That channel still applies its own mode, because the flag is set after the assignment.
          // POLY and BIO fill RefMode only while it is Undefined, and a later EEG channel can
          // still replace it. Example: POLY (mode P), EEG (mode E), A2 (mode F), EEG (mode G)
          // gives F.
          switch (type)
          {
            case UTID.EEG:
              if (!scope.AADetected)
              {
                scope.RefMode = ch.RefMode;
                scope.UIDType = UTID.EEG;
              }
              if (ch.UID == UID.REF1 || ch.UID == UID.A2 ||
                  ch.UID == UID.EOG1)
              {
                scope.AADetected = true;
              }
              break;
            case UTID.POLY:
            case UTID.BIO:
              if (scope.RefMode == ReferentOperationMode.Undefined)
              {
                scope.RefMode = ch.RefMode;
                scope.UIDType = type;
              }
              break;
          }
        }
      }
      kit.Validate();
      return kit;
    }
    public void ClearIndices()
    {
      uidindices = null;
    }
    /// <summary>
    /// Pass one groups channels by DataSourceID, keeping the DeviceIndex of the first channel seen
    /// and the UID range. Pass two fills ch with positions in Channels. Example: UIDs 10, 15, 12 at
    /// positions 0, 1, 2 give uidMin 10, length 6 and ch = [0,-1,2,-1,-1,1].
    /// </summary>
    public void UpdateIndices()
    {
      if (IsSecured())   //if locked, return immediately. Keep the current settings
      {
        if (uidindices != null)
        {
          return;
        }
      }
      // Tables are rebuilt from scratch whenever the input is not secured or has no tables yet.
      uidindices = null;
      if (Channels == null)
      {
        return;
      }

      uidindices = new List<InputStructIndices>();
      foreach (InputCompositeChannel ch in Channels)
      {
        InputStructIndices i = null;
        foreach (InputStructIndices x in uidindices)
        {
          if (x.DataSourceID == ch.DataSourceID)
          {
            i = x;
            break;
          }
        }
        if (i == null)
        {
          i = new InputStructIndices(ch.DataSourceID, ch.DeviceIndex);
          uidindices.Add(i);
        }

        if (ch.UID > i.uidMax)
        {
          i.uidMax = ch.UID;
        }
        if (ch.UID < i.uidMin)
        {
          i.uidMin = ch.UID;
        }
      }
      //now we have collections for each list

      foreach (InputStructIndices i in uidindices)
      {
        // Arrays are allocated only when the largest UID in the group is above zero.
        if (i.uidMax > 0)
        {
          int len = (int)i.uidMax - (int)i.uidMin + 1;
          i.ch = new int[len];
          i.ChannelCount = 0;
          for (int k = 0; k < i.ch.Length; k++)
          {
            i.ch[k] = -1;
          }
          for (int k = 0; k < Channels.Count; k++)
          {
            CompositeChannel ch = (CompositeChannel)Channels[k];
            if (ch.DataSourceID == i.DataSourceID)
            {
              int p = (int)ch.UID - (int)i.uidMin;
              if (p >= 0)
              {
                // Two channels with the same UID in one source would share a slot, so all tables
                // are dropped and every lookup falls back to scanning.
                if (i.ch[p] != -1)
                {
                  uidindices = null;
                  return;
                }
                else
                {
                  i.ch[p] = k;
                  i.ChannelCount++;
                }
              }
            }
          }
        }
      }
      // Lookups return the first hit in list order, so this sort makes the lowest DeviceIndex win.
      // The stored channel positions are not affected.
      uidindices.Sort(delegate(InputStructIndices x, InputStructIndices y)
      {
        return x.DeviceIndex - y.DeviceIndex;
      });
    }
    /// <summary>
    /// A null or empty DataSourceID matches any source. A table miss, or having no tables, costs a
    /// full scan of Channels.
    /// </summary>
    private int GetFirstChannelIndexFast(UID uid, String DataSourceID)
    {
      if (uidindices != null)
      {
        foreach (InputStructIndices i in uidindices)
        {
          int p = (int)uid - (int)i.uidMin;
          if (p >= 0 && p < i.ch.Length)
          {
            if (String.IsNullOrEmpty(DataSourceID) || i.DataSourceID == DataSourceID)
            {
              int k = i.ch[p];
              if (k != -1)
              {
                return k;
              }
            }
          }
        }
      }
      return GetFirstChannelIndex(uid, DataSourceID);
    }

    /// <summary>
    /// DeviceIndex -1 matches any device. On a miss the scan uses the ID built from DeviceIndex, or
    /// matches any source when DeviceIndex is -1.
    /// </summary>
    private int GetFirstChannelIndexFast(UID uid, int DeviceIndex)
    {
      if (uidindices != null)
      {
        foreach (InputStructIndices i in uidindices)
        {
          int p = (int)uid - (int)i.uidMin;
          if (p >= 0 && p < i.ch.Length)
          {
            if (DeviceIndex == -1 || i.DeviceIndex==DeviceIndex)
            {
              int k = i.ch[p];
              if (k != -1)
              {
                return k;
              }
            }
          }
        }
      }
      // Builds the ID the same way AddInputChannel names its data sources, so the scan matches the
      // same channels.
      String DataSourceID = DeviceIndex == -1 ? null : DataSource.ConstructID(DeviceIndex);

      return GetFirstChannelIndex(uid, DataSourceID);
    }
    /// <summary>
    /// Returns the lowest position in Channels with this UID (and source, when one is given), or -1
    /// when there is none.
    /// </summary>
    private int GetFirstChannelIndex(UID uid, String DataSourceID)
    {
      for (int i = 0; i < Channels.Count; i++)
      {
        if (Channels[i].UID == uid)
        {
          if (String.IsNullOrEmpty(DataSourceID) || Channels[i].DataSourceID == DataSourceID)
          {
            return i;
          }
        }
      }
      return -1;
    }
    /// <summary>
    /// The range check turns the -1 miss into null. A channel that is not an InputCompositeChannel
    /// also yields null, through the as cast.
    /// </summary>
    public InputCompositeChannel GetChannel(UID uid)
    {
      int i = GetFirstChannelIndexFast(uid, null);
      if (i >= 0 && i < Channels.Count)
      {
        CompositeChannel ch = Channels[i];
        return ch as InputCompositeChannel;
      }
      else
      {
        return null;
      }
    }
    public InputCompositeChannel GetChannel(UID uid, String DSID)
    {
      int i = GetFirstChannelIndexFast(uid, DSID);
      if (i >= 0 && i < Channels.Count)
      {
        CompositeChannel ch = Channels[i];
        return ch as InputCompositeChannel;
      }
      else
      {
        return null;
      }
    }
    public InputCompositeChannel GetChannel(UID uid, int DeviceIndex)
    {
      int i = GetFirstChannelIndexFast(uid, DeviceIndex);
      if (i >= 0 && i < Channels.Count)
      {
        CompositeChannel ch = Channels[i];
        return ch as InputCompositeChannel;
      }
      else
      {
        return null;
      }
    }
    /// <summary>
    /// Reads only the tables, with no fallback scan, so the list is empty until UpdateIndices
    /// succeeds. It holds at most one channel per data source, because duplicates within a source
    /// invalidate the tables.
    /// </summary>
    public List<InputCompositeChannel> GetAllChannels(UID uid)
    {
      List<InputCompositeChannel> list = new List<InputCompositeChannel>();
      if (uidindices != null)
      {
        foreach (InputStructIndices i in uidindices)
        {
          int p = (int)uid - (int)i.uidMin;
          if (p >= 0 && p < i.ch.Length)
          {
            int k = i.ch[p];
            if (k != -1)
            {
              list.Add(Channels[k] as InputCompositeChannel);
            }
          }
        }
      }
      return list;
    }

    //Adds the channel with a unique UID. If same UID exists, 
    //returns the index of existing channel. Does not change it.
    public int IncorporateChannel(InputCompositeChannel Channel)
    {
      for (int i = 0; i < Channels.Count; i++)
      {
        if (Channels[i].UID == Channel.UID)
        {
          return i;
        }
      }
      Channels.Add(Channel);
      return Channels.Count - 1;
    }


    /// <summary>
    /// Always includes Exists; adds Testable when Registered is nonzero and ORs in a positive
    /// DeviceIndex. Example: Registered 1 and DeviceIndex 2 give Exists | Testable | (REFState)2.
    /// </summary>
    private REFState GetREFState(InputCompositeChannel channel)
    {
      REFState refstate = REFState.Exists;
      if (channel.Registered != 0)
      {
        refstate |= REFState.Testable;
      }
      if (channel.DeviceIndex > 0)
      {
        refstate |= (REFState)channel.DeviceIndex;
      }
      return refstate;
    }

    public REFChannelStates GetReferentChannelStates()
    {
      REFState ref1 = REFState.NotExists;
      REFState ref2 = REFState.NotExists;
      REFState eog1 = REFState.NotExists;
      if (Channels != null)
      {
        // If several channels share one of these UIDs, the last one in Channels decides the state.
        foreach (InputCompositeChannel channel in Channels)
        {
          switch (channel.UID)
          {
            case UID.REF1:
              ref1 = GetREFState(channel);
              break;
            case UID.A2:
              ref2 = GetREFState(channel);
              break;
            case UID.EOG1:
              eog1 = GetREFState(channel);
              break;
          }
        }
      }
      
      REFChannelStates res = new REFChannelStates(ref1,ref2, eog1);

      return res;

    }
    /// <summary>
    /// Recomputes each channel's PhysicalUID from its logical UID and DeviceIndex through the
    /// current profile; Channels must not be null.
    /// </summary>
    public void UpdatePhysicalElectrodes()
    {
      foreach (InputCompositeChannel chn in Channels)
      {
        UID logical = chn.UID;
        chn.PhysicalUID = Commutation.GetPhysicalUID(logical, chn.DeviceIndex);
      }
    }

    /// <summary>
    /// Two passes over the resources. The first adds every emitter except the referent, null and
    /// void ones. The second adds REF1, only for AA1 or EEGModeAvg1ForEEGOnly tables, and REF for
    /// every table. This order matters: AddInputChannel drops REF1 and REF unless a matching data
    /// source was already created in the first pass. The index tables are cleared but not rebuilt.
    /// </summary>
    public void CreateStructure(List<IHardwareResource> resourcelist, CommutationProfile Commutation_,InputDataType DataType, CreateInputFlags Flags)
    {
      ClearAll();
      ClearIndices();
      // Without a new profile the existing one is kept, and its BioMode is not reset before the
      // resource modes are ORed in.
      if (Commutation_ != null)
      {
        Commutation = Commutation_.Clone() as CommutationProfile;
        Commutation.BioMode = 0;
      }
      for (int i = 0; i < resourcelist.Count; i++)
      {
        if (Commutation != null)
        {
          // A bio mode of -1 contributes nothing to the combined BioMode.
          int bm = resourcelist[i].GetBioMode();
          if (bm != -1)
            Commutation.BioMode |= bm;
        }
        EmitterDescriptionFactory tbl = resourcelist[i].GetEmitterFactory();
        if (tbl != null)
        {
          foreach (EmitterDescription e in tbl)
          {
            if (e.UID != UID.REF1 && e.UID != UID.REF2 && e.UID != UID.REF &&
              e.UID != UID._NULL && !e.UID.IsVOID())
            {
              AddInputChannel(resourcelist[i], e, DataType, Flags);
            }
          }
        }
      }

      
      //need add these mandatory channels always
      //A1 A2 and REF(E1) and EOG(E2)
      for (int i = 0; i < resourcelist.Count; i++)
      {
        EmitterDescriptionFactory tbl = resourcelist[i].GetEmitterFactory();
        if (tbl == null)
        {
          continue;
        }
        if (tbl.RefMode == ReferentOperationMode.AA1 || tbl.RefMode== ReferentOperationMode.EEGModeAvg1ForEEGOnly)
        {
          EmitterDescription d = tbl.GetEmitterDescription(UID.REF1);
          if (d.UID != UID._NULL)
          {
            AddInputChannel(resourcelist[i],d, DataType, Flags);
          }
        }
        {
          EmitterDescription d = tbl.GetEmitterDescription(UID.REF);
          if (d.UID!=UID._NULL)
          {
            AddInputChannel(resourcelist[i],d, DataType, Flags);
          }
        }
      }

      DetectElectrodeConfiguration();
      if (Channels != null)
      {
        // Sorting happens after DataIndex values are assigned, so those stay tied to each source's
        // row order, not to list position.
        Channels.Sort();
      }
      if (DataSources != null)
      {
        DataSources.Sort();
      }
      else
      {
        DataSources = new List<DataSource>();
      }

    }

    /// <summary>
    /// Returns the logical UID of the added channel, or _NULL when the emitter is skipped. A 2-byte
    /// sample maps to shorts; every other size maps to ints.
    /// </summary>
    private UID AddInputChannel(IHardwareResource resource,EmitterDescription emitterdescription, InputDataType DataType, CreateInputFlags Flags)
    {
      DataSource ds=new DataSource();
      ds.SamplingFrequency = (int)emitterdescription.SamplingFrequency;
      ds.ID = DataSource.ConstructID(emitterdescription.DeviceIndex);
      switch (emitterdescription.BytesPerSample)
      {
        case 2:
          ds.DataType = MatrixDataType.shorts;
          break;
        case 4:
        default:
          ds.DataType = MatrixDataType.ints;
          break;
      }

      ds.TotalExpandedSampleCount = 0;      //not used in this scenario
      ds.TotalCollapsedSampleCount = 0;     //not used in this scenario
      ds.Lines = 0;

      bool dsfound = false;
      if (DataSources == null)
        DataSources = new List<DataSource>();

      // An existing source with the same ID, frequency and type is reused, so its Lines counter
      // keeps counting across channels.
      foreach (DataSource d in DataSources)
      {
        if (ds.ID == d.ID && ds.SamplingFrequency == d.SamplingFrequency && ds.DataType == d.DataType)
        {
          ds = d;
          dsfound = true;
          break;
        }
      }
      if (!dsfound)
      {
        //REF is not anymore emitter
        if (emitterdescription.UID == UID.REF1)
        {
          return UID._NULL;
        }
        if (emitterdescription.UID == UID.REF)
        {
          return UID._NULL;
        }
        DataSources.Add(ds);
      }


      UID NewUID=emitterdescription.UID;
      UID LogicalUID = UID.UNKNOWN;
      string NewName = null;
      // BION physical UIDs are first mapped to their twin before the commutation lookup, and the
      // logical result is mapped the same way.
      if (NewUID.IsBION())
      {
        //reset eegx to normal eeg
        UID PhysicalNormal=UIDDefaultsEx.GetTwinUID(NewUID);
        Electrode electrode = Commutation.GetElectrodeInstanceForPhysical(PhysicalNormal, emitterdescription.DeviceIndex, false);
        if (electrode.LogicalUID == UID.UNKNOWN)
        {
          if ((Flags & CreateInputFlags.AllowedInvalidElectrodes) == 0)
          {
            return UID._NULL;
          }
          LogicalUID = UID._INVALIDEEG;
        }
        UID LogicalNormal = UIDDefaultsEx.GetTwinUID(electrode.LogicalUID);
        LogicalUID = LogicalNormal;
        if (electrode.Default == false)
        {
          // A user-disabled electrode is dropped unless the caller allows disabled electrodes.
          if (electrode.State == ElectrodeState.DisabledByUser && (Flags & CreateInputFlags.AllowedDisabledElectrodes) == 0)
          {
            return UID._NULL;
          }
          electrode.ValidateParameters();
        }
        NewName = UIDNameExtentions.DiscoverName(LogicalNormal, resource, DataType);
      }
      else if (NewUID == UID.EComplement)
      {
        //n is n1 or n2 depending of iSample0
        LogicalUID = UIDDefaultsEx.GetNForIndex(emitterdescription.DeviceIndex);
        NewName = UIDNameExtentions.DiscoverName(new Electrode(LogicalUID, NewUID, emitterdescription.DeviceIndex, LogicalUID.ToString(), ElectrodeState.DisabledAutomatically, emitterdescription.DeviceIndex), resource, DataType);
      }
      else
      {
        Electrode electrode = Commutation.GetElectrodeInstanceForPhysical(NewUID,emitterdescription.DeviceIndex, false);
        LogicalUID = electrode.LogicalUID;
        // A logical UID already used by a channel of the same data source is treated as unknown,
        // so it becomes invalid or is dropped.
        if (LogicalUID != UID.UNKNOWN && LogicalUID != UID._NULL)
        {
          InputCompositeChannel d = null;
          if (Channels != null)
          {
            foreach (InputCompositeChannel s in Channels)
            {
              if (s.UID == LogicalUID && s.DataSourceID == ds.ID)
              {
                d = s;
                break;
              }
            }
          }
          if (d != null)
          {
            LogicalUID = UID.UNKNOWN;
          }
        }
        if (LogicalUID == UID.UNKNOWN)  //even after modification...
        {
          if ((Flags & CreateInputFlags.AllowedInvalidElectrodes) == 0)
          {
            return UID._NULL;
          }
          LogicalUID = UID._INVALIDEEG;
        }
        if (electrode.Default == false)
        {
          if (electrode.State == ElectrodeState.DisabledByUser && (Flags & CreateInputFlags.AllowedDisabledElectrodes) == 0)
          {
            return UID._NULL;
          }
          electrode.ValidateParameters();
        }
        NewName = UIDNameExtentions.DiscoverName(electrode, resource, DataType);
      }
      // Invalid electrodes take the first unused UID counting up from _S01. Example: with _S01 and
      // _S01+1 taken, the channel gets _S01+2.
      if (LogicalUID == UID._INVALIDEEG)
      {
        LogicalUID = UID._S01;
        while (Channels.Any(x => x.UID == LogicalUID))
        {
          UID u = LogicalUID;
          LogicalUID = (UID)((int)u + 1);
        }
      }
      InputCompositeChannel channel = new InputCompositeChannel(LogicalUID);
      channel.Name = NewName;
      channel.DataSourceID = ds.ID;
      // The channel reads the source's current row count as its row, then advances it. Example:
      // the third channel in a source gets DataIndex 2.
      channel.DataIndex = ds.Lines++;
      channel.DeviceIndex = emitterdescription.DeviceIndex;
      channel.BitsPerSample = emitterdescription.BitsPerSample;
      channel.UnitsPerSample = emitterdescription.UnitsPerSample;
      channel.LowPass = emitterdescription.HardLowPass;
      channel.HighPass = emitterdescription.HardHighPass;
      channel.Notch = emitterdescription.HardNotch;
      channel.Align = (GenericAlign)emitterdescription.Align;
      channel.RefMode = emitterdescription.RefMode;
      channel.FilterSetIndex = emitterdescription.FilterSetIndex;
      channel.CalGain = 1.0f;
      channel.CalOffset = 0.0f;
      channel.Registered = 1;
      channel.CodingMode = emitterdescription.CodingMode;

      UID u1 = NewUID;
      // Realtime impedance is offered only when the resource supports the physical UID for
      // continuous raw data.
      bool idSupported = resource.IsSupported(u1, InputDataType.ContinuousRawData);
      channel.ImpedanceInfoMode = idSupported ? ChannelImpedanceInfoMode.RealtimeImpedance : ChannelImpedanceInfoMode.NoImpedance;

      Channels.Add(channel);

      return LogicalUID;
    }

    private void DetectElectrodeConfiguration()
    {
    }

    /// <summary>
    /// Copies the object memberwise and clears Parameters, then CloneContents finishes the copy.
    /// </summary>
    public override object Clone()
    {
      InputComposite result = (InputComposite)this.MemberwiseClone();
      result.Parameters = null;
      return CloneContents(result);
    }
    /// <summary>
    /// One line per channel, using InputCompositeChannel.ToString.
    /// </summary>
    public override String ToString()
    {
      StringBuilder b = new StringBuilder();
      foreach (InputCompositeChannel ch in Channels)
      {
        b.AppendLine(ch.ToString());
      }
      return b.ToString();
    }
  }

  /// <summary>
  /// Per-channel hardware, filter, calibration and referencing settings. Several values are
  /// serialized through string properties that omit default values.
  /// </summary>
  [Serializable]
  public class InputCompositeChannel : CompositeChannel
  {
    [XmlAttribute(AttributeName = "FSI")]
    public int FilterSetIndex = 0;

    [XmlIgnore]
    public ReferentOperationMode RefMode = ReferentOperationMode.EEGModeNormal;

    [XmlAttribute(AttributeName="DeviceIndex")]
    public int DeviceIndex = 0;

    [XmlAttribute(AttributeName= "Align")]
    public GenericAlign Align = GenericAlign.Primary;

    [XmlAttribute(AttributeName= "LowPass")]
    public double LowPass = 0.0;

    [XmlAttribute(AttributeName= "HighPass")]
    public double HighPass = 0.0;

    [XmlAttribute(AttributeName = "Notch")]
    public double Notch = 0.0;
    [XmlIgnore]
    public float CalOffset = 0.0f;
    int codingMode = 0;

    [XmlIgnore]
    public float DCOffsetCorrection = 0.0f;

    [XmlIgnore]
    public float DCOffsetCorrectionEstimated = 0.0f;

    [XmlIgnore]
    public bool DCExceed = false;

    [XmlIgnore]
    private float normalizedMeanValue_ = 0;

    /// <summary>
    /// RefMode itself is excluded from XML. It round-trips through this string using CommonProc's
    /// DWORD conversions with argument 16.
    /// </summary>
    [XmlAttribute(AttributeName = "RefMode")]
    public string RefModeStr
    {
      get
      {
        return CommonProc.DWORDToStr((uint)RefMode, 16);
      }
      set
      {
        RefMode = (ReferentOperationMode)CommonProc.StrToDWORD(value, 16);
      }
    }

    /// <summary>
    /// Exposes the base DataSourceID and DataIndex as the XML attributes Data and Index.
    /// </summary>
    [XmlAttribute(AttributeName = "Data")]
    public String __DataSourceID
    {
      get
      {
          return DataSourceID;
      }
      set
      {
          DataSourceID = value;
      }
    }
    [XmlAttribute(AttributeName = "Index")]
    public Int32 __DataIndex
    {
      get
      {
          return DataIndex;
      }
      set
      {
          DataIndex = value;
      }
    }
    /// <summary>
    /// Written with three decimals only when the gain differs from 1; otherwise the attribute is
    /// omitted. Reading resets the gain to 1 first, so a missing or unparsable value leaves it at
    /// 1. Example: 1.23456 is saved as 1.235.
    /// </summary>
    [XmlAttribute(AttributeName = "CalGain")]
    public string __CalGainStr 
    {
      get
      {

       if (CalGain!=1.0f)
        {
          return CalGain.ToString("F3");
        }
        return null;
      }
      set
      {
        CalGain = 1.0f;
        if (value != null)
        {
          Double? d = EssentialsConst.StringToDoubleUniversal(value);
          if (d.HasValue)
            CalGain = (float)d;
        }
      }
    }
    /// <summary>
    /// Same pattern as CalGain, with two decimals and 0 as the omitted default.
    /// </summary>
    [XmlAttribute(AttributeName = "CalOffset")]
    public string __CalOffsetStr 
    {
      get
      {
        if (CalOffset != 0)
        {
          return CalOffset.ToString("F2");
        }
        return null;
      }
      set
      {
        CalOffset = 0;
        if (value != null)
        {
          Double? d = EssentialsConst.StringToDoubleUniversal(value);
          if (d.HasValue)
            CalOffset = (float)d;
        }
      }
    }

    [XmlIgnore] 
    public int CodingMode
    {
      get
      {
        return codingMode;
      }
      set
      {
        codingMode = value;
      }
    }

    /// <summary>
    /// Omitted when 0. On reading, TryParse stores 0 when the text is null or not an integer.
    /// </summary>
    [XmlAttribute(AttributeName = "Coding")]
    public string _CodingMode
    {
      get
      {
        if(CodingMode==0)
          return null;
        return CodingMode.ToString();
      }
      set
      {
        int.TryParse(value, out codingMode);
      }
    }

    /// <summary>
    /// Returns (mean - CalOffset) * gain * UnitsPerSample, treating a zero gain as 1. Example: mean
    /// 1100, offset 100, gain 1 and UnitsPerSample 0.5 give 500. When DCExceed is set, it returns
    /// the 1e9 marker instead.
    /// </summary>
    private float GetNormalizedMeanValue(float adcmean)
    {
      float fres = 1e9f;//1000000 volts is the reserved mark value for exceeded channel 
      float _CalGain = CalGain == 0.0f ? 1.0f : CalGain;
      if (!DCExceed)
      {
        fres = ((adcmean - CalOffset) * _CalGain) * UnitsPerSample;
      }

      return fres;
    }
    public void UpdateNormalizedMeanValue(float adcmean)
    {
      normalizedMeanValue_ = GetNormalizedMeanValue(adcmean);
    }
    /// <summary>
    /// Divides the stored value by 1000, then sends positive results through CommonProc.FloorDown
    /// and negative ones through CommonProc.CeilUp; exactly zero returns 0. Example: the 1e9 exceed
    /// marker becomes 1e6 before rounding.
    /// </summary>
    public float GetDCValue()
    {
      float fres = normalizedMeanValue_ / 1000.0f;
      if (fres > 0)
      {
        fres = CommonProc.FloorDown(fres);
      }
      else if (fres < 0)
      {
        fres = CommonProc.CeilUp(fres); 
      }
      else
      {
        fres = 0.0f;
      }
      return fres;
    }

    /// <summary>
    /// Starts as _NULL and is set only from inside the assembly, for example by
    /// UpdatePhysicalElectrodes.
    /// </summary>
    [XmlIgnore]
    Ralvidor.Essentials.UID _physicalUID = Ralvidor.Essentials.UID._NULL;
    [XmlIgnore]
    public Ralvidor.Essentials.UID PhysicalUID
    {
      get
      {
        return _physicalUID;
      }
      internal set
      {
        _physicalUID = value;
      }
    }

    [XmlAttribute(AttributeName = "UPS")]
    public float UnitsPerSample = 1.0f;

    [XmlAttribute(AttributeName = "Bits")]
    public int BitsPerSample = 16;

    [XmlAttribute(AttributeName = "Reg")]
    public int Registered = 1;

    /// <summary>
    /// Kept out of XML directly; it is persisted through __CalGainStr.
    /// </summary>
    [XmlIgnore]
    public float CalGain = 1.0f;
    [XmlAttribute(AttributeName = "U")]
    public MeasureUnits Units = MeasureUnits.Counts;

    [XmlIgnore] 
    public double CalibrationFactor1 = 1;

    [XmlIgnore] 
    public double CalibrationFactor2 = 1;

    public InputCompositeChannel()
      : base()
    {
    }

    /// <summary>
    /// The default name and units are derived from the UID. DataIndex stays -1 until
    /// AddInputChannel assigns a row.
    /// </summary>
    public InputCompositeChannel(UID UID)
      : base()
    {
      this.UID = UID;
      this.Name = UIDDefaultsEx.GetDefaultUIDName(UID, 0);
      this.Units = UIDDefaultsEx.GetMeasureUnits(UID);
      this.DataSourceID = "";
      this.DataIndex = -1;
      this.Align = GenericAlign.Primary;
      this.RefMode = ReferentOperationMode.EEGModeNormal;
      this.UnitsPerSample = 1.0f;
      this.BitsPerSample = 16;
      this.FilterSetIndex = 0;
      this.LowPass = 0.0;
      this.HighPass = 0.0;
      this.Notch = 0.0;
      this.Registered = 1;
      this.InfoValues = null;
      this.DCOffsetCorrection = 0.0f;
      this.DCOffsetCorrectionEstimated = 0.0f;
    }
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(UID.ToString());
      sb.Append(" ");
      sb.Append(PhysicalUID.ToString());
      sb.Append(" ");
      if (Name != null)
      {
        sb.Append("Name=\"");
        sb.Append(Name.ToString());
        sb.Append("\" ");
      }
      sb.Append(" REF: ");
      sb.Append(((uint)this.RefMode).ToString("X8"));

      sb.Append(" UPS: ");
      sb.Append(this.UnitsPerSample.ToString());

      // The coding mode is printed only for the FPZ channel.
      if (UID == UID.FPZ)
      {
        sb.Append(" CODING: ");
        sb.Append(this.CodingMode.ToString("X8"));
      }
      return sb.ToString();
    }
  }
}
