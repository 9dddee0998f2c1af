/*
 * Holds one set of acquisition defaults, chosen by SetType, and maps it to XML. It covers device
 * detection and device lists, impedance threshold, reference modes, sampling rate, hardware gain
 * codes, speed and sensitivity codes, three filters, montage and commutation file names, and
 * per-item options. Reference modes reach XML only through string properties that call CommonProc
 * converters. Validate repairs loaded values depending on whether a simulator is in use, and
 * UpdateReferentHistory keeps a short most-recent-first list of reference modes. The restriction
 * methods look up OptionList by item type, and Clone rebuilds the four lists so a copy can be
 * edited apart from the original.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using System.Resources;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Hardware;

namespace Ralvidor.Parameters
{
public class InputDefaultParametersSet : ICloneable
    {

    [XmlAttribute( AttributeName= "SetType")]
    public InputParametersSetType SetType;

    /// <summary>
    /// Main detection starts as Undefined/Undefined. Validate replaces it with Ralvidor/Bitrode for
    /// a real device, and in simulator mode when the vendor is Undefined and the protocol is not
    /// Memory.
    /// </summary>
    [XmlElement(ElementName="Detect")]
    public DeviceDetectBundle _MainDeviceDetectMode = new DeviceDetectBundle( VendorID.Undefined, ProtocolClassID.Undefined);

    /// <summary>
    /// Validate leaves the secondary detection untouched.
    /// </summary>
    [XmlElement(ElementName="SecDetect")]
    public DeviceDetectBundle _SecondaryDeviceDetectMode = new DeviceDetectBundle( VendorID.Undefined, ProtocolClassID.Undefined);

    /// <summary>
    /// Each description is written as a repeated sibling element; Validate drops Memory-protocol
    /// entries from both lists in real-device mode.
    /// </summary>
    [XmlElement(ElementName = "MainDevice")]
    public List<DeviceDescription> _MainDevDesc = new List<DeviceDescription>();

    [XmlElement( ElementName="AuxDevice")]
    public List<DeviceDescription> _AuxDevDesc= new List<DeviceDescription>();

    /// <summary>
    /// After Validate this must equal one entry of ImpedanceCommon.ThresholdImpedances, or it is
    /// reset to the first entry.
    /// </summary>
    [XmlAttribute( AttributeName= "ITThreshold")]
    public int _ImpedanceThresholdValue;

    [XmlAttribute( AttributeName= "ImpedanceScaleName")]
    public string _ImpedanceScaleCompactFileName = "";
    /// <summary>
    /// Runtime scale for _ImpedanceScaleCompactFileName; not serialized and not resolved in this
    /// class.
    /// </summary>
    [XmlIgnore]
    public GradientScale ImpedanceScale;


    /// <summary>
    /// Serialized only through RefModeStr1 and RefModeStr2, which convert the enum to and from text
    /// with CommonProc.
    /// </summary>
    [XmlIgnore]
    public ReferentOperationMode _RefMode1 = ReferentOperationMode.CrossUnused;
    [XmlIgnore]
    public ReferentOperationMode _RefMode2 = ReferentOperationMode.CrossUnused;

    /// <summary>
    /// Maximum number of entries UpdateReferentHistory keeps.
    /// </summary>
    [XmlIgnore]
    private const int RefHistoryLength = 3;

    [XmlIgnore]
    public List<ReferentOperationMode> RefHistory;

    /// <summary>
    /// The only XML path for _RefMode1; the setter overwrites the mode with whatever StrToDWORD
    /// returns for the text.
    /// </summary>
    [XmlAttribute( AttributeName= "RefMode1")]
    public string RefModeStr1 { get{ return CommonProc.DWORDToStr( (uint)(_RefMode1), 16 ); } set{ _RefMode1 = (ReferentOperationMode)CommonProc.StrToDWORD( value, 16 ); } }
    [XmlAttribute( AttributeName= "RefMode2")]
    public string RefModeStr2 { get{ return CommonProc.DWORDToStr( (uint)(_RefMode2), 16 ); } set{ _RefMode2 = (ReferentOperationMode)CommonProc.StrToDWORD( value, 16 ); } }
    /// <summary>
    /// Writes the history as one element of space-separated converted values, most recent first. It
    /// returns null for a null or empty list, and XmlSerializer omits a null string element, so an
    /// empty history leaves no element.
    /// </summary>
    [XmlElement( ElementName= "ReferentHistory")]
    public string __RefHistory
        {
        get
            {
            if (RefHistory != null && RefHistory.Count > 0 )
                {
                StringBuilder SB = new StringBuilder();
                foreach (ReferentOperationMode RefMode in RefHistory)
                    {
                    if (SB.Length>0 )
                        SB.Append( " " );
                    SB.Append( CommonProc.DWORDToStr(   (UInt32)(RefMode), 16 ) ); 
                    }
                return SB.ToString();
                }
            else
                return null;
            }
        set
            {
            // A null value leaves RefHistory as it was. Any other value replaces the whole list,
            // one entry per space-separated piece, with each piece converted by StrToDWORD;
            // doubled spaces yield empty pieces that are converted and added too.
            if ( value != null )
                {
                string[] Values = value.Split( new char[]{' '} );
                if ( Values != null )
                    {
                    RefHistory = new List<ReferentOperationMode> ();
                    foreach (string SRefMode in Values)
                        {
                        UInt32 RDW = CommonProc.StrToDWORD( SRefMode, 16 );
                        RefHistory.Add( (ReferentOperationMode)(RDW) );
                        }
                    }
                }
            }
        }

    /// <summary>
    /// Stays 624 unless XML supplies another value; Validate does not check it.
    /// </summary>
    [XmlAttribute( AttributeName= "SamplingFrequency")]
    public double _SamplingFrequency = 624; 

    /// <summary>
    /// Hardware gain codes must lie in HardGainCodeMin..HardGainCodeMax (1..7). Validate resets EEG
    /// and Poly to 5 and Ref to 2 when they fall outside.
    /// </summary>
    [XmlAttribute( AttributeName= "GainCodeEEG")]
    public int   HardGainCodeEEG =  HardGainCodeDefault;

    [XmlAttribute( AttributeName= "GainCodePoly")]
    public int   HardGainCodePoly =  HardGainCodeDefault;

    [XmlAttribute( AttributeName= "GainCodeREF")]
    public int   HardGainCodeRef =  HardGainCodeRefDefault;

    [XmlAttribute( AttributeName= "SpeedCode")]
    public SpeedCode _SpeedCode  = SpeedCode.x0_5_s;

    [XmlAttribute( AttributeName= "GainCode")]
    public GainCode _Sens  = GainCode.uV50;

    /// <summary>
    /// The filters are written as child elements; Validate does not check them.
    /// </summary>
    [XmlElement( ElementName= "LowPass")]
    public SoftFilter _LowPass  = new SoftFilter( 30,0, default(FilterFlags));

    [XmlElement( ElementName= "HighPass")]
    public SoftFilter _HighPass  = new SoftFilter( 0.53,0,  default(FilterFlags) );

    [XmlElement( ElementName= "Notch")]
    public SoftFilter _Notch = new SoftFilter( 50,5,  FilterFlags.Notch50);


    public const Int32 HardGainCodeMin  = 1;
    public const Int32 HardGainCodeMax  = 7;

    public const Int32 HardGainCodeDefault      = 5;
    public const Int32 HardGainCodeRefDefault   = 2;
    public const Int32 HardGainCodeFirmwareDefault = 6;


    /// <summary>
    /// Both file names are stored as attributes, and a null name is omitted from the XML.
    /// </summary>
    [XmlAttribute( AttributeName= "Montage")]
    public string _MontageFileName;


    [XmlAttribute( AttributeName= "Commutation")]
    public string _CommutationProfileFileName;

    /// <summary>
    /// Read by the restriction methods; when it is null, every item counts as non-transparent,
    /// level 0 and unrestricted.
    /// </summary>
    [XmlElement(ElementName="ItemOptions")]
    public List <InputDefaultParametersConfigurationItem> OptionList;

    /// <summary>
    /// Moves mode to the front, adding it if new, then trims the list to three entries. Example:
    /// [A,B,C] with B gives [B,A,C], then D gives [D,B,A], dropping C. Remove drops only the first
    /// match, so a duplicate loaded from XML can remain further back.
    /// </summary>
    public void UpdateReferentHistory (ReferentOperationMode mode)
        {
        if ( RefHistory == null )
            RefHistory = new List<ReferentOperationMode>();

        if ( RefHistory.Contains( mode ) )
            RefHistory.Remove( mode );
        RefHistory.Insert ( 0, mode );

        if ( RefHistory.Count > RefHistoryLength )
            RefHistory.RemoveRange( RefHistoryLength, RefHistory.Count-RefHistoryLength );
        }

    #region RESTRICTIONS

    /// <summary>
    /// Find returns the first entry with the item type, so a later duplicate entry is ignored; a
    /// missing list or entry gives false.
    /// </summary>
    public bool IsTransparent( InteractiveItemType ItemType )
        {
        if ( OptionList != null)
            {
            InputDefaultParametersConfigurationItem  Item = OptionList.Find(  x => x.ItemType==ItemType );
            if ( Item != null )
                return Item.Transparent;
            }
        return false;
        }

    /// <summary>
    /// With no entry the level is 0, and IsRestricted returns false in that case.
    /// </summary>
    public int GetRestrictionLevel( InteractiveItemType ItemType )
        {
        if ( OptionList != null)
            {
            InputDefaultParametersConfigurationItem  Item = OptionList.Find(  x => x.ItemType==ItemType );
            if ( Item != null )
                return Item.RestrictionLevel;
            }
        return 0;
        }
    public bool IsRestricted( InteractiveItemType ItemType )
        {
        if ( OptionList != null)
            {
            InputDefaultParametersConfigurationItem  Item = OptionList.Find(  x => x.ItemType==ItemType );
            // A listed item is restricted at any level above 0.
            if ( Item != null )
                return Item.RestrictionLevel > 0;
            }
        return false;
        }
    #endregion

    /// <summary>
    /// Any non-zero SimulatorMode counts as simulator. For a real device, an undefined vendor or
    /// protocol resets main detection. For the simulator, the reset happens only when the vendor is
    /// undefined and the protocol is not Memory, so Undefined/Memory is kept.
    /// </summary>
    public void Validate( int SimulatorMode )
        {
        if ( SimulatorMode == 0 ) //REAL DEVICE 
            {
            if ( (this._MainDeviceDetectMode.Vendor == VendorID.Undefined || this._MainDeviceDetectMode.ProtocolID == ProtocolClassID.Undefined ))
                {
                this._MainDeviceDetectMode = new DeviceDetectBundle (VendorID.Ralvidor, ProtocolClassID.Bitrode);
                }
            }
        else //Simulator
            {
            if ((this._MainDeviceDetectMode.Vendor == VendorID.Undefined && this._MainDeviceDetectMode.ProtocolID != ProtocolClassID.Memory ))
                {
                this._MainDeviceDetectMode = new DeviceDetectBundle (VendorID.Ralvidor, ProtocolClassID.Bitrode);
                }
            }


        // Index 0 is the fallback, so ThresholdImpedances needs at least one entry. A value not
        // found in the table is replaced by its first value.
        bool ok = false;
        for ( int i=0; i<ImpedanceCommon.ThresholdImpedances.Length; i++ )
            {
            if ( _ImpedanceThresholdValue == ImpedanceCommon.ThresholdImpedances[i] )
                {
                ok = true;
                break;
                }
            }
        if ( ok == false )
            _ImpedanceThresholdValue = (int)ImpedanceCommon.ThresholdImpedances[0];
        // The lists are walked from the end so that RemoveAt does not shift an unvisited entry
        // into an index already passed; both lists must be non-null here.
        if ( SimulatorMode == 0 ) //REAL DEVICE 
            {
            for ( Int32 k=_MainDevDesc.Count-1; k >= 0; k-- )
                if ( _MainDevDesc[k].ProtocolClass == ProtocolClassID.Memory )
                    _MainDevDesc.RemoveAt( k );
            for ( Int32 k=_AuxDevDesc.Count-1; k >= 0; k-- )
                if ( _AuxDevDesc[k].ProtocolClass == ProtocolClassID.Memory )
                    _AuxDevDesc.RemoveAt( k );
            }

        // Example: EEG code 9 becomes 5, Ref code 0 becomes 2, and code 7 is kept.
        if  ( this.HardGainCodeEEG < InputDefaultParametersSet.HardGainCodeMin || this.HardGainCodeEEG  > InputDefaultParametersSet.HardGainCodeMax )
            this.HardGainCodeEEG = InputDefaultParametersSet.HardGainCodeDefault;

        if  ( this.HardGainCodePoly< InputDefaultParametersSet.HardGainCodeMin || this.HardGainCodePoly > InputDefaultParametersSet.HardGainCodeMax )
            this.HardGainCodePoly= InputDefaultParametersSet.HardGainCodeDefault;

        if  ( this.HardGainCodeRef < InputDefaultParametersSet.HardGainCodeMin || this.HardGainCodeRef  > InputDefaultParametersSet.HardGainCodeMax )
            this.HardGainCodeRef = InputDefaultParametersSet.HardGainCodeRefDefault;
        }
    /// <summary>
    /// Rebuilds OptionList, both device lists and RefHistory, cloning each option and device entry,
    /// and a null list stays null. Other fields are as MemberwiseClone copied them, so reference
    /// members such as ImpedanceScale are shared with the original.
    /// </summary>
    public Object Clone()
        {
        InputDefaultParametersSet  NewSet = this.MemberwiseClone () as InputDefaultParametersSet;

        if ( OptionList != null )
            {
            NewSet.OptionList = new List<InputDefaultParametersConfigurationItem>();
            foreach (InputDefaultParametersConfigurationItem of in OptionList)
                NewSet.OptionList.Add( of.Clone() as InputDefaultParametersConfigurationItem );
            }
        else
            {
            NewSet.OptionList = null;
            }


        if ( this._MainDevDesc != null )
            {
            NewSet._MainDevDesc = new List<DeviceDescription>();
            foreach (DeviceDescription of in _MainDevDesc)
                NewSet._MainDevDesc.Add( of.Clone() as DeviceDescription );
            }
        else
            {
            NewSet._MainDevDesc = null;
            }

        if ( this._AuxDevDesc != null )
            {
            NewSet._AuxDevDesc= new List<DeviceDescription>();
            foreach (DeviceDescription of in _AuxDevDesc)
                NewSet._AuxDevDesc.Add( of.Clone() as DeviceDescription );
            }
        else
            {
            NewSet._AuxDevDesc = null;
            }

        // History entries are enum values and are copied directly.
        if ( this.RefHistory != null )
            {
            NewSet.RefHistory= new List<ReferentOperationMode>();
            foreach (ReferentOperationMode of in RefHistory)
                NewSet.RefHistory.Add( of );
            }
        else
            {
            NewSet.RefHistory = null;
            }





        return NewSet;
        }

    /// <summary>
    /// Produces the set type, then " Ref1:" and " Ref2:" each followed by the enum name of that
    /// reference mode.
    /// </summary>
    public override string ToString()
        {
        StringBuilder SB = new StringBuilder ();
        SB.Append( SetType.ToString() );
        SB.Append( " Ref1:" );
        SB.Append( _RefMode1 );
        SB.Append( " Ref2:" );
        SB.Append( _RefMode2 );
        return SB.ToString();
        }

    }
}
