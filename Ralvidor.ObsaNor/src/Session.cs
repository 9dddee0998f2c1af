/*
 * Represents one recording session as an XML-serializable object holding its ID, hardware records,
 * input channels, montages and event depository, and prepares the buffers that raw data is later
 * read into. IDs are "S" plus four hex digits; derived sessions add a suffix to that base, which
 * also names the session's binary files. Channel registration first updates each view channel's
 * JointType, then uses those values to work out which inputs the view and the referent modes need.
 * DeployInputDataSources sets each source's window size and collapsed sample count.
 * EnsureInputDataSourceTickRange then slides that window over the raw data and depends on those
 * values.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System.Windows.Forms;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Win32API;
using Ralvidor.CommonData.Biofeedback;
using System.IO;
using System.Globalization;

namespace Ralvidor.ObsaNor
{
    [Serializable]
    public partial class Session
    {
        /// <summary>
        /// Name and ID are written as XML attributes; members marked XmlIgnore are left out of the
        /// XML and keep their run-time defaults after loading.
        /// </summary>
        [XmlAttribute(AttributeName = "Name")]
        public string Name;
        /// <summary>
        /// The constructor replaces this empty default with "S0000". A master ID is just the
        /// five-character base, and a derived ID is that base plus a suffix.
        /// </summary>
        [XmlAttribute(AttributeName ="ID")]
        public string ID = "";




        /// <summary>
        /// Derived IDs are built from the base part of the current ID, so a master and its derived
        /// sessions give the same values: "S001A" and "S001A_T" both yield ReviewID "S001A_R".
        /// </summary>
        [XmlIgnore]
        public string ReviewID { get { return ConstructID(ExtractBaseID(ID), ReviewPostFix); ; } }

        /// <summary>
        /// The Is...ID tests below only look at the end of the string, so an ID is classified by
        /// whichever of these suffixes it carries.
        /// </summary>
        private const string ReviewPostFix = "_R";
        private const string ComponentsPostFix = "_C";
        private const string TrendsPostFix = "_T";

        /// <summary>
        /// For example, ID "S0003" gives ComponentsID "S0003_C". The property never changes ID
        /// itself.
        /// </summary>
        [XmlIgnore]
        public string ComponentsID { get { return ConstructID(ExtractBaseID(ID), ComponentsPostFix); ; } }
        [XmlIgnore]
        public string TrendsID { get { return ConstructID(ExtractBaseID(ID), TrendsPostFix); ; } }

        /// <summary>
        /// A plain master ID such as "S0003" matches none of the three checks.
        /// </summary>
        public static bool IsReviewID(string ID_) { return ID_.EndsWith(ReviewPostFix); }
        public static bool IsComponentsID(string ID_) { return ID_.EndsWith(ComponentsPostFix); }
        public static bool IsTrendsID(string ID_) { return ID_.EndsWith(TrendsPostFix); }
        [XmlIgnore]
        public bool IsReview { get { return IsReviewID(ID); } }
        [XmlIgnore]
        public bool IsComponents { get { return IsComponentsID(ID); } }
        [XmlIgnore]
        public bool IsTrends { get { return IsTrendsID(ID); } }

        /// <summary>
        /// True for any ID longer than five characters, whatever its suffix. This is always the
        /// opposite of IsMasterSession.
        /// </summary>
        [XmlIgnore]
        public bool IsService { get { return ID != ExtractBaseID(ID); } }

        public static string ConstructID(string BaseID, string Suffix = "")
        {
            return BaseID + Suffix;
        }
        /// <summary>
        /// The index is formatted as four uppercase hex digits: 26 gives "S001A" and 0 gives
        /// "S0000".
        /// </summary>
        public static string ConstructBaseID(int Index)
        {
            return "S" + Index.ToString("X4");
        }
        /// <summary>
        /// The base ID is the first five characters. An ID of five characters or fewer is returned
        /// unchanged, so "S001A_R" gives "S001A" and "S1" stays "S1".
        /// </summary>
        public static string ExtractBaseID(string ID)
        {
            string RetVal = ID;
            if (ID.Length > 5)
            {
                RetVal = ID.Substring(0, 5);
            }
            return RetVal;
        }

        /// <summary>
        /// Parses the hex digits after the first character of the base ID, so "S001A_C" gives 26.
        /// Returns -1 when the base is empty or those characters are not valid hex.
        /// </summary>
        public static int ExtractBaseNumericID(string ID)
        {
            string b_id = ExtractBaseID(ID);
            if (!string.IsNullOrEmpty(b_id))
            {
                string numpart = b_id.Substring(1, b_id.Length - 1);
                int RetVal = 0;
                if (int.TryParse(numpart, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out RetVal)) { return RetVal; }
            }
            return -1;
        }

        /// <summary>
        /// Master and slave links are not serialized. After deserialization they stay null until
        /// something assigns them.
        /// </summary>
        [XmlIgnore]
        public Session MasterSession { get; set; }

        [XmlIgnore]
        public Session SlaveSession { get; set; }

        /// <summary>
        /// True when the ID has nothing beyond its five-character base, as for "S0000".
        /// </summary>
        [XmlIgnore]
        public bool IsMasterSession { get { return ExtractBaseID(ID) == ID; } }

        [XmlIgnore]
        public string MasterID;
        [XmlIgnore]
        public GARLARADocument ParentDoc;





        /// <summary>
        /// Saved as the "Parameters" element. DeployInputDataSources writes the master sampling
        /// frequency and the expanded sample count maxima into it.
        /// </summary>
        [XmlElement(ElementName = "Parameters")]
        public SessionPersonalParameters Parameters = new SessionPersonalParameters();
        [XmlIgnore]
        public SessionSharedParameters SharedParameters = new SessionSharedParameters();



        /// <summary>
        /// Records are kept in insertion order. The lookup methods below treat later entries as
        /// more recent.
        /// </summary>
        [XmlElement(ElementName = "HardwareInfo")]
        public List<HardwareInformation> HardwareInfo = new List<HardwareInformation>();
        [XmlIgnore]
        public SessionPossibilities Possibilities = new SessionPossibilities();





        [XmlElement(ElementName = "SessionInfo")]
        public SessionInformation Info = new SessionInformation();




        [XmlElement(ElementName = "Input")]
        public InputComposite Input = new InputComposite();






        [XmlIgnore]
        private double DpiX = 96.0;
        /// <summary>
        /// LocateActiveProbe uses the Index values in the depository's ProbeList as positions in
        /// its Occurrences list.
        /// </summary>
        [XmlElement(ElementName = "Depository")]
        public ObjectDepository Depository = new ObjectDepository();



        /// <summary>
        /// used to disable <see cref="DataSource.OffsetValue_ForDisplay"/> and <see cref="DataSource.GainValue_ForDisplay"/>.<br />
        /// -> The structure equality between display('s view?) and context(?) is assumed.<br />
        /// -> (view gains/offsets must be copied down into ADC blocks and the correspondent hardwares must be erased.)
        /// </summary>
        [XmlIgnore]
        public bool EnableGainAndOffsetCorrection = true;

        /// <summary>
        /// for biofeedback processing.
        /// </summary>
        [XmlIgnore]
        public AverageMatrix[] matrix = { new AverageMatrix(), new AverageMatrix(), new AverageMatrix(), new AverageMatrix() };

        [XmlIgnore]
        private bool DebugLoad;
        /// <summary>
        /// Upper bound for sampling rates. DeployInputDataSources starts its minimum search here
        /// and treats a result still equal to it as "no lower rate found".
        /// </summary>
        [XmlIgnore]
        public const int SamplingFrequencyLimit = 10000;
        [XmlIgnore]
        private const int InputBufferSize_Seconds = 600;
        /// <summary>
        /// Window length in seconds given to every source when the input is autonomous, whether or
        /// not its state is Free.
        /// </summary>
        [XmlIgnore]
        private const long InputRetentionBufferSize_Seconds = 200;

        private byte[] rawdata;

        /// <summary>
        /// The montage is saved as "Montage" and its copy as "Montage_Original"; Secure refreshes
        /// the original through UpdateOriginalView.
        /// </summary>
        [XmlElement(ElementName = "Montage")]
        public ViewComposite View;
        [XmlIgnore]
        public List<ViewSpawnParameters> ViewSpawnList;
        [XmlIgnore]
        public AdvancedViewComposite[] _activeView;
        [XmlIgnore]
        public ViewComposite ReservedView;
        [XmlIgnore]
        public GraphicOccurrence ReservedOccurrence;
        [XmlElement(ElementName = "Montage_Original")]
        public ViewComposite ViewOriginal;
        [XmlIgnore]
        private const long ViewRetentionBufferSize_Seconds = 180;
        [XmlIgnore]
        private long ObservableSampleCount;
        [XmlIgnore]
        private int ScreenWidth;

        /// <summary>
        /// The element name is used exactly as written, so changing it changes both the XML written
        /// and the XML that can be read back.
        /// </summary>
        [XmlElement(ElementName = "BiofeeedbackParameters")]
        public BiofeedbackParameters BFBParameters;
        /// <summary>
        /// Matches the four AverageMatrix entries created in matrix.
        /// </summary>
        private const int AvMatrixCount = 4;
        private int ProcessMode;
        [XmlIgnore]
        private bool BodyPosButtonEnabled;
        private bool DebugIV;
        private bool DebugTranscodeIV;
        [XmlIgnore]
        private bool DebugFilters;
        [XmlIgnore]
        private const int LowFilterOrder = 2;
        private FilterHistoryDepository FilterHistoryDep;

        /// <summary>
        /// A new session starts as the master ID "S0000", ConstructBaseID(0).
        /// </summary>
        public Session()
        {
            ID = ConstructBaseID(0);
        }

        /// <summary>
        /// Input sources are destroyed with the caller's DestroyData flag and lose their backup
        /// binary link. Active-view sources are always destroyed with data. Afterwards ParentDoc,
        /// Banks and rawdata are null.
        /// </summary>
        public void Destroy(bool DestroyData)
        {
            if (Input.DataSources != null)
                foreach (DataSource dsrc in Input.DataSources)
                {
                    dsrc.Destroy(DestroyData);
                    if (dsrc.BackUpBinaryLink != null)
                    {
                        dsrc.BackUpBinaryLink = null;
                    }
                }
            // The true argument here does not depend on DestroyData, so active-view data is
            // released even when input data is kept.
            if (_activeView != null)
            {
                foreach (AdvancedViewComposite av in _activeView)
                {
                    if (av.DataSources != null)
                    {
                        foreach (DataSource dsrc in av.DataSources)
                        {
                            dsrc.Destroy(true);
                        }
                    }
                }
            }

            ParentDoc = null;
            Banks = null;



            rawdata = null;
        }

        /// <summary>
        /// The name is "BL_", then "PRC" for float matrices or "ADC" otherwise, then the base ID
        /// and the source ID, for example "BL_PRC_S001A_7.bin". Derived sessions share their
        /// master's base, so they produce the same names.
        /// </summary>
        public string GetBinaryFileName(DataSource datasource)
        {
            string w = "ADC";
            if (datasource.DataType == MatrixDataType.floats)
            {
                w = "PRC";
            }
            return "BL_" + w + "_" + ExtractBaseID(ID) + "_" + datasource.ID.ToString() + ".bin";
        }

        /// <summary>
        /// Accepts only names ending in ".bin" (case ignored), takes the third underscore-separated
        /// part and compares it with the full ID. "BL_ADC_S001A_3.bin" matches a session whose ID
        /// is "S001A". Names with fewer than three parts never match.
        /// </summary>
        public bool BelongsAsBinary(string BinaryFileName)
        {
            if (string.IsNullOrWhiteSpace(BinaryFileName)) { return false; }
            if (Path.GetExtension(BinaryFileName).ToLower() != ".bin") { return false; }
            string[] pfx = Path.GetFileNameWithoutExtension(BinaryFileName).Split('_');
            const int IDIndex = 2;
            return IDIndex < pfx.Length ? pfx[IDIndex] == ID : false;
        }


        public HardwareInformation GetHardwareInfoByID(string ID)
        {
            if (HardwareInfo != null)
            {
                foreach (HardwareInformation hi in HardwareInfo)
                {
                    if (hi.ID == ID) { return hi; }
                }
            }
            return null;
        }
        public void AddHardwareInfo(HardwareInformation hi)
        {
            // The list is recreated before hi is checked, so even a call with null leaves
            // HardwareInfo non-null.
            if (HardwareInfo == null) { HardwareInfo = new List<HardwareInformation>(); }
            if (hi == null) { return; }
            string pfx = "X";
            switch (hi.HardwareClass)
            {
                case HardwareClassID.e_AP:
                    pfx = "E";
                    break;
                case HardwareClassID.e_EP:
                    pfx = "B";
                    break;
                // The default label sits in the middle, but e_PC and e_POSE still match their own
                // cases. Only classes without a case get "D".
                default:
                    pfx = "D";
                    break;
                case HardwareClassID.e_PC:
                    pfx = "P";
                    break;
                case HardwareClassID.e_POSE:
                    pfx = "PO";
                    break;
            }
            // Draws numbers from 0 to 4094 after the prefix until no record has that ID, for
            // example "E371". The ID is set on hi before it is appended.
            Random r = new Random();
            string id = "";
            while (true)
            {
                id = String.Format("{0}{1}", pfx, r.Next(4095));
                if (GetHardwareInfoByID(id) == null)
                {
                    break;
                }
            }
            hi.ID = id;
            HardwareInfo.Add(hi);

        }

        /// <summary>
        /// Scans from newest to oldest and returns the newest record for DeviceIndex. If there is
        /// none, it returns the newest record with DeviceIndex -1, or null. For [A(-1), B(0),
        /// C(1)], index 0 gives B and index 5 falls back to A.
        /// </summary>
        public HardwareInformation GetRecentHardwareInformation(int DeviceIndex)
        {
            HardwareInformation RetVal = null;
            HardwareInformation PCHW = null;
            if (HardwareInfo != null)
            {
                // за малко време през цялата колекция.
                for (int i = 0; i < HardwareInfo.Count; i++)
                {
                    int index = HardwareInfo.Count - i - 1;
                    // Only the first -1 record met in this backward scan is kept, which is the
                    // newest one, because the fallback is used only after a full scan finds no
                    // match.
                    if ((PCHW == null) && (HardwareInfo[index].DeviceIndex == -1)) { PCHW = HardwareInfo[index]; }
                    if (HardwareInfo[index].DeviceIndex == DeviceIndex)
                    {
                        RetVal = HardwareInfo[index];
                        break;
                    }
                }

            }
            if (RetVal == null) { RetVal = PCHW; }
            return RetVal;
        }
        /// <summary>
        /// Device index 0 counts as the main device. The -1 fallback applies here as well.
        /// </summary>
        public HardwareInformation GetMainRecentHardwareInformation()
        {
            return GetRecentHardwareInformation(0);
        }

        /// <summary>
        /// Walks backwards and keeps the first record seen for each DeviceIndex, which is the
        /// newest, then sorts ascending by DeviceIndex. A null or empty HardwareInfo gives an empty
        /// list.
        /// </summary>
        public List<HardwareInformation> GetAllRecentHardwareInformation()
        {
            List<HardwareInformation> RetVal = new List<HardwareInformation>();
            if (HardwareInfo != null)
            {
                for (int i = HardwareInfo.Count - 1; i >= 0; i--)
                {
                    HardwareInformation hi = HardwareInfo[i];
                    bool Exists = false;
                    for (int j = 0; j < RetVal.Count; j++)
                    {
                        if (hi.DeviceIndex == RetVal[j].DeviceIndex) { Exists = true; break; }
                    }
                    if (!Exists)
                    {
                        RetVal.Add(hi);
                    }
                }
                RetVal.Sort(delegate (HardwareInformation x, HardwareInformation y)
                {
                    return x.DeviceIndex - y.DeviceIndex;
                });
            }
            return RetVal;
        }
        /// <summary>
        /// This only clears the Fresh flag. RemoveFreshHardwareInformation deletes records still
        /// flagged, so e_POLY records that kept Fresh are removed there.
        /// </summary>
        public void UnmarkFreshHardwareInformation()
        {
            if (HardwareInfo != null)
            {
                //; Polymate hardware is not marked Fresh. But some of that hardware does not provide Event support, so it is better to give the users the chance to manage this. Therefore we prohibit the Universal Unmark to touch Polymate hw. Plus Poly-TS. Plus Poly-PTSEF.
                foreach (HardwareInformation hwi in HardwareInfo)
                {
                    if (hwi.ProtocolClass != ProtocolClassID.e_POLY)
                    {
                        hwi.Fresh = false;
                    }
                }
            }
        }

        public void RemoveFreshHardwareInformation()
        {
            if (HardwareInfo != null)
            {
                HardwareInfo.RemoveAll(delegate (HardwareInformation x) { return (x.Fresh) ; });
            }
        }

        /// <summary>
        /// Get Recent Device Event Support flags. In case the recent info not found - returns Default FullFledged ExtA equipment Support.
        /// </summary>
        /// <returns></returns>
        public DataEventSupportFlags GetDataEventSupportFlags()
        {
            // This default is returned only when GetMainRecentHardwareInformation finds neither a
            // device-0 record nor a -1 record.
            DataEventSupportFlags RetVal = DataEventSupportFlags.UserButtons12;
            var rhi = GetMainRecentHardwareInformation();
            if (rhi != null) { return rhi.GetDataEventSupportFlags(); }
            return RetVal;
        }





        /// <summary>
        /// Returns ReferentKit reflecting the ON/OFF states of channels and defining how they participate in focus calculations - UsingForFocus flag.<br />
        /// The DefaultReferents property is ignored in this context, becasuse these are bound to the default emitters.<br />
        /// Alternatively use <see cref="GetReferentKit()"/>.
        /// </summary>
        /// <returns></returns>
        public ReferentKitEx GetReferentKitWithRefStates()
        {
            // The kit comes from Input first, and its REF channel states are then overlaid from
            // the same Input.
            ReferentKitEx RetVal = GetReferentKit();
            RetVal.UpdateREFChannelStates(Input);
            return RetVal;
        }

        /// <summary>
        /// Gets a ReferentKit reflecting the Input definition and DefaultReferents operation mode.<br />
        /// Alternatively use <see cref="GetReferentKitWithRefStates"/>
        /// </summary>
        /// <returns></returns>
        public ReferentKitEx GetReferentKit()
        {
            // A null Input, or an Input that yields no kit, produces a new MONO kit. Only a kit
            // obtained from Input gets its highlighted UIDs refreshed.
            ReferentKitEx RetVal = null;
            if (Input != null)
            {
                RetVal = Input.GetReferentKit();
            }
            if (RetVal == null)
            {
                RetVal = new ReferentKitEx(ReferentOperationMode.MONO);
            }
            else
            {
                RetVal.UpdateHighlightedUIDs();
            }
            return RetVal;
        }

        /// <summary>
        /// Returns the sorted, duplicate-free input UIDs a view depends on, or null when view is
        /// null. The first pass reads which A1/A2 references the view's channels use. The second
        /// pass keeps REF and GND, the needed A1/A2 emitters, and inputs that a qualifying view
        /// channel uses as UID or reference. With ReferentsEnabled, emitters required by the input
        /// channels' referent modes are added as well.
        /// </summary>
        public static List<UID> GetAffectedUIDList(InputComposite input, ViewComposite view, bool DisplayedOnly, bool ValidOnly, bool ReferentsEnabled)
        {
            List<UID> RetVal = new List<UID>();
            if (view == null) { return null; }
            bool NeedA1 = false, NeedA2 = false,NeedPG=false,NeedPPG=false;
            if (view != null)
            {

                #region View
                // A channel qualifies when it passes both filters: a valid joint type unless
                // ValidOnly is false, and Display == 1 unless DisplayedOnly is false. The same
                // filters are reused in the input pass.
                foreach (ViewCompositeChannel vch in view.Channels)
                {
                    if ((vch.JointType.IsValid()) || (!ValidOnly))
                    {
                        if ((vch.Display == 1) || (!DisplayedOnly))
                        {
                            if (vch.REF_UID == UIDDefaults.Input_A1)
                            {
                                NeedA1 = true;
                            }
                            else if (vch.REF_UID == UIDDefaults.Input_A2)
                            {
                                NeedA2 = true;
                            }
                            else if (vch.REF_UID == UIDDefaults.Input_A1A2)
                            {
                                NeedA1 = true;
                                NeedA2 = true;
                            }
                        }
                    }
                }
                #endregion
                #region Input
                List<ReferentOperationMode> Refs = new List<ReferentOperationMode>();
                foreach (InputCompositeChannel ich in input.Channels)
                {
                    UTID iType = UIDDefaultsEx.GetType(ich.UID);
                    // Stimulation notch and X-panel inputs are skipped before any other test, so
                    // they are never in the result.
                    if ((iType == UTID.IV_SR_STIMULATION_NOTCH) || (iType == UTID.IV_SR_XPANNEL))
                    {
                        continue;
                    }

                    bool ok = false;

                    if ((ich.UID == UIDDefaults.Emitter_REF) || (ich.UID == UIDDefaults.Emitter_GND))
                    {
                        ok = true;
                    }

                    if (ich.UID == UIDDefaults.Emitter_A1)
                    {
                        if (NeedA1) { ok = true; }
                    }
                    if (ich.UID == UIDDefaults.Emitter_A2)
                    {
                        if (NeedA2) { ok = true; }
                    }
                    // The referent modes of RP channels are collected once each, whether or not
                    // the channel itself ends up in the result.
                    if (iType == UTID.IV_RP_CHANNEL)
                    {
                        if (!Refs.Contains(ich.RefMode))
                        {
                            Refs.Add(ich.RefMode);
                        }
                    }
                    if (!ok)
                    {
                        // This inner scan runs only for channels not already accepted, and stops
                        // at the first qualifying view channel that uses the input.
                        foreach (ViewCompositeChannel vch in view.Channels)
                        {
                            if ((vch.JointType.IsValid()) || (!ValidOnly))
                            {
                                if ((vch.Display == 1) || (!DisplayedOnly))
                                {
                                    if ((ich.UID == vch.UID) || (ich.UID == vch.REF_UID))
                                    {
                                        ok = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (ok && (!RetVal.Contains(ich.UID)))
                    {
                        RetVal.Add(ich.UID);
                    }
                }
                if (ReferentsEnabled)
                {
                    // The view-based A1/A2 needs were already applied in the input pass. From here
                    // on the flags reflect only the collected referent modes.
                    NeedA1 = false;
                    NeedA2 = false;
                    NeedPG = false;
                    NeedPPG = false;
                    foreach (ReferentOperationMode refm in Refs)
                    {
                        switch (refm)
                        {
                            case ReferentOperationMode.BIM12:
                                NeedA1 = true;
                                break;
                            case ReferentOperationMode.BIM21:
                                NeedA2 = true;
                                break;
                            case ReferentOperationMode.BIM20: case ReferentOperationMode.BIM22:
                                NeedA1 = true;
                                NeedA2 = true;
                                break;
                            case ReferentOperationMode.MONO_C:
                                NeedPG = true;
                                break;
                            case ReferentOperationMode.MONO: case ReferentOperationMode.MONO_UM: case ReferentOperationMode.MONO_UF:
                                break;
                            case ReferentOperationMode.MONO_N:
                                NeedPPG = true;
                                break;
                            default:
                                // Any mode not handled by an earlier case but carrying the
                                // EXPLICIT bit names its own reference input, which is added
                                // directly.
                                if ((refm & ReferentOperationMode.EXPLICIT) > 0)
                                {
                                    UID RefUID = ReferentOperationModeExtentions.GetUID(refm);
                                    if (!RetVal.Contains(RefUID))
                                    {
                                        RetVal.Add(RefUID);
                                    }
                                }
                                break;
                        }
                    }

                    if ((NeedA1) && (!RetVal.Contains(UIDDefaults.Emitter_A1)))
                    {
                        RetVal.Add(UIDDefaults.Emitter_A1);
                    }
                    if ((NeedA2) && (!RetVal.Contains(UIDDefaults.Emitter_A2)))
                    {
                        RetVal.Add(UIDDefaults.Emitter_A2);
                    }
                    if ((NeedPG) && (!RetVal.Contains(UIDDefaults.Input_PG)))
                    {
                        RetVal.Add(UIDDefaults.Input_PG);
                    }
                    if ((NeedPPG) && (!RetVal.Contains(UIDDefaults.Input_PPG)))
                    {
                        RetVal.Add(UIDDefaults.Input_PPG);
                    }
                }
                #endregion
            }
            // The sort uses the default comparer for UID, so the result is ordered independently
            // of channel order.
            RetVal.Sort();
            return RetVal;
        }
        /// <summary>
        /// Does nothing for a null view. Otherwise it sets Registered on every input channel, which
        /// GetEmitterUIDList reads when RegisteredOnly is true.
        /// </summary>
        public void RegisterViewChannels(ViewComposite view)
        {
            if (view != null)
            {

                List<UID> uidlist = null;
                bool DisplayedOnly = false;
                bool ValidOnly = true;

                ReferentKitEx ref_kit = GetReferentKitWithRefStates();
                #region View
                if (view.Channels != null)
                {
                    foreach (ViewCompositeChannel vch in view.Channels)
                    {
                        // JointType must be set before GetAffectedUIDList, because ValidOnly makes
                        // that call skip channels whose joint type is not valid.
                        vch.JointType = GetJointType(Input, vch.UID, vch.REF_UID, ref_kit);
                    }
                }
                // DisplayedOnly is false, so channels hidden in the view still keep their inputs
                // registered.
                uidlist = GetAffectedUIDList(Input, view, DisplayedOnly, ValidOnly, true);

                if (Banks != null)
                {
                    Banks.UpdateTrendsAffectedUIDList(uidlist);
                }
                #endregion
                #region Input
                foreach (InputCompositeChannel ich in Input.Channels)
                {

                    UTID utype = UIDDefaultsEx.GetType(ich.UID);
                    if ((utype == UTID.IV_RP_CHANNEL) || (utype == UTID.IV_IR_CHANNEL))
                    {
                        // Only RP and IR channels can become unregistered, when they are not in
                        // the affected list. Every other channel type is always registered.
                        ich.Registered = (uidlist.Contains(ich.UID) ? 1 : 0);
                    }
                    else
                    {
                        ich.Registered = 1;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Returns null when Input is null. Otherwise it lists RP, IR and NP channels, limited to
        /// Registered == 1 when RegisteredOnly is set.
        /// </summary>
        public List<UID> GetEmitterUIDList(bool RegisteredOnly)
        {
            List<UID> RetVal = null;
            if (Input != null)
            {
                RetVal = new List<UID>();
                foreach (InputCompositeChannel ich in Input.Channels)
                {
                    var utype = UIDDefaultsEx.GetType(ich.UID);
                    switch (utype)
                    {
                        case UTID.IV_RP_CHANNEL: case UTID.IV_IR_CHANNEL: case UTID.IV_NP_CHANNEL:
                            if ((ich.Registered == 1) || (!RegisteredOnly))
                            {
                                RetVal.Add(ich.UID);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            return RetVal;

        }

        public void Secure()
        {
            // Marking the input Fixed also changes buffer sizing: DeployInputDataSources gives a
            // non-Free state a longer window than the one-second Free case.
            Input.State = ProcessingSecureState.Fixed;

            ViewComposite xView = null;
            // The reserved view is registered while TestSignalActive is set. ActiveView is used
            // otherwise, or when the reserved view is null.
            if (TestSignalActive) { xView = ReservedView; }
            if (xView == null) { xView = ActiveView; }
            RegisterViewChannels(xView);
            UpdateOriginalView(TargetView, true);


        }



        /// <summary>
        /// Null means no active probe is known; LocateActiveProbe may fill it in.
        /// </summary>
        [XmlIgnore]
        private int? _active_ProbeIndex;

        /// <summary>
        /// This method is to be used by external modules that have detected Active ProbeIndex.
        /// It stores the ProbeIndex in the current _active_ProbeIndex.
        /// </summary>
        /// <param name="Index"></param>
        public bool SetActiveProbeIndex_(int Index)
        {
            // Returns true only when no index was stored or the new index differs, so callers can
            // react to real changes only.
            bool RetVal=false;
            if ((!_active_ProbeIndex.HasValue) || (_active_ProbeIndex.Value != Index))
            {
                RetVal = true;
                _active_ProbeIndex = Index;
            }
            return RetVal;

        }
        public void ForgetActiveProbeIndex()
        {
            // After this, the next LocateActiveProbe call with UpdateIndex set recomputes the
            // index from the given offset.
            _active_ProbeIndex = null;
        }
        /// <summary>
        /// This methos updates ProbeIndex based on current display pan and window. It is called only by modules that pay attention to active probe. If view is moved back to current mode - the active probe should be forgotten via ForgetActiveProbeIndex.
        /// </summary>
        /// <param name="UpdateIndex"></param>
        /// <param name="CollapsedOffset"></param>
        /// <returns></returns>
        public Occurrence LocateActiveProbe(bool UpdateIndex = false, long CollapsedOffset = 0)
        {
            // When no index is stored and UpdateIndex is set, the index is taken from the probe
            // list. The stored index is then used as a position in Occurrences, and out-of-range
            // values give null.
            if (Depository.ProbeList == null) { return null; }
            
            if (!_active_ProbeIndex.HasValue)
            {
                if (UpdateIndex)
                {
                    
                    int CurrentIndex = -1;
                    // The loop stops at the first probe past the offset. With offsets 0, 100, 250
                    // and Index values 3, 7, 9, offset 120 yields 7.
                    for (int i = 0; i < Depository.ProbeList.Count; i++)
                    {
                        var probe = Depository.ProbeList[i];
                        if (probe.CollapsedOffset > CollapsedOffset)
                        {
                            break;
                        }
                        else
                        {
                            CurrentIndex = probe.Index;
                        }
                    }
                    // If the first probe is already past the offset, -1 is stored. The method then
                    // returns null until the index is forgotten or set again.
                    _active_ProbeIndex = CurrentIndex;
                    
                }
            }
            if (_active_ProbeIndex.HasValue && (Depository.Occurrences != null))
            {
                int pi = _active_ProbeIndex.GetValueOrDefault(-1);
                if ((pi >= 0) && (pi < Depository.Occurrences.Count))
                {
                    return Depository.Occurrences[pi];
                }
            }
            return null;
        }

        public bool DeployInputDataSources(long FixedInputBufferSecondstOverride = 0)
        {
            bool RetVal = false;
            if (Depository.ExcludeIntervalList == null) { Depository.ExcludeIntervalList = new TickIntervalList(); }
            if (Depository.ExcludeIntervalFatalList == null) { Depository.ExcludeIntervalFatalList = new TickIntervalList(); }



            // This is only a starting value; it is replaced by the lowest source rate, or 125,
            // near the end.
            Parameters.MasterSamplingFrequency = 125;

            long MaxExpand = 0;
            int MinSRate = SamplingFrequencyLimit;
            int failedtimes = 0;
            long FIBS = 600;
            bool obs_count_ok = false;
            DataSource failedsource;
            do
            {
                failedsource = null;
                foreach (DataSource dsrc in Input.DataSources)
                {
                    // The window length in seconds (FIBS) is computed only on the first pass.
                    // Retries reuse the reduced value for every source.
                    if (failedtimes == 0)
                    {
                        if (FixedInputBufferSecondstOverride == 0)
                        {
                            if (!obs_count_ok)
                            {
                                // ObservableSampleCount is updated only once, using the rate of
                                // the first source.
                                UpdateObservableSampleCount(dsrc.SamplingFrequency);
                                obs_count_ok = true;
                            }
                            if (Input.State != ProcessingSecureState.Free)
                            {
                                if (Input.Autonomous)
                                {
                                    FIBS = InputRetentionBufferSize_Seconds;
                                }
                                else
                                {
                                    // The window covers 1.5 times the observable span: 30000
                                    // observable samples at 500 Hz give 60 s, so FIBS is 90.
                                    FIBS = CommonProc.FloorDown(((float)ObservableSampleCount / (float)dsrc.SamplingFrequency) * 1.5f);
                                }
                            }
                            else
                            {
                                // A Free input gets a one-second window unless it is autonomous.
                                FIBS = 1;
                                if (Input.Autonomous)
                                {
                                    FIBS = InputRetentionBufferSize_Seconds;
                                }
                            }
                        }
                        else
                        {
                            FIBS = FixedInputBufferSecondstOverride;
                            // With an override, each source sets ObservableSampleCount in turn, so
                            // the last source's rate decides the final value.
                            ObservableSampleCount = FixedInputBufferSecondstOverride * dsrc.SamplingFrequency;
                            obs_count_ok = true;
                        }
                    }
                    long newdsrcwindowsamples = FIBS * dsrc.SamplingFrequency;
                    // The matrix is redeployed only when it is missing or its size differs. RetVal
                    // becomes true only if at least one deployment happened and succeeded.
                    if (!dsrc.IsMatrixExists() || (dsrc.WindowSamples != newdsrcwindowsamples))
                    {
                        bool DeployMatrixWindowResult = dsrc.DeployMatrixWindow(newdsrcwindowsamples);
                        if (!DeployMatrixWindowResult)
                        {
                            failedsource = dsrc;
                            break;
                        }
                        else
                        {
                            RetVal = DeployMatrixWindowResult;
                        }
                    }
                    if (MaxExpand < dsrc.TotalExpandedSampleCount)
                    {
                        MaxExpand = dsrc.TotalExpandedSampleCount;
                    }
                    if (MinSRate > dsrc.SamplingFrequency)
                    {
                        MinSRate = dsrc.SamplingFrequency;
                    }
                }
                failedtimes++;
                if (failedsource != null)
                {
                    // After a failure, every source is retried with a window 10 s shorter.
                    // Starting from 90 s the tries are 80, 70 and so on down to 30; the loop gives
                    // up once the value reaches 20.
                    FIBS = FIBS - 10;
                    if (FIBS <= 20)
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            } while (true);
            if (failedsource != null)
            {

                // When all retries fail, the failed source's own error message is passed on with
                // the encoded exception.
                CommonProc.RaiseEncodedException(536870960u, failedsource.ErrorMessage, null);
            }
            Parameters.TotalExpandedSampleCountMax = MaxExpand;
            if (!Input.Autonomous)
            {
                Parameters.LockedTotalExpandedSampleCountMax = MaxExpand;
            }
            Depository.LockedTotalExpandedSampleCountMax = Parameters.LockedTotalExpandedSampleCountMax;
            // The limit is still the minimum when there are no sources or none runs below 10000
            // Hz; 125 is used then.
            if (MinSRate == SamplingFrequencyLimit)
            {
                MinSRate = 125;
            }
            Parameters.MasterSamplingFrequency = MinSRate;
            // The threshold is one fifth of a second in samples, for example 100 at 500 Hz.
            Depository.ArtifactAgglomerationThresold = Parameters.MasterSamplingFrequency / 5;

            if (!Input.Autonomous)
            {
                // Non-autonomous inputs have their exclude intervals compacted from the
                // depository's current list before any counts are derived.
                var ExIntList = Depository.GetExcludeIntervalList(false);
                Depository.ExcludeIntervalList.Compact(ExIntList);

            }

            foreach (DataSource dsrc in Input.DataSources)
            {
                // All sources link the same list object, so later changes to it are seen by every
                // source.
                dsrc.ExcludeIntervalList_Link = Depository.ExcludeIntervalList;
            }

            foreach (DataSource dsrc in Input.DataSources)
            {
                // Autonomous inputs keep collapsed equal to expanded. Otherwise the excluded
                // length is subtracted, and a negative length counts as zero.
                dsrc.TotalCollapsedSampleCount = dsrc.TotalExpandedSampleCount;
                if (!Input.Autonomous)
                {
                    long excludelength = dsrc.ExcludeIntervalList_Link.FullCollapsedLength;
                    if (excludelength <= 0) { excludelength = 0; }
                    dsrc.TotalCollapsedSampleCount = dsrc.TotalExpandedSampleCount - excludelength;
                }
            }
            return RetVal;
        }

        public bool EnsureInputDataSourceTickRange(DataSource inputdatasource, long RequiredTickStart, long RequiredTickStop, bool ForcedReload, bool LoadBackOffsetEnabled)
        {
            // Returns false without touching the matrix when there is no block file or nothing to
            // read.
            if (string.IsNullOrEmpty(inputdatasource.BlockFileName)) { return false; }
            if (inputdatasource.TotalCollapsedSampleCount == 0) { return false; }
            DataMatrixBase dmx = inputdatasource.AccessMatrix();
            // An unforced request already inside the loaded tick range needs no reading.
            if ((!ForcedReload) && (RequiredTickStart >= dmx.TickStart) && (RequiredTickStop <= dmx.TickStop))
            {
                //Required tick range is already loaded in the matrix.
                return true;
            }
            // The stop is clamped to the available data first, so only a negative start reaches
            // the range error below.
            if (RequiredTickStop > inputdatasource.TotalCollapsedSampleCount) { RequiredTickStop = inputdatasource.TotalCollapsedSampleCount; }
            if ((RequiredTickStart < 0) || (RequiredTickStop > inputdatasource.TotalCollapsedSampleCount))
            {

                MessageBox.Show("EnsureInputDataSourceTickRange FATAL ERROR: RAW Data beyond range. " + RequiredTickStart.ToString() + " - " + RequiredTickStop.ToString());
                return false;
            }
            // A request wider than the window cannot fit the matrix. An error box is shown and
            // false is returned.
            if (RequiredTickStop - RequiredTickStart > inputdatasource.WindowSamples)
            {
                MessageBox.Show("EnsureInputDataSourceTickRange FATAL ERROR: Requested Data range beyond range limits. Window size is " + inputdatasource.WindowSamples.ToString());
                return false;
            }
            // A TickStop of 0 means nothing is loaded yet, so the required range is loaded as it
            // is.
            bool reset = dmx.TickStop == 0;
            TickInterval fillinter = null;
            if (reset)
            {
                fillinter = new TickInterval(RequiredTickStart, RequiredTickStop);
            }
            else
            {
                // This placeholder is replaced in the sliding branch below.
                fillinter = new TickInterval(0, dmx.Cols);
            }
            if (ForcedReload)
            {
                // A forced reload rereads the matrix's current range rather than the requested
                // one.
                fillinter = new TickInterval(dmx.TickStart, dmx.TickStop);
            }

            if ((reset) || (ForcedReload))
            {
                // EnsureMatrixWindowEdges may shift the ticks, so the fill interval is read back
                // after the call.
                dmx.TickStart = fillinter.Start;
                dmx.TickStop = fillinter.Stop;
                inputdatasource.EnsureMatrixWindowEdges();
                fillinter.Start = dmx.TickStart;
                fillinter.Stop = dmx.TickStop;
            }
            else
            {
                // Keeps a margin of a tenth of the window on the side the view came from, for
                // example 500 ticks when Cols is 5000.
                long BackOffsetValue = dmx.Cols / 10;
                if (!LoadBackOffsetEnabled) { BackOffsetValue = 0; }
                long RealTickStart = dmx.TickStart;
                long RealTickStop = dmx.TickStop;
                // Moving forward, the window starts margin ticks before the request; moving back,
                // it ends margin ticks after it. With loaded 0–5000, Cols 5000 and a request of
                // 4800–5600, the new window is 4300–9300.
                if (RequiredTickStop - RequiredTickStart + BackOffsetValue < dmx.Cols)
                {
                    if (RequiredTickStop > dmx.TickStop)
                    {
                        dmx.TickStart = RequiredTickStart - BackOffsetValue;
                        dmx.TickStop = dmx.TickStart + dmx.Cols;
                    }
                    else if (RequiredTickStart < dmx.TickStart)
                    {
                        dmx.TickStop = RequiredTickStop + BackOffsetValue;
                        dmx.TickStart = dmx.TickStop - dmx.Cols;
                    }
                }
                else
                {
                    // If the request plus the margin does not fit, the window becomes exactly the
                    // requested range.
                    dmx.TickStart = RequiredTickStart;
                    dmx.TickStop = RequiredTickStop;
                }
                inputdatasource.EnsureMatrixWindowEdges();
                // Only the part not already loaded is read. In the example above the new start
                // 4300 lies inside the old 0–5000, so reading starts at 5000 and runs to 9300.
                if ((dmx.TickStart >= RealTickStart) && (dmx.TickStart < RealTickStop)) { fillinter.Start = RealTickStop; } else { fillinter.Start = dmx.TickStart; }
                if ((dmx.TickStop >= RealTickStart) && (dmx.TickStop < RealTickStop)) { fillinter.Stop = RealTickStart; } else { fillinter.Stop = dmx.TickStop; }
            }



            // The safe bound ticks are updated only after the new data has been transferred.
            TransferRawData(inputdatasource, fillinter.Start, fillinter.Stop);
            inputdatasource.UpdateSafeBoundTicks();


            return true;
        }
    }
}
