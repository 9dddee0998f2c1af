/*
 * Sorts a list of electrode items into typed layout sections and works out each item's display
 * name, size and text extent for drawing on a bitmap. A caller passes a list to AssignElectrodes,
 * which sets State by comparing it with the previous list, and AcceptElectrodes then makes it the
 * list that Initialize lays out. Initialize clears sections and counters, counts EEG, complex and
 * BIO items, then names, sizes and routes each item into a section created on first use, and
 * finally sorts the sections. The first-pass counters steer both section choice and section
 * parameters, so counting must come before placement.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

using Ralvidor.CommonData;
using Ralvidor.EEG9.Managers;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.Media;
using Ralvidor.ObsaNor;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace Ralvidor.EEG9.Controls.HeadControl_
{
    //-------------------------------------------------------------------------------------
    public class ElectrodeArrange
    {
        /// <summary>
        /// Static, so setting it affects every instance at once. Show returns straight away while
        /// it is false.
        /// </summary>
        public static bool DebugMessages = false;
        /// <summary>
        /// Nothing in this class sets it, so it stays false. While it is false, BION items skip the
        /// naming checks and get a null ResultText.
        /// </summary>
        private bool ShowBIO_N_Name;
        /// <summary>
        /// Color.FromArgb(alpha, color) keeps the base colour and sets alpha to 148 of 255, so the
        /// glow is partly transparent. The field is static, so every instance shares it.
        /// </summary>
        public static Color GlowColorRef = Color.FromArgb(148, Color.Yellow);
        /// <summary>
        /// Same pattern as the referent glow: green with alpha 112 of 255, so this glow is fainter
        /// than the yellow one.
        /// </summary>
        public static Color GlowColorGND = Color.FromArgb(112, Color.Green);
        /// <summary>
        /// Impedance mode. It changes the name mode used in Initialize, the BIO grid spacing and
        /// column count, the standard electrode size cap (8 instead of 7) and the BIO font size.
        /// </summary>
        public bool ImpMode = false;

        /// <summary>
        /// Created once in the constructor and never replaced. It is only cleared and refilled by
        /// Initialize, so any reference taken from Sections stays live across rebuilds.
        /// </summary>
        private List<ElectrodeArrangeSection> sectionList;
        /// <summary>
        /// When empty, every BIO item counts as complying and is placed in a fixed section. When
        /// set, a BIO name that equals the resource's standard name is replaced by a number.
        /// </summary>
        public string CommonPolyName_;

        /// <summary>
        /// Per-side complex counters, filled only in the counting pass by IncrementComplexCount. In
        /// single mode the ranges never produce L2 sections, so both L2 counters stay 0 unless
        /// DualMode is on.
        /// </summary>
        private int ValidComplexL1Count;
        private int ValidComplexL2Count;
        private int ValidComplexR1Count;
        private int ValidComplexR2Count;
        private int InvalidComplexL1Count;
        private int InvalidComplexL2Count;
        private int InvalidComplexR1Count;
        private int InvalidComplexR2Count;

        /// <summary>
        /// Read by GetComplexArrangeType. It is false throughout the counting pass, so the counters
        /// always follow the UID ranges. It can only become true afterwards, when the placement
        /// pass runs.
        /// </summary>
        private bool ComplexIntegrated;
        /// <summary>
        /// Reset() sets this back to 0. It is public so callers can read or change it.
        /// </summary>
        public int ComplexIntegratedIndex;
        /// <summary>
        /// Upper bound of complex items for integration into PUREEEG. The same value, 10, is the
        /// column count of the flexible BIO and bottom unsettled sections.
        /// </summary>
        private const int ComplexIntegratedMax = 10;

        public bool PulseOnTop;
        public bool ExtraOnTop;

        //-----------------------------------------------------------------------------------
        private delegate bool UIDComply(UIDItem item);


        //-----------------------------------------------------------------------------------
        public ElectrodeArrange(bool ImpMode)
        {
            // Assigned before Reset, because Reset ignores its argument and the later sizing and
            // naming read this field.
            this.ImpMode = ImpMode;
            this.State = State;
            // The only place the list is created, so ClearSections and GetSection never see null.
            sectionList = new List<ElectrodeArrangeSection>();
            // Sets the font names and puts both electrode sizes to 1. Real sizes come only from
            // the SetStandardElectrodeSize and SetBioFlexibleElectrodeSize_ calls.
            Reset(ImpMode);
        }

        //-----------------------------------------------------------------------------------
        private ElectrodeArrangeState _state;
        /// <summary>
        /// The setter is private. Only AssignElectrodes, AcceptElectrodes and RejectElectrodes
        /// change the value, and a new instance starts with the enum's default value.
        /// </summary>
        public ElectrodeArrangeState State
        {
            get
            {
                return _state;
            }

            private set
            {
                _state = value;
            }
        }

        //-----------------------------------------------------------------------------------
        List<UIDItem> assignedUIDItems;
        /// <summary>
        /// Example: after an accept with UIDs [A, B], assigning [A, B] gives Match, while [B, A] or
        /// [A, B, C] gives Mismatch. After RejectElectrodes, even [A, B] gives Mismatch until the
        /// next accept.
        /// </summary>
        public void AssignElectrodes(List<UIDItem> uiditems)
        {
            // This is the caller's own list, not a copy. Later edits to it by the caller show up
            // in assignedUIDItems and, once accepted, in the list that Initialize lays out.
            List<UIDItem> newItems = uiditems;
            // Starts at Match and can only be lowered to Mismatch by the checks below.
            ElectrodeArrangeState state = ElectrodeArrangeState.Match;
            // смотрим, содержат ли новые элементы то же самое, что и старые
            if (assignedUIDItems != null && newItems != null)
            {
                if (assignedUIDItems.Count != newItems.Count)
                {
                    state = ElectrodeArrangeState.Mismatch;
                }
                else
                {
                    // The comparison is by position. The same UIDs in a different order count as a
                    // Mismatch, and so does any count difference.
                    for (int i = 0; i < newItems.Count; i++)
                    {
                        // The loop does not stop at the first difference. Later matches cannot
                        // raise the result back to Match, so the outcome is the same.
                        if (assignedUIDItems[i].uid != newItems[i].uid)
                        {
                            state = ElectrodeArrangeState.Mismatch;
                        }
                    }
                }
            }
            else
            {
                // A null on either side, including the first call when nothing was assigned
                // before, gives Mismatch.
                state = ElectrodeArrangeState.Mismatch;
            }

            // Only a caller that was in Accepted state can get Match. After a reject, or on the
            // first assignment, the result is always Mismatch, even when the UIDs are identical.
            if (State != ElectrodeArrangeState.Accepted)
            {
                state = ElectrodeArrangeState.Mismatch;
            }
            // The new list is stored whatever the outcome. It only becomes the list used for
            // layout when AcceptElectrodes copies it into currentUIDItems.
            assignedUIDItems = newItems;
            // Written last, so the Accepted test above still saw the state from before this call.
            State = state;
        }

        //-----------------------------------------------------------------------------------
        List<UIDItem> currentUIDItems;
        /// <summary>
        /// Linear search in the accepted list only; a list assigned but not yet accepted is not
        /// searched. Returns the first item with that UID, or null before any accept or when the
        /// UID is absent.
        /// </summary>
        public UIDItem GetAcceptedUIDItem(UID uid)
        {
            if (currentUIDItems != null)
            {
                foreach (UIDItem item in currentUIDItems)
                {
                    if (item.uid == uid)
                    {
                        return item;
                    }
                }
            }
            return null;
        }


        //-----------------------------------------------------------------------------------
        public List<UIDItem> GetAcceptedUIDItems()
        {
            // Returns the internal list itself, null until the first AcceptElectrodes. It is the
            // same object the caller passed to AssignElectrodes.
            return currentUIDItems;
        }

        //-----------------------------------------------------------------------------------
        public void AcceptElectrodes()
        {
            // Initialize lays out only this accepted list, so assigning without accepting leaves
            // the display on the previous set.
            currentUIDItems = assignedUIDItems;
            // With State Accepted, a following AssignElectrodes with the same UIDs in the same
            // order gives Match.
            State = ElectrodeArrangeState.Accepted;
        }

        //-----------------------------------------------------------------------------------
        public void RejectElectrodes()
        {
            // currentUIDItems is left as it is, so Initialize keeps laying out the last accepted
            // set. The next AssignElectrodes will report Mismatch whatever it holds.
            State = ElectrodeArrangeState.Mismatch;
        }

        //-----------------------------------------------------------------------------------
        List<ConnectionDescription> currentConnections;
        /// <summary>
        /// Returns the stored list itself, or null until AssignConnections has been called once.
        /// </summary>
        public List<ConnectionDescription> GetAssignedConnections()
        {
            return currentConnections;
        }

        //-----------------------------------------------------------------------------------
        public void AssignConnections(IEnumerable<ConnectionDescription> connections_)
        {
            // A new list is built, so later changes to the caller's sequence do not affect it. A
            // null argument throws in the foreach.
            currentConnections = new List<ConnectionDescription>();
            // Each call replaces the whole list; earlier connections are not kept.
            foreach (ConnectionDescription value in connections_)
            {
                currentConnections.Add(value);
            }
        }

        //-----------------------------------------------------------------------------------
        public List<ElectrodeArrangeSection> Sections
        {
            get
            {
                // Returns the live list. Its order is insertion order during Initialize and sorted
                // order once Initialize returns.
                return sectionList;
            }
        }

        //-----------------------------------------------------------------------------------
        public ElectrodeArrangeSection GetSection(UIDItem item)
        {
            // This returns the first section holding the UID, or null when none does.
            foreach (ElectrodeArrangeSection section in sectionList)
            {
                // Reads item.uid, so a null item throws here. An item in several sections is
                // reported in the first one only.
                if (section.Contains(item.uid))
                {
                    return section;
                }
            }
            return null;
        }

        //-----------------------------------------------------------------------------------
        public ElectrodeArrangeSection GetSection(ElectrodeArrangeSectionType sectionType)
        {
            // First section of the given type. UpdateSectionParameters relies on this lookup to
            // keep at most one section per type.
            foreach (ElectrodeArrangeSection section in sectionList)
            {
                if (section.SectionType == sectionType) { return section; }
            }
            return null;
        }


        //-----------------------------------------------------------------------------------
        public bool AnySectionPresent(List<ElectrodeArrangeSectionType> sectionTypeList)
        {
            // An empty type list, or no sections at all, gives false.
            foreach (ElectrodeArrangeSection section in sectionList)
            {
                if (sectionTypeList.Contains(section.SectionType))
                {
                    return true;
                }
            }
            return false;
        }

        //-----------------------------------------------------------------------------------
        public Boolean Contains(ElectrodeArrangeSectionType sectionType)
        {
            return GetSection(sectionType) != null;
        }

        //-----------------------------------------------------------------------------------
        public int GetSectionIndex(ElectrodeArrangeSectionType sectionType)
        {
            // The index is a position in the current list order, so it changes when Initialize
            // clears and re-sorts the sections.
            for (int i = 0; i < sectionList.Count; i++)
            {
                ElectrodeArrangeSection section = sectionList[i];
                if (section.SectionType == sectionType)
                {
                    return i;
                }
            }
            // Returns -1 when no section of that type exists.
            return -1;
        }
        //-----------------------------------------------------------------------------------
        // отключает новые электроды
        public void ClearSections()
        {
            // Called by Initialize before each rebuild, after the bitmap null check, so an early
            // return keeps the old sections.
            sectionList.Clear();
        }

        /// <summary>
        /// This clears line membership and the integrated index but keeps the sections themselves.
        /// </summary>
        public void Reset()
        {
            // Unlike ClearSections, this keeps every section and only drops the items' line
            // membership through ResetLines.
            ComplexIntegratedIndex = 0;
            // отключает принадлежность к отдельным линиям
            foreach (ElectrodeArrangeSection section in sectionList)
            {
                section.ResetLines();
            }
        }

        //-----------------------------------------------------------------------------------
        public bool PureEEGDetected { get; private set; }
        public int PureEEGCount { get; private set; }
        public int ComplexEEGCount { get; private set; }
        public int AnyEEGCount { get; private set; }
        /// <summary>
        /// Sum of valid and invalid complex counters on the left, both rows. The value is only
        /// current after an Initialize with a bitmap.
        /// </summary>
        public int LeftComplexCount
        {
            get { return ValidComplexL1Count + ValidComplexL2Count + InvalidComplexL1Count + InvalidComplexL2Count; }
        }
        public int RightComplexCount
        {
            get { return ValidComplexR1Count + ValidComplexR2Count + InvalidComplexR1Count + InvalidComplexR2Count; }
        }
        /// <summary>
        /// This counts only valid counters: each side needs at least one valid complex item.
        /// </summary>
        public bool BothComplexPresent
        {
            // Example: 3 valid left and 0 valid right with 5 invalid right gives false, though
            // RightComplexCount is 5.
            get { return ValidComplexL1Count + ValidComplexL2Count > 0 && ValidComplexR1Count + ValidComplexR2Count > 0; }
        }

        /// <summary>
        /// BIO counters, set only in the counting pass of Initialize. BIOCount and BIONCount then
        /// steer naming, grid counts and row doubling.
        /// </summary>
        public int BIOValidCount { get; private set; }
        public int BIOInvalidCount { get; private set; }
        public int BIONValidCount { get; private set; }
        public int BIONInvalidCount { get; private set; }
        public int BIOCount { get { return BIOValidCount + BIOInvalidCount; } }
        public int BIONCount { get { return BIONValidCount + BIONInvalidCount; } }

        //-----------------------------------------------------------------------------------
        private void ResetCounters()
        {
            // Called on each rebuild, so counts do not pile up across calls. PureEEGDetected must
            // be reset too, because the first pass only ever sets it to true.
            PureEEGDetected = false;
            PureEEGCount = 0;
            ComplexEEGCount = 0;
            AnyEEGCount = 0;
            ValidComplexL1Count = 0;
            ValidComplexL2Count = 0;
            ValidComplexR1Count = 0;
            ValidComplexR2Count = 0;
            InvalidComplexL1Count = 0;
            InvalidComplexL2Count = 0;
            InvalidComplexR1Count = 0;
            InvalidComplexR2Count = 0;
            BIOValidCount = 0;
            BIOInvalidCount = 0;
            BIONValidCount = 0;
            BIONInvalidCount = 0;
        }

        //-----------------------------------------------------------------------------------
        public bool BIOBelongsToEEG_(UIDItem uiditem, ReferentKit refkit)
        {
            // True only for RefAux when the referent kit has RefAux present and RefAux emphasis is
            // on.
            return uiditem.uid == UID.RefAux && refkit.RefAsAuxPresent && RefAuxEmphasized;
        }

        //-----------------------------------------------------------------------------------
        public Boolean DualMode { get; private set; }
        /// <summary>
        /// Reads the referent kit and the engaged resources from ResMan, then lays out
        /// currentUIDItems against the bitmap's width. The bitmap is only drawn into for text
        /// measurement.
        /// </summary>
        public void Initialize(System.Drawing.Bitmap Bmp, ResourceManager ResMan)
        {
            ReferentKitEx referKit = ResMan.GetCurrentReferentKit();
            List<Resource_MultiChannel> engagedResList = ResMan.GetMasterEngagedResources();
            // The resource at index 0 supplies the vendor and, later, the standard names for BIO
            // renaming.
            Resource_MultiChannel mainResouce = ResMan.GetMasterEngagedResource(0);
            // With no main resource Vendor keeps its value from an earlier call, or the enum
            // default on the first call.
            if (mainResouce != null)
            {
                Vendor = mainResouce.Vendor;
            }
            // DualMode is set before the bitmap null check, so it updates even when nothing is
            // laid out.
            DualMode = (engagedResList.Count > 1);

            // A null bitmap returns before the sections are cleared, so the previous layout stays
            // in place.
            if (Bmp == null) { return; }

            // The flexible BIO size follows the bitmap width, for example a width of 500 gives 5,
            // capped at 7 from a width of 700.
            SetBioFlexibleElectrodeSize_(Bmp.Width);

            // Sections and counters are rebuilt from scratch on every call. With no accepted items
            // the arrangement ends up empty.
            ClearSections();
            ResetCounters();
            if (currentUIDItems == null) { return; }
            // The Graphics object is only used for MeasureString, and the using block disposes it
            // together with the string format.
            using (Graphics g = Graphics.FromImage(Bmp))
            {
                // связано с тем, как нарисуется имя
                using (var sf = GetElectodeNameStringFormat())
                {
                // Outside ImpMode the resource's active name mode is ignored.
                ElectrodeNameMode nameMode = ElectrodeNameMode.LogicalOnly;
                // Only ImpMode honours the selected name mode; otherwise the logical name is
                // always used.
                if (ImpMode)
                    nameMode = ResMan.ActiveElectrodeNameMode;
                // DualMode and Vendor must already be set here, since the private overload reads
                // both when it chooses sections.
                Initialize(g, Bmp.Width, sf,
                           currentUIDItems, referKit, mainResouce, nameMode);
                }
            }
        }

        /// <summary>
        /// Read when deciding complex integration and when mirroring complex sections.
        /// </summary>
        private VendorID Vendor;

        //-----------------------------------------------------------------------------------
        private void Initialize(Graphics g, int Width, StringFormat sf,
            IEnumerable<UIDItem> uiditems, ReferentKit refkit,
            Resource_MultiChannel mainresource, ElectrodeNameMode nameMode)
        {
            // Подсчитать, сколько чего.
            ComplexIntegrated = false;
            foreach (UIDItem item in uiditems)
            {
                // Pure EEG presence is found in a separate pass first, because the BIO counting
                // below reads PureEEGDetected and must not depend on where the first pure EEG item
                // sits in the list.
                if (item.uid.IsPureEEGUID())
                {
                    PureEEGDetected = true;
                    break;
                }
            }
            // Counting pass: no item is named or placed here, only the counters are filled.
            foreach (UIDItem item in uiditems)
            {
                UTID type = UIDDefaultsEx.GetType(item.uid);
                if (type == UTID.EEG)
                {
                    if (!UIDExtentions.IsComplex(item.uid))
                    {
                        PureEEGCount++;
                    }
                    else
                    {
                        // ComplexIntegrated is false at this point, so GetComplexArrangeType
                        // returns a side section by UID range and the side counters fill even when
                        // the items end up integrated.
                        ComplexEEGCount++;
                        ElectrodeArrangeSectionType t =
                            GetComplexArrangeType(item, DualMode);
                        IncrementComplexCount(t);
                    }
                }
                else if (type == UTID.BIO)
                {
                    if (!item.uid.IsBION())
                    {
                        // BIOAlwaysValid defaults to true, so by default every non-BION BIO item
                        // counts as valid and BIOInvalidCount stays 0.
                        if (item.Valid || BIOAlwaysValid)
                        {
                            // A RefAux that belongs to EEG is left out of BIOValidCount when pure
                            // EEG exists, because it is placed in the PUREEEG section instead of a
                            // BIO section.
                            if (!BIOBelongsToEEG_(item, refkit) || !PureEEGDetected)
                            {
                                BIOValidCount++;
                            }
                        }
                        else
                        {
                            BIOInvalidCount++;
                        }
                    }
                    else
                    {
                        // BION validity follows the same rule: with BIOAlwaysValid on,
                        // BIONInvalidCount stays 0.
                        if (item.Valid || BIOAlwaysValid)
                        {
                            BIONValidCount++;
                        }
                        else
                        {
                            BIONInvalidCount++;
                        }
                    }
                }
            }
            // AnyEEGCount drives every branch below that sends Ref, GND, Aux and switch items to
            // either EEG-related or unsettled sections.
            AnyEEGCount = PureEEGCount + ComplexEEGCount;

            // Set to false again so the value only depends on the test below, not on an earlier
            // state.
            ComplexIntegrated = false;

            // Complex electrodes are folded into the PUREEEG section only when pure EEG is
            // present, there are at most 10 complex items, and the vendor is Ralvidor. With 11
            // complex items they keep their own sections.
            if (PureEEGDetected && ComplexEEGCount <= ComplexIntegratedMax &&
                Vendor==VendorID.Ralvidor)
            {
                ComplexIntegrated = true;
            }

            // These locals shadow the public properties of the same name and hold the same sums.
            int LeftComplexCount = ValidComplexL1Count + ValidComplexL2Count +
                                   InvalidComplexL1Count + InvalidComplexL2Count;
            int RightComplexCount = ValidComplexR1Count + ValidComplexR2Count +
                                   InvalidComplexR1Count + InvalidComplexR2Count;
            // Without pure EEG, both side sections are created up front even if no item lands in
            // them. The vertical centre section is created only when complex items exist on both
            // sides.
            if (!PureEEGDetected && AnyEEGCount > 0)
            {
                {
                    ElectrodeArrangeSectionType sectionType = ElectrodeArrangeSectionType.SideL;
                    ElectrodeArrangeSection s = GetSection(sectionType);
                    if (s == null)
                    {
                        UpdateSectionParameters(null, sectionType);
                    }
                }
                {
                    ElectrodeArrangeSectionType sectionType = ElectrodeArrangeSectionType.SideR;
                    ElectrodeArrangeSection s = GetSection(sectionType);
                    if (s == null)
                    {
                        UpdateSectionParameters(null, sectionType);
                    }
                }
                if (LeftComplexCount > 0 && RightComplexCount > 0)
                {
                    ElectrodeArrangeSectionType sectionType = ElectrodeArrangeSectionType.ComplexCenterV;
                    ElectrodeArrangeSection s = GetSection(sectionType);
                    if (s == null)
                    {
                        UpdateSectionParameters(null, sectionType);
                    }
                }
            }

            Show();

            // Turns true once an item lands in a section whose type reports CanBeMain.
            bool HasCommonPolyUID = false;
            foreach (UIDItem item in uiditems)
            {
                ElectrodeArrangeSectionType sectionType = ElectrodeArrangeSectionType.Unknown;

                // The default shown when no branch below sets a name.
                string name = "?";
                #region "Determine Name"
                if (!UIDExtentions.IsLogicN(item.uid))
                {
                    // In NumericName mode neither of the branches below applies, so the numeric
                    // name, or "?" when it is empty, is kept.
                    if (nameMode == ElectrodeNameMode.NumericName)
                    {
                        name = string.IsNullOrEmpty(item.NumericName) ?
                                    "?" : item.NumericName;
                    }
                    // This check runs after the NumericName branch and does not disturb it, since
                    // the mode can only match one of them.
                    if (nameMode == ElectrodeNameMode.LogicalOnly)
                        name = item.CommutationLogicalName;
                    else if (nameMode == ElectrodeNameMode.PhysicalName)
                        name = item.PhysicalName;
                }
                else
                {
                    // Logic-N items take the default name at index 1 in dual mode and index 0
                    // otherwise.
                    if (DualMode)
                    {
                        name = UIDDefaultsEx.GetDefaultUIDName(item.uid, 1);
                    }
                    else
                    {
                        name = UIDDefaultsEx.GetDefaultUIDName(item.uid, 0);
                    }
                }
                #endregion

                #region "Determine Flexibility!"
                // Flexibility and Preset Placement
                if (UIDExtentions.IsBIO(item.uid))
                {
                    // Example: with CommonPolyName_ set and 6 BIO items, a BIO whose name equals
                    // its standard name becomes a number, complies, and goes to a fixed section.
                    // With only 3 BIO items the check is skipped, nothing complies, and the item
                    // becomes flexible.
                    bool UIDOptionComplies = false;

                    // Non-BION BIO items always enter the naming checks; BION items enter only
                    // when ShowBIO_N_Name is set.
                    if (!item.uid.IsBION() || ShowBIO_N_Name)
                    {
                        bool CheckOnCommonPolyName = true;
                        if (item.uid == UID.RefAux)
                        {
                            // Only RefAux reads the referent kit here; other BIO items keep the
                            // check on.
                            ReferentOperationMode refOperationMode = refkit.GetMainMode();
                            // In RREF mode RefAux is never renamed through the common poly name.
                            if ((int)refOperationMode == (int)OperationModes.RREF)
                            {
                                CheckOnCommonPolyName = false;
                            }
                        }
                        #region particular BIO check: ignore?
                        // With four or fewer BIO items the common-poly naming check is skipped, so
                        // those items keep their names and are not renamed to numbers.
                        if (BIOCount <= 4)
                        {
                            // особый случай: нужно ограниченное число БИО и они
                            // есть в кнопочном режиме, тогда игнорируем их(unset кнопка)
                            CheckOnCommonPolyName = false;
                        }
                        #endregion

                        if (CheckOnCommonPolyName)
                        {
                            // An empty name is set to null instead of being renamed, and the item
                            // stays non-complying unless CommonPolyName_ is empty.
                            if (!string.IsNullOrEmpty(name))
                            {
                                if (!string.IsNullOrEmpty(CommonPolyName_))
                                {
                                    string standardName = mainresource.
                                        GetDefaultUIDName(item.uid, UIDNameType.Uniplat);
                                    // The comparison ignores case by upper-casing both names. A
                                    // null standard name never matches.
                                    if (standardName != null &&
                                        standardName.ToUpper() == name.ToUpper())
                                    {
                                        // A matched standard name is replaced by the UID value
                                        // minus 500. For example, a UID whose value is 503 is
                                        // shown as "3".
                                        int val = (int)item.uid - 500;
                                        name = val.ToString();
                                        UIDOptionComplies = true;
                                    }
                                }
                            }
                            else
                            {
                                name = null;
                            }
                        }
                        //------------------------------------------
                        if (string.IsNullOrEmpty(CommonPolyName_))
                        {
                            UIDOptionComplies = true;
                        }
                        // IsFlexible decides both the flexible electrode size below and whether a
                        // flexible or fixed BIO section is chosen.
                        item.IsFlexible = !UIDOptionComplies;
                    }
                    else
                    {
                        // BION items get no name unless ShowBIO_N_Name is set.
                        name = null;
                    }
                }
                #endregion

                // Every item gets ResultText, which may be null for BION items and for BIO items
                // with an empty name.
                item.ResultText = name;

                #region "Determine sizes"
                UTID type = UIDDefaultsEx.GetType(item.uid);
                if (type == UTID.BIO)
                {
                    // Only flexible BIO items get the size that follows the bitmap width; other
                    // items keep the ElectrodeSize they already had.
                    if (item.IsFlexible)
                    {
                        item.ElectrodeSize = BioFlexibleElectrodeSize;
                    }
                }
                else if (type == UTID.Switch)
                {
                    // Logic-N switches are marked both allowed and valid as secondary; other
                    // switches are not changed here.
                    if (UIDExtentions.IsLogicN(item.uid))
                    {
                        item.AllowedAsSecondary = true;
                        item.ValidAsSecondary = true;
                    }
                }
                #endregion

                #region "Determine sections"
                switch (UIDDefaultsEx.GetType(item.uid))
                {
                    // With ComplexIntegrated now final, complex items go to PUREEEG when
                    // integrated, otherwise to their range section.
                    case UTID.EEG:
                        {
                            if (UIDExtentions.IsComplex(item.uid))
                            {
                                sectionType = GetComplexArrangeType(item, DualMode);
                            }
                            else
                            {
                                sectionType = ElectrodeArrangeSectionType.PUREEEG;
                            }
                            break;
                        }
                    case UTID.BIO:
                        {
                            // The UID checks here run in order, so BION is tested before the
                            // general BIO check.
                            if (UIDExtentions.IsBION(item.uid))
                            {
                                // BION items always go to the fixed BIO section, never the
                                // flexible one.
                                bool FlexibleSection = false;
                                sectionType = GetBIOArrangeType(FlexibleSection, DualMode);
                            }
                            else if (UIDDefaultsEx.IsBIO(item.uid))
                            {
                                // A RefAux that belongs to EEG follows the EEG layout: PUREEEG
                                // with pure EEG, SideL with only complex EEG, and a BIO section
                                // when there is no EEG at all.
                                if (BIOBelongsToEEG_(item, refkit))
                                {
                                    // An invalid RefAux that belongs to EEG keeps sectionType
                                    // Unknown and gets no section at all.
                                    if (item.Valid)
                                    {
                                        if (PureEEGDetected)
                                        {
                                            sectionType = ElectrodeArrangeSectionType.PUREEEG;
                                        }
                                        else
                                        {
                                            if (AnyEEGCount > 0)
                                            {
                                                sectionType = ElectrodeArrangeSectionType.SideL;
                                            }
                                            else
                                            {
                                                sectionType = GetBIOArrangeType(item.IsFlexible, DualMode);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Ordinary BIO items go to the flexible section when
                                    // IsFlexible was set above, otherwise to the fixed bottom or
                                    // central section.
                                    sectionType = GetBIOArrangeType(item.IsFlexible, DualMode);
                                }
                            }
                            break;
                        }
                    // With no EEG at all a Ref item stays Unknown and is not placed. Without pure
                    // EEG, Ref00, Ref01, Ref02, Ref05 and REF2L go left; Ref03, Ref04, Ref06,
                    // Ref07, Ref10, Ref11 and logic-N go right; any other Ref stays Unknown.
                    case UTID.Ref:
                        {
                            if (AnyEEGCount > 0)
                            {
                                if (!PureEEGDetected)
                                {
                                    if (item.uid == UID.Ref00 ||
                                        item.uid == UID.Ref01 ||
                                        item.uid == UID.Ref05 ||
                                        item.uid == UID.REF2L)
                                    {
                                        sectionType = ElectrodeArrangeSectionType.SideL;
                                    }
                                    else if (item.uid == UID.Ref06 ||
                                             item.uid == UID.Ref10 ||
                                             item.uid == UID.Ref04 ||
                                             item.uid == UID.Ref03)
                                    {
                                        sectionType = ElectrodeArrangeSectionType.SideR;
                                    }
                                    else if (item.uid == UID.Ref02)
                                    {
                                        sectionType = ElectrodeArrangeSectionType.SideL;
                                    }
                                    else if (item.uid == UID.Ref11)
                                    {
                                        sectionType = ElectrodeArrangeSectionType.SideR;
                                    }
                                    else if (item.uid == UID.Ref07)
                                    {
                                        sectionType = ElectrodeArrangeSectionType.SideR;
                                    }
                                    else if (UIDExtentions.IsLogicN(item.uid))
                                    {
                                        sectionType = ElectrodeArrangeSectionType.SideR;
                                    }
                                }
                                else
                                {
                                    sectionType = ElectrodeArrangeSectionType.PUREEEG;
                                }
                            }
                            break;
                        }
                    // GND is placed in every case: SideL with complex-only EEG, PUREEEG with pure
                    // EEG, UnsettledTop without EEG.
                    case UTID.GND:
                        {
                            if (AnyEEGCount > 0)
                            {
                                if (!PureEEGDetected)
                                {
                                    sectionType = ElectrodeArrangeSectionType.SideL;
                                }
                                else
                                {
                                    sectionType = ElectrodeArrangeSectionType.PUREEEG;
                                }
                            }
                            else
                            {
                                // With no EEG, GND goes to the top unsettled section.
                                sectionType = ElectrodeArrangeSectionType.UnsettledTop;
                                break;
                            }
                            break;
                        }
                    // Aux mirrors GND but sits on the right side when only complex EEG exists.
                    case UTID.Aux:
                        {
                            if (AnyEEGCount > 0)
                            {
                                if (!PureEEGDetected)
                                {
                                    sectionType = ElectrodeArrangeSectionType.SideR;
                                }
                                else
                                {
                                    sectionType = ElectrodeArrangeSectionType.PUREEEG;
                                }
                            }
                            else
                            {
                                sectionType = ElectrodeArrangeSectionType.UnsettledTop;
                            }
                            break;
                        }
                    // With pure EEG every switch goes to PUREEEG, whatever its kind.
                    case UTID.Switch:
                        {
                            if (!PureEEGDetected)
                            {
                                // Without pure EEG, only logic-N switches are placed; any other
                                // switch stays Unknown.
                                if (UIDExtentions.IsLogicN(item.uid))
                                {
                                    if (AnyEEGCount > 0)
                                    {
                                        sectionType = ElectrodeArrangeSectionType.SideR;
                                    }
                                    else
                                    {
                                        sectionType = ElectrodeArrangeSectionType.UnsettledSide;
                                    }
                                }
                            }
                            else
                            {
                                sectionType = ElectrodeArrangeSectionType.PUREEEG;
                            }
                            break;
                        }
                }
                #endregion

                // Items left Unknown are skipped: no section, and their Section property is not
                // assigned here.
                if (sectionType != ElectrodeArrangeSectionType.Unknown)
                {
                    // Gets the existing section of this type or creates it. A new section takes
                    // its parameters from this first item and from the counters.
                    ElectrodeArrangeSection section = UpdateSectionParameters(item, sectionType);
                    UID itemID = UID.Unknown;
                    if (item != null)
                    {
                        itemID = item.uid;
                        item.Section = section;
                    }
                    // Text is measured only for flexible sections, with the width limited to 75
                    // for every type.
                    if (section.SectionType.IsFlexible())
                    {
                        float fontSize = GetFontSize(item);
                        using (Font f = new Font(ElectrodeFontName, fontSize))
                        {
                            int WidthMax = GetTextSizeWidthMax(type);
                            item.TextSize = g.MeasureString(item.ResultText, f, WidthMax, sf);
                        }
                    }
                    // BION items are given a Section but are not integrated into its geometry.
                    if (!UIDExtentions.IsBION(item.uid))
                    {
                        // размер одного и расстояние до другого
                        section.IntergrateUIDEX(item, Width);
                    }

                    // If no placed item lands in a section that can be main, a dummy horizontal
                    // centre section is added after the loop.
                    if (sectionType.CanBeMain())
                    {
                        HasCommonPolyUID = true;
                    }
                }
            }
            // Keeps at least one section able to act as main, even when no item qualifies or the
            // list is empty.
            if (!HasCommonPolyUID)
            {
                ElectrodeArrangeSectionType sectionType;
                sectionType = ElectrodeArrangeSectionType.CommonDummyCenterH;
                ElectrodeArrangeSection s = GetSection(sectionType);
                if (s == null)
                {
                    // Created with a null item, like the side sections above.
                    UpdateSectionParameters(null, sectionType);
                }
            }
            Show();
            // Sorting happens only after every section is added, so indices from GetSectionIndex
            // match the drawing order only after Initialize returns.
            sectionList.Sort();
        }

        //-----------------------------------------------------------------------------------
        private ElectrodeArrangeSection UpdateSectionParameters(UIDItem item, ElectrodeArrangeSectionType sectionType)
        {
            // Parameters are set only when a section is first created. Later items reuse it, so
            // BIOCount, BIONCount and ImpMode are read at that moment, and a flexible section
            // takes its YDist from the first item only.
            ElectrodeArrangeSection section = GetSection(sectionType);
            // A section with this type already exists: none of the settings below run again.
            if (section == null)
            {
                section = new ElectrodeArrangeSection(sectionType);
                // all default values are suitable for SideL / SideR
                section.ArrangeMode = ElectrodeArrangeMode.None;
                section.CommonGridCount = 1;
                // set specific options
                switch (sectionType)
                {
                    //========================================
                    case ElectrodeArrangeSectionType.ComplexValidL2:
                    case ElectrodeArrangeSectionType.ComplexValidL1:
                    case ElectrodeArrangeSectionType.ComplexInvalidL1:
                    case ElectrodeArrangeSectionType.ComplexInvalidL2:
                    case ElectrodeArrangeSectionType.ComplexValidR1:
                    case ElectrodeArrangeSectionType.ComplexValidR2:
                    case ElectrodeArrangeSectionType.ComplexInvalidR1:
                    case ElectrodeArrangeSectionType.ComplexInvalidR2:
                        // Complex sections are 2-column grids centred in their own rectangle,
                        // counted by grid.
                        section.ArrangeMode = ElectrodeArrangeMode.InGridFixedColCount;
                        section.VerticalAlign = ArrangeAlignMode.CenterOwnRect;
                        section.HorizontalAlign = ArrangeAlignMode.CenterOwnRect;
                        section.NameMode = NameAlignMode.SideAutoChecker1;
                        section.CommonGridCount = 2;
                        section.CountAlign = ElectrodeCountAlignMode.GridCount;
                        // Mirroring depends on Vendor, so a section created before Vendor was set
                        // keeps the old choice until the sections are rebuilt.
                        if (VendorIDExtentions.IsRalvidor(Vendor))
                        {
                            section.HorizontallyMirrored = true;
                        }
                        section.XDist = DEF_COMPLEX_GRID_X_DIST;
                        section.YDist = DEF_COMPLEX_GRID_Y_DIST;
                        break;
                    case ElectrodeArrangeSectionType.ComplexCenterV:
                        // The vertical centre section stays single-column, with no spacing or
                        // arrangement mode set here.
                        section.CommonGridCount = 1;
                        section.NameMode = NameAlignMode.SideAutoChecker1;
                        break;
                    //========================================
                    // recognized by the driver
                    //========================================
                    case ElectrodeArrangeSectionType.BioCentralValid:
                    case ElectrodeArrangeSectionType.BioBottomValid:
                    case ElectrodeArrangeSectionType.BioValidN_:
                        // Fixed BIO sections list items centred against the main rectangle, with
                        // names below.
                        section.ArrangeMode = ElectrodeArrangeMode.InListFixedColCount;
                        section.VerticalAlign = ArrangeAlignMode.CenterOwnRect;
                        section.HorizontalAlign = ArrangeAlignMode.CenterMainRect;
                        section.NameMode = NameAlignMode.Lower;
                        section.RoundedGrid = false;
                        if (!ImpMode)
                        {
                            section.XDist = DEF_BIO_GRID_X_DIST;
                        }
                        else
                        {
                            // In ImpMode the spacing is widened to 0.048048 * 2.1 ≈ 0.1009.
                            section.XDist = DEF_BIO_GRID_X_DIST * 2.1f;
                        }

                        // With BION items present the rows are doubled, and YDist grows to
                        // 0.09540299 * 2 ≈ 0.1908 to leave room for the second row.
                        if (BIONCount > 0)
                        {
                            // Set whenever BION items exist, because BION items share the fixed
                            // BIO section.
                            section.VerticallyDoubled = true;
                            if (section.NameMode==NameAlignMode.Right)
                            {
                                section.YDist = DEF_BIO_GRID_Y_DIST_IMP * 1.3f;
                            }
                            else
                            {
                                section.YDist = DEF_BIO_GRID_Y_DIST_IMP*2;
                            }
                                
                        }
                        else if (BIOCount > 4)
                        {
                            section.YDist = DEF_BIO_GRID_Y_DIST_;
                        }
                        else
                        {
                            section.YDist = DEF_BIO_GRID_Y_DIST_;
                        }
                        // Grid count by BIO count: 16 or more, or more than 8 outside ImpMode,
                        // gives 16; more than 4 gives 8; more than 2 gives 4. Anything else stays
                        // 1 and is turned into 16 below. For example, 10 BIO in ImpMode gives 8,
                        // and 2 BIO gives 16.
                        if (BIOCount >= 16 && !ImpMode)  
                        {
                            section.CommonGridCount = 16;
                        }
                        else if (BIOCount > 8 && !ImpMode)
                        {
                            section.CommonGridCount = 16;
                        }
                        else if (BIOCount > 4)
                        {
                            section.CommonGridCount = 8;
                        }
                        else if (BIOCount > 2)
                        {
                            section.CommonGridCount = 4;
                        }
                        if (section.CommonGridCount == 1)
                        {
                            section.CommonGridCount = 16;
                        }
                        break;
                    case ElectrodeArrangeSectionType.BioFlexibleValid_:
                    case ElectrodeArrangeSectionType.BioFlexibleInvalid_:
                        // The flexible BIO section lets the column count vary, with names below in
                        // ImpMode and to the right otherwise.
                        section.ArrangeMode = ElectrodeArrangeMode.InListFlexibleColCount_;
                        section.VerticalAlign = ArrangeAlignMode.CenterOwnRect;
                        section.HorizontalAlign = ArrangeAlignMode.CenterMainRect;
                        if (ImpMode)
                        {
                            section.NameMode = NameAlignMode.Lower;
                        }
                        else
                        {
                            section.NameMode = NameAlignMode.Right;
                        }
                        section.RoundedGrid = false;
                        // Flexible BIO sections use 10 columns, the same limit as complex
                        // integration.
                        section.CommonGridCount = ComplexIntegratedMax;
                        if (BIONCount > 0)
                        {
                            section.VerticallyDoubled = true;
                        }

                        // Fixed horizontal spacing, narrower than the 0.048048 of the fixed BIO
                        // sections.
                        section.XDist = 0.030799998f;
                        // динамический расчет нужен если качается имя и TextSize переменное
                        section.YDist = section.GetYDistForFlexible(item, section.NameMode);
                        break;
                    case ElectrodeArrangeSectionType.UnsettledTop:
                        section.ArrangeMode = ElectrodeArrangeMode.InListFixedColCount;
                        section.VerticalAlign = ArrangeAlignMode.CenterOwnRect;
                        section.HorizontalAlign = ArrangeAlignMode.CenterOwnRect;
                        section.NameMode = NameAlignMode.Lower;
                        section.RoundedGrid = false;
                        section.CountAlign = ElectrodeCountAlignMode.TotalCount;
                        // XDist is 0.048048 * 1.5 = 0.072072, wider than the fixed BIO spacing.
                        section.XDist = DEF_BIO_GRID_X_DIST * 1.5f;
                        section.YDist = DEF_BIO_GRID_Y_DIST_;
                        section.CommonGridCount = 16;
                        break;
                    case ElectrodeArrangeSectionType.UnsettledBottom_:
                        section.ArrangeMode = ElectrodeArrangeMode.InListFixedColCount;
                        section.VerticalAlign = ArrangeAlignMode.CenterOwnRect;
                        section.HorizontalAlign = ArrangeAlignMode.CenterOwnRect;
                        section.NameMode = NameAlignMode.Lower;
                        section.CountAlign = ElectrodeCountAlignMode.TotalCount;
                        section.RoundedGrid = false;
                        // The bottom unsettled spacing is a third of the BIO spacing: 0.048048 / 3
                        // ≈ 0.016.
                        section.XDist = DEF_BIO_GRID_X_DIST / 3;
                        section.YDist = DEF_BIO_GRID_Y_DIST_;
                        section.CommonGridCount = ComplexIntegratedMax;
                        break;
                    case ElectrodeArrangeSectionType.UnsettledSide:
                        section.ArrangeMode = ElectrodeArrangeMode.InListFixedColCount;
                        // The side unsettled section aligns to the far edge, is mirrored
                        // vertically and uses one column with equal spacing of 0.077.
                        section.VerticalAlign = ArrangeAlignMode.Far;
                        section.HorizontalAlign = ArrangeAlignMode.CenterOwnRect;
                        section.NameMode = NameAlignMode.Lower;
                        section.VerticallyMirrored = true;
                        section.CountAlign = ElectrodeCountAlignMode.TotalCount;
                        section.RoundedGrid = false;
                        section.XDist = DEF_UNSETTLED_X_DIST;
                        section.YDist = DEF_UNSETTLED_Y_DIST;
                        section.CommonGridCount = 1;
                        break;

                    // default values for others
                    case ElectrodeArrangeSectionType.SideL:
                    case ElectrodeArrangeSectionType.SideR:
                        section.ArrangeMode = ElectrodeArrangeMode.InListFixedColCount;
                        section.RoundedGrid = false;
                        if (sectionType == ElectrodeArrangeSectionType.SideL)
                        {
                            // SideL prefers names on the left and SideR on the right, with the
                            // section choosing the other side when needed.
                            section.NameMode = NameAlignMode.SideAuto_LeftOrRight;
                        }
                        else if (sectionType == ElectrodeArrangeSectionType.SideR)
                        {
                            section.NameMode = NameAlignMode.SideAuto_RightOrLeft;
                        }
                        section.CommonGridCount = 1;
                        // Side sections use the same spacing as the complex grids, so side and
                        // complex items line up.
                        section.XDist = DEF_COMPLEX_GRID_X_DIST;
                        section.YDist = DEF_COMPLEX_GRID_Y_DIST;
                        break;
                }
                // Added exactly once per type, right after creation. Later calls only return it.
                this.sectionList.Add(section);
            }
            return section;
        }
        /// <summary>
        /// Flexible items always go to BioFlexibleValid_, whatever their validity. Fixed items go
        /// to the bottom when any EEG exists and to the centre otherwise, so AnyEEGCount must
        /// already be counted.
        /// </summary>
        private ElectrodeArrangeSectionType GetBIOArrangeType(bool FlexibleSection, bool Dual)
        {
            if (FlexibleSection)
            {
                return ElectrodeArrangeSectionType.BioFlexibleValid_;
            }
            else
            {
                if (AnyEEGCount > 0)
                {
                    return ElectrodeArrangeSectionType.BioBottomValid;
                }
                else
                {
                    return ElectrodeArrangeSectionType.BioCentralValid;
                }
            }
        }
        private ElectrodeArrangeSectionType GetComplexArrangeType(UIDItem item, bool Dual)
        {
            UID uid = item.uid;
            // With ComplexAlwaysValid on, its default, every complex item counts as valid and only
            // the single-mode 065-128 rules give invalid sections.
            bool validity = item.Valid || ComplexAlwaysValid;

            // Integrated complex items share the PUREEEG section.
            if (ComplexIntegrated)
            {
                return ElectrodeArrangeSectionType.PUREEEG;
            }

            // Complex UIDs come in ranges of 32. In single mode, 001-032 go left and 033-064 go
            // right; in dual mode, 033-064 go to the second left section.
            if (uid >= UID.Complex001 && uid <= UID.Complex032)
            {
                // 001-032 go to the first left row in both modes.
                if (!Dual)
                {
                    if (validity)
                        return ElectrodeArrangeSectionType.ComplexValidL1;
                    else
                        return ElectrodeArrangeSectionType.ComplexInvalidL1;
                }
                else
                {
                    if (validity)
                        return ElectrodeArrangeSectionType.ComplexValidL1;
                    else
                        return ElectrodeArrangeSectionType.ComplexInvalidL1;
                }
            }
            else if (uid >= UID.Complex033 && uid <= UID.Complex064)
            {
                if (!Dual)
                {
                    if (validity)
                        return ElectrodeArrangeSectionType.ComplexValidR1;
                    else
                        return ElectrodeArrangeSectionType.ComplexInvalidR1;
                }
                else
                {
                    if (validity)
                        return ElectrodeArrangeSectionType.ComplexValidL2;
                    else
                        return ElectrodeArrangeSectionType.ComplexInvalidL2;
                }
            }
            else if (uid >= UID.Complex065 && uid <= UID.Complex096)
            {
                if (!Dual)
                {
                    // In single mode, 065-096 always go to the invalid right section, whatever
                    // their validity.
                    return ElectrodeArrangeSectionType.ComplexInvalidR1;
                }
                else
                {
                    if (validity)
                        return ElectrodeArrangeSectionType.ComplexValidR1;
                    else
                        return ElectrodeArrangeSectionType.ComplexInvalidR1;
                }
            }
            else if (uid >= UID.Complex097 && uid <= UID.Complex128)
            {
                if (!Dual)
                {
                    return ElectrodeArrangeSectionType.ComplexInvalidR2;
                }
                else
                {
                    if (validity)
                        return ElectrodeArrangeSectionType.ComplexValidR2;
                    else
                        return ElectrodeArrangeSectionType.ComplexInvalidR2;
                }
            }
            // UIDs outside 001-128 return Unknown. The counting pass then counts nothing, and
            // placement skips the item.
            return ElectrodeArrangeSectionType.Unknown;
        }

        //-----------------------------------------------------------------------------------
        private void IncrementComplexCount(ElectrodeArrangeSectionType arrangeType)
        {
            // PUREEEG and Unknown match no case and are not counted.
            switch (arrangeType)
            {
                // Each valid or invalid row type feeds exactly one counter.
                case ElectrodeArrangeSectionType.ComplexValidL1: ValidComplexL1Count++; break;
                case ElectrodeArrangeSectionType.ComplexValidR1: ValidComplexR1Count++; break;
                case ElectrodeArrangeSectionType.ComplexValidL2: ValidComplexL2Count++; break;
                case ElectrodeArrangeSectionType.ComplexValidR2: ValidComplexR2Count++; break;

                case ElectrodeArrangeSectionType.ComplexInvalidL1: InvalidComplexL1Count++; break;
                case ElectrodeArrangeSectionType.ComplexInvalidR1: InvalidComplexR1Count++; break;
                case ElectrodeArrangeSectionType.ComplexInvalidL2: InvalidComplexL2Count++; break;
                case ElectrodeArrangeSectionType.ComplexInvalidR2: InvalidComplexR2Count++; break;
            }
        }

        public void Show()
        {
            // Nothing is done unless DebugMessages is set.
            if (!DebugMessages)
            {
                return;
            }
            foreach (ElectrodeArrangeSection section in sectionList)
            {
            }
        }

        public string ElectrodeFontName { get; private set; } = "Segoe UI";
        public string BannerFontName { get; private set; } = "Segoe UI";
        public int BannerFontSize { get; private set; } = 16;
        public float StandardElectrodeSize { get; private set; } = 1;
        /// <summary>
        /// Backing field of BioFlexibleElectrodeSize. It is public, so it can be written directly
        /// even though the property setter is private.
        /// </summary>
        public float _BioFlexibleElectrodeSize = 10;
        /// <summary>
        /// Despite the name, GetTextSizeWidthMax returns this as the maximum text width.
        /// </summary>
        public const int BIOtextSizeWidthMin = 75;
        public const int EEGtextSizeWidthMin = 75;
        /// <summary>
        /// Example: an item of ElectrodeSize 5 gets font size 5 * 1.3552 = 6.776; a complex item
        /// gets 5 * 1.2474 = 6.237.
        /// </summary>
        public float FONT_STANDARD_FACTOR { get; private set; } = 1.3551999f;
        public float FONT_COMPLEX_FACTOR { get; private set; } = 1.2473999f;
        /// <summary>
        /// OUTLET_FACTOR and OUTLET_GLOW_ERASE_FACTOR both equal this constant, so changing it
        /// moves both.
        /// </summary>
        protected const float GLOBAL_FACTOR = 1.54f;
        public const float OUTLET_FACTOR = GLOBAL_FACTOR;
        /// <summary>
        /// Public scale factors for the drawing sizes; none is read inside this class.
        /// </summary>
        public const float OUTLET_GLOW_FACTOR = 2.233f;
        public const float OUTLET_CUSTOM_GLOW_FACTOR = 2.6334f;
        public const float OUTLET_GLOW_ERASE_FACTOR = GLOBAL_FACTOR;
        public const float OUTLET_SELECT_HALO_FACTOR = 1.5708f;
        public const float OUTLET_CAP_FACTOR = 1.232f;
        public const float OUTLET_HIGHLIGHT_OK_FACTOR = 2.618f;
        public const float OUTLET_HIGHLIGHT_FAIL_FACTOR = 2.233f;
        public const float OUTLET_HIGHLIGHT_ERASE_FACTOR = 2.7719998f;

        public const float OUTLET_COMPLEX_FACTOR = 0.98f;
        public const float OUTLET_REF_FACTOR = 1.1f;
        public const float OUTLET_BIO_FACTOR = 1.0f;
        public const float OUTLET_PULSE_FACTOR = 0.93f;

        public const float OUTLET_EXTRA_FACTOR = 0.93f;

        public const float OUTLET_IMP_RESTRICTION_FACTOR = 1.4629999f;

        public const float OUTLET_IMP_CAP_FACTOR = 1.4168f;

        public const float OUTLET_CUSTOM_CRITICAL_FACTOR = 1.309f;

        public const float DEF_BION_GRID_Y_SHIFT = 0.4312f;

        /// <summary>
        /// Complex spacing is used by complex grids and side sections alike, so changing it moves
        /// both.
        /// </summary>
        const float DEF_COMPLEX_GRID_X_DIST = 0.052360002f;
        const float DEF_COMPLEX_GRID_Y_DIST = 0.055439997f;
        /// <summary>
        /// A public, writable field, unlike the constants around it.
        /// </summary>
        public float DEF_INTEGRATED_Y_DIST = 0.049280003f;

        /// <summary>
        /// The fixed BIO spacing, also the base for the ImpMode, top unsettled and bottom unsettled
        /// spacings.
        /// </summary>
        float DEF_BIO_GRID_X_DIST = 0.048048f;
        float DEF_BIO_GRID_Y_DIST_ = 0.08085f;
        float DEF_BIO_GRID_Y_DIST_IMP = 0.09540299f;
        float DEF_UNSETTLED_X_DIST = 0.077f;
        float DEF_UNSETTLED_Y_DIST = 0.077f;

        public const float FLEX_Y_DENSE_FACTOR = 1.21f;
        public const float FLEX_Y_EXTENT_FACTOR = 1.2f;

        /// <summary>
        /// A public field holding 5; nothing in this class reads it.
        /// </summary>
        public int ComplexIntegratedSplitCount = 5; // количество строк

        public bool BIOAlwaysValid = true;
        public bool ComplexAlwaysValid = true;
        /// <summary>
        /// Together with RefAsAuxPresent in the referent kit this decides whether RefAux is treated
        /// as part of EEG.
        /// </summary>
        public bool RefAuxEmphasized = true;

        public float BioFlexibleElectrodeSize
        {
            get
            {
                return _BioFlexibleElectrodeSize;
            }

            private set
            {
                _BioFlexibleElectrodeSize = value;
            }
        }

        /// <summary>
        /// Initialize does not call this, so StandardElectrodeSize stays 1 after Reset until a
        /// caller sets it. There is no lower bound: rectSize 0 gives 0.
        /// </summary>
        public void SetStandardElectrodeSize(float rectSize)
        {
            if (ImpMode)
            {
                // For example, rectSize 400 gives 400 * 0.012 * 1.22 = 5.856 in ImpMode, capped at
                // 8 from about 546.
                StandardElectrodeSize = rectSize * 0.012f * 1.22f;
                if (StandardElectrodeSize > 8)
                {
                    StandardElectrodeSize = 8f;
                }
            }
            else
            {
                // Outside ImpMode, 400 gives 4.8, capped at 7 from about 583.
                StandardElectrodeSize = rectSize * 0.012f;
                if (StandardElectrodeSize > 7)
                {
                    StandardElectrodeSize = 7f;
                }
            }
        }
        /// <summary>
        /// Called by Initialize with the bitmap width. There is no lower bound, so a width of 0
        /// gives size 0.
        /// </summary>
        public void SetBioFlexibleElectrodeSize_(float rectSize)
        {
            BioFlexibleElectrodeSize = rectSize * 0.01f;
            if (BioFlexibleElectrodeSize > 7)
            {
                BioFlexibleElectrodeSize = 7;
            }
        }

        /// <summary>
        /// The parameter is not read; the ImpMode field keeps the constructor value. Both sizes
        /// stay 1 until the Set methods are called.
        /// </summary>
        public void Reset(bool ImpMode)
        {
            // Only the fonts and the two sizes are reset; sections, counters and electrode lists
            // are kept.
            this.InitFonts();
            StandardElectrodeSize = 1;
            BioFlexibleElectrodeSize = 1;
        }
        //-------------------------------------------------------
        private void InitFonts()
        {
            ElectrodeFontName = "Segoe UI";
            BannerFontName = "Segoe UI";
            // This replaces the initial banner size of 16 with 14.
            BannerFontSize = 14;
        }

        //-------------------------------------------------------
        public float GetFontSize(UIDItem item)
        {
            // Complex items use the complex factor in both modes.
            if (item != null)
            {
                if (item.uid.IsComplex())
                {
                    return item.ElectrodeSize * FONT_COMPLEX_FACTOR;
                }
                else
                {
                    if (ImpMode)
                    {
                        // In ImpMode, BIO text is 10% smaller: ElectrodeSize 5 gives 5 * 1.3552 *
                        // 0.9 ≈ 6.098.
                        if (item.uid.IsBIO())
                            return item.ElectrodeSize * FONT_STANDARD_FACTOR*0.9f;
                        else
                            return item.ElectrodeSize * FONT_STANDARD_FACTOR;
                    }
                    else
                        return item.ElectrodeSize * FONT_STANDARD_FACTOR;
                }
            }
            return item.ElectrodeSize * FONT_STANDARD_FACTOR;
        }

        //-------------------------------------------------------
        public StringFormat GetElectodeNameStringFormat()
        {
            // The caller owns the returned object and must dispose it, as Initialize does with its
            // using block.
            StringFormat sf = new StringFormat();
            // The text is kept on one line, centred, and ends in an ellipsis when it is too long.
            sf.Trimming = StringTrimming.EllipsisCharacter;
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            // NoFontFallback keeps measurement on the named font, NoWrap keeps one line, and
            // NoClip lets text draw past its layout box.
            sf.FormatFlags =
                StringFormatFlags.NoFontFallback |
                StringFormatFlags.NoWrap |
                StringFormatFlags.NoClip;
            return sf;
        }

        /// <summary>
        /// Both kinds use 75 as the maximum text width.
        /// </summary>
        public int GetTextSizeWidthMax(UTID uidType)
        {
            switch (uidType)
            {
                case UTID.BIO:
                    return BIOtextSizeWidthMin;
                default:
                    return EEGtextSizeWidthMin;
            }
        }

        //-------------------------------------------------------
        public string FitText(Graphics g, UIDItem item, string Text,
                              StringFormat sf, int WidthMax)
        {
            // Null and empty text both give an empty string, never null.
            if (string.IsNullOrEmpty(Text))
            {
                return "";
            }
            // Texts shorter than 5 characters are returned untouched, without measuring.
            if (Text.Length < 5)
            {
                return Text;
            }
            // A negative font size skips fitting and returns the text unchanged.
            float fontSize = GetFontSize(item);
            if (fontSize < 0)
            {
                return Text;
            }
            using (Font f = new Font(ElectrodeFontName, fontSize))
            {
                // The text is measured at width 1000 so the measurement itself does not wrap or
                // trim it before the compare.
                SizeF tSize = g.MeasureString(Text, f, 1000, sf);
                // Texts that fit are returned as they are, so only too-wide texts reach the
                // cutting below.
                if (tSize.Width <= WidthMax)
                {
                    return Text;
                }
                int length = Text.Length;
                // Text has at least 5 characters here, so half is at least 2 and both cut lengths
                // are at least 1. Example: "ABCDE" gives half 2, r1 "A", r2 "DE", so the first try
                // is "A…DE".
                int half = length / 2;
                int step = 1;
                // The text is cut in the middle. For example, "ABCDEFGHIJ" gives "ABCD…GHIJ", then
                // "ABCD…HIJ", then "ABC…HIJ" until it fits.
                string r1 = Text.Substring(0, half - 1);
                string r2;
                if (length % 2 == 0)
                {
                    r2 = Text.Substring(half + 1, half - 1);
                }
                else
                {
                    // For odd lengths the right part is one character longer. Example: "ABCDEFGHI"
                    // gives half 4, r1 "ABC", r2 "FGHI", so the first try is "ABC…FGHI" and D and
                    // E are dropped.
                    r2 = Text.Substring(half + 1, half);
                }
                while (true)
                {
                    // The ellipsis is a single character, so res is one longer than the two parts
                    // together.
                    string res = string.Format("{0}…{1}", r1, r2);
                    SizeF m = g.MeasureString(res, f, 1000, sf);
                    // The length check ends the loop once only a few characters remain, even if
                    // the text still does not fit.
                    if (res.Length < 4)
                    {
                        return res;
                    }
                    if (m.Width <= WidthMax)
                    {
                        return res;
                    }
                    // The first pass has step 1, so trimming starts at the right part; the right
                    // part is never shorter than the left at the start.
                    if (step == -1)
                    {
                        r1 = r1.Substring(0, r1.Length - 1);
                    }
                    else if (step == 1)
                    {
                        r2 = r2.Substring(1, r2.Length - 1);
                    }
                    // Trimming alternates between the start of the right part and the end of the
                    // left part, so both ends stay balanced.
                    step = -step;
                }
            }
        }
    }
}
