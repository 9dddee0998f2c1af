/*
 * Defines the data bank hierarchy and the DataSource sample store used by trend calculation.
 * DataBankGeneric carries a bank's kind, statistics, channel layout and process wrappers, and
 * answers whether another wrapper list, matrix file or instance ID matches it. DataBankImpedance
 * links impedance channels to the hardware referent of their device, and DataBankBands sums FFT
 * bins of a core bank into bands, evaluates band expressions and finds an energy edge bin.
 * DataSource keeps a cyclic sample matrix whose columns are ticks. It is created lazily by
 * AccessMatrix, positioned by the window methods, narrowed by the safe-bound methods and copied
 * out as raw bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor
{
    #region Base Classes
    /// <summary>
    /// This class serves as abstraction for data bank usage in different contexts.
    /// It provides also abstract methods for description of different bank metrics (element count etc.).
    /// </summary>
    public class DataBankBase
    {
        /// <summary>
        /// This flag is a sign, that calculations are out of date and recalculation must be done.
        /// </summary>
        public bool Recalculated = true;
        /// <summary>
        /// New banks start with TagMark 0; a session assigns a distinct mark later through
        /// SetTagMark.
        /// </summary>
        public DataBankBase()
        {
            TagMark = 0;
        }

        /// <summary>
        /// A generic tag mark used to label bank instances between different DataSet instances in different Trend Compositions:
        ///		- these Tag Marks should be unique until overflow of 32 bit value;
        ///		- this parameter should be set by Session class instance, when another Session is expected to aquire data banks from the current session instance
        ///			during the Trend Composition
        /// </summary>
        public int TagMark { get; private set; }
        /// <summary>
        /// Virtual so that composite banks can pass the same mark on to the banks they depend on,
        /// as DataBankBands does for its FFT core.
        /// </summary>
        public virtual void SetTagMark(int TagMark)
        {
            this.TagMark = TagMark;
        }
    }

    #region Bank Generic
    /// <summary>
    /// Stucture defining significant elements of DataBank instance.
    /// DataBanks with <EquoTrendDefinition> structure present to be considered alike.
    /// </summary>
    public class DataBankGeneric : DataBankBase
    {
        #region Data Members
        /// <summary>
        /// Set only by the constructor; CompliesInstanceID compares it with TheSameAs rather than
        /// by equality.
        /// </summary>
        public TrendKind Kind { get; private set; }
        /// <summary>
        /// Read by DataBankBands from its core bank and multiplied by band edges to turn them into
        /// spectrum bin indices.
        /// </summary>
        public double Density = 1.0d;
        public int BankFillerIndex = 0;
        /// <summary>
        /// Always created and reset by the constructor, so a constructed bank never has null Stats.
        /// </summary>
        public DataStats Stats;
        public string Description;
        public DataBankErrorCode BankErrorCode = DataBankErrorCode.None;
        /// <summary>
        /// This ID is based on some specific string for banks this are using
        /// that are qualified as not single in this session/
        /// Empty by default.
        /// </summary>
        public int InstanceID_ = 0;
        public int ShardInstanceID = 0; //Similar to the Instance_ID, but compilant to Shard class instances
        #endregion Data Members

        #region Constructors And Reset
        /// <summary>
        /// Field initializers have already run here, so Stats is still null and a fresh DataStats
        /// is created and then reset to its sentinel values.
        /// </summary>
        public DataBankGeneric(TrendKind Kind)
        {
            this.Kind = Kind;
            if (Stats == null)
            {
                Stats = new DataStats();
            }
            Stats.Reset();
        }

        #endregion Constructors And Reset

        #region ChannelConfiguration

        public TrendChannelConfigurationMode ChannelConfigMode { get; private set; }
        public string ChannelMatrixFileName { get; private set; }
        /// <summary>
        /// Set by SetChannelConfiguration and read by matching, UID export and ToString; every
        /// consumer checks it for null first.
        /// </summary>
        public List<Wrapper> ProcessWrappersList; //NON SERIALIZABLE

        /// <summary>
        /// Returns true only when both lists are non-null, have equal counts and match pairwise, in
        /// order, on PrimaryUID, SecondaryUID and DeviceIndex. Two empty lists therefore match, a
        /// null on either side gives false, and the same wrappers in a different order do not
        /// match.
        /// </summary>
        private bool AllWrappersCoincide(List<Wrapper> ProcessWrappersList_)
        {
            if (ProcessWrappersList != null)
            {
                if (ProcessWrappersList_ != null)
                {
                    if (ProcessWrappersList.Count == ProcessWrappersList_.Count)
                    {
                        bool fDiscoinc = false;
                        for (int i = 0; i < ProcessWrappersList.Count; i++)
                        {
                            Wrapper w1 = ProcessWrappersList[i];
                            Wrapper w2 = ProcessWrappersList_[i];
                            if (w1.PrimaryUID != w2.PrimaryUID || w1.SecondaryUID != w2.SecondaryUID || w1.DeviceIndex != w2.DeviceIndex)
                            {
                                fDiscoinc = true; 
                                break;
                            }
                        }

                        if (!fDiscoinc) return true;
                    }
                    else
                    {
                        if (ProcessWrappersList == ProcessWrappersList_)
                        {
                            return true;
                        }
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A null layout leaves mode, matrix file name and wrapper list all unchanged, even when a
        /// wrapper list is passed.
        /// </summary>
        public void SetChannelConfiguration(TrendSlotLayout SlotLayout, List<Wrapper> Process_WrappersList)
        {
            if (SlotLayout != null)
            {
                this.ChannelConfigMode = SlotLayout.ChannelConfigMode;
                this.ChannelMatrixFileName = SlotLayout.MatrixCompactFileName;
                this.ProcessWrappersList = Process_WrappersList;
            }
        }

        public bool CompliesWrappersList(List<Wrapper> wrappersList)
        {
            return AllWrappersCoincide(wrappersList);
        }
        #endregion ChannelConfiguration

        #region ChannelMatrices

        /// <summary>
        /// A null or empty name on either side never matches, so two banks with no matrix file are
        /// not treated as alike; otherwise the names are compared with case-sensitive ordinal
        /// string equality.
        /// </summary>
        public bool CompliesChannelMatrix(string MatrixFileName_)
        {
            if (String.IsNullOrEmpty(ChannelMatrixFileName)) return false;
            if (String.IsNullOrEmpty(MatrixFileName_)) return false;
            return ChannelMatrixFileName == MatrixFileName_;
        }

        #endregion ChannelMatrices

        #region InstanceID
        /// <summary>
        /// Compares kind and shard instance ID.
        /// Important: one should make sure this is applicable only for
        /// banks of the same "Choise",
        /// e.g. For Wavelet banks Bank.unit_strip_number is attribute of DataElement!
        /// </summary>
        /// <param name="Kind_"></param>
        /// <param name="InstanceID"></param>
        /// <returns></returns>
        public bool CompliesInstanceID(TrendKind Kind_, int InstanceID)
        {
            // Compares InstanceID_, not ShardInstanceID, together with the kind.
            return Kind.TheSameAs(Kind_) && InstanceID_ == InstanceID;
        }
        #endregion InstanceID

        #region UIDs
        /// <summary>
        /// Returns list of UIDs available for export (if any)
        /// </summary>
        /// <returns>Returns list of UIDs available for export (if any)</returns>
        public virtual List<UID> GetUIDList()
        {
            List<UID> result = new List<UID>();
            // A bank with no wrappers reports null rather than an empty list; callers must tell
            // the two apart.
            if (this.ProcessWrappersList == null) return null;
            
            // Each wrapper can add up to two UIDs, primary first, and nothing removes duplicates
            // when several wrappers share a UID.
            foreach (Wrapper wrp in ProcessWrappersList)
            {
                if (UIDDefaultsEx.IsEmitter(wrp.PrimaryUID)) result.Add(wrp.PrimaryUID);
                // A secondary UID that is not itself an emitter but is A1 or A2 is replaced by its
                // emitter counterpart, so A1 is exported as A1Emitter.
                if (UIDDefaultsEx.IsEmitter(wrp.SecondaryUID)) result.Add(wrp.SecondaryUID);
                else if (wrp.SecondaryUID == UID.A1) result.Add(UID.A1Emitter);
                else if (wrp.SecondaryUID == UID.A2) result.Add(UID.A2Emitter);
            }
            return result;
        }
        #endregion UIDs

        #region Export
        /// <summary>
        /// Prepares column titles used in export.
        /// </summary>
        /// <returns>Stringbuilder with titles.</returns>
        public virtual StringBuilder GetExportTitles(Session session)
        {
            // The base bank has no export columns; derived banks override this and GetExportText
            // together.
            return null;
        }

        /// <summary>
        /// Placeholder text returned by banks that do not override export.
        /// </summary>
        public virtual StringBuilder GetExportText(Session session)
        {
            StringBuilder result = new StringBuilder();
            result.Append("_not implemented");
            return result;
        }
        #endregion Export

        /// <summary>
        /// Produces e.g. "BANK &lt;kind&gt; [0012AB34] &gt;&lt;first wrapper&gt;", where the
        /// bracketed part is the hash code as eight hex digits.
        /// </summary>
        public override string ToString()
        {
            StringBuilder strb = new StringBuilder();
            strb.Append("BANK " + Kind.ToString());
            strb.Append(" [" + this.GetHashCode().ToString("X8") + "]");

            if (ProcessWrappersList != null && ProcessWrappersList.Count > 0)
            {
                // Only the first wrapper is shown; an empty list shows none.
                strb.Append(" >" + ProcessWrappersList[0].ToString());
            }

            return strb.ToString();
        }
    }
    #endregion Bank Generic
    #endregion Base Classes

    /// <summary>
    /// Impedance bank: each value array element is one impedance channel, and each channel is
    /// linked to the hardware referent channel on the same device.
    /// </summary>
    public class DataBankImpedance : DataBankInfoValueArray
    {
        /// <summary>
        /// Number of device slots that can hold a referent channel; device indices outside 0 to
        /// DEVICE_COUNT_MAX-1 never get one.
        /// </summary>
        private const int DEVICE_COUNT_MAX = 2;

        #region Constructors
        public DataBankImpedance(TrendKind Kind)
            : base(Kind)
        { }
        #endregion Constructors

        #region VariableArray
        /// <summary>
        /// Builds the index tables in two passes. The first maps each channel's logical UID to its
        /// record position and creates an IV_UID whose Index is its position in ivUIDList. The
        /// second sets each entry's ReferentIndex to the Index of the referent on the same device,
        /// or -1. Example: channels X (device 0), R (device 0, referent) and Y (device 1) give R
        /// Index 1, X and R ReferentIndex 1, and Y ReferentIndex -1. The return value counts only
        /// accepted channels.
        /// </summary>
        protected override int CreateIndices(List<InfoChannelElement> ElemList)
        {
            IV_UID[] A1_A2_UIDlist = new IV_UID[DEVICE_COUNT_MAX];

            int RecordIndex = 0;
            for (int i = 0; i < ElemList.Count; i++)
            {
                InfoChannelElement Impedance = ElemList[i];
                UID A_UID = Impedance.LogicalUID;

                // The UID's numeric value indexes uidIndices directly; channels whose UID lies
                // outside that table are skipped and do not take a record position.
                int DictIndex = (int)A_UID;
                if (DictIndex >= 0 && DictIndex < uidIndices.Length)
                {
                    uidIndices[DictIndex] = RecordIndex;

                    IV_UID A_object = new IV_UID(A_UID, ivUIDList.Count);
                    A_object.DeviceIndex = Impedance.DeviceIndex;

                    // If a device has several referent channels, the last one in list order wins
                    // its slot.
                    if (Impedance.IsHardwareReferent())
                    {
                        if (Impedance.DeviceIndex >= 0 && Impedance.DeviceIndex < A1_A2_UIDlist.Length)
                        {
                            A1_A2_UIDlist[Impedance.DeviceIndex] = A_object;
                        }
                    }

                    ivUIDList.Add(A_object);
                    RecordIndex++;
                }
            }

            //secondary refrenced
            for (int i = 0; i < ivUIDList.Count; i++)
            {
                // Referent slots are searched by DeviceIndex, so a referent also points to itself.
                IV_UID A_object = null;
                if (A1_A2_UIDlist != null)
                {
                    for (int i1 = 0; i1 < A1_A2_UIDlist.Length; i1++)
                    {
                        if (A1_A2_UIDlist[i1] != null)
                        {
                            if (A1_A2_UIDlist[i1].DeviceIndex == ivUIDList[i].DeviceIndex)
                            {
                                A_object = A1_A2_UIDlist[i1];
                                break;
                            }
                        }
                    }
                }

                if (A_object != null)
                {
                    ivUIDList[i].ReferentIndex = A_object.Index;
                }
                else
                {
                    ivUIDList[i].ReferentIndex = -1;
                }
            }

            return RecordIndex;
        }
        /// <summary>
        /// 255 is value used as default (ABSENT or INVALID) for impedance.
        /// </summary>
        /// <returns>255</returns>
        protected override int GetDefaultValue()
        {
            return 255;
        }
        #endregion VariableArray

        /// <summary>
        /// Performs no value conversion itself: an empty bank or a bank without a tracer passes,
        /// and otherwise the only check is whether the slot layout offers the needed UID
        /// combination.
        /// </summary>
        public override TrendErrorState TransformValues(TrendSlotLayout slotLayout, long TotalSamples, Session session)
        {
            if (DataElementCount == 0)
            {
                return TrendErrorState.None;
            }

            if (this.Tracer == null)
            {
                return TrendErrorState.None;
            }

            if (!CheckIV_UIDCombinationAvilability(slotLayout))
            {
                return TrendErrorState.DataBankImpedanceInputCompositionNotAvailable;
            }
            return TrendErrorState.None;
        }
    }

    #region DataBankElements Modes
    /// <summary>
    /// Band power bank: each output element holds, for one FFT element of the core bank, the sums
    /// over configured frequency bands and the results of band expressions, with an optional energy
    /// edge bin in TagValue.
    /// </summary>
    public class DataBankBands : DataBankElements<DataElementArray> //with ExpressionArrays
    {
        #region Constructors
        /// <summary>
        /// The core bank is kept by reference only; its elements are read during transformation and
        /// its tag mark follows this bank's.
        /// </summary>
        public DataBankBands(TrendKind Kind, DataBankElements<DataElementArray> FFTCoreBank) :
            base(Kind)
        {
            this.FFTCoreBank = FFTCoreBank; //non attached
        }
        #endregion Constructors

        #region CoreBank
        public DataBankElements<DataElementArray> FFTCoreBank { get; private set; }

        /// <summary>
        /// Bands use certain core, defined here. Separate usage is possible in CC mode.
        /// </summary>
        /// <param name="TagMark"></param>
        public override void SetTagMark(int TagMark)
        {
            // The core gets the same mark so that both banks are labelled alike when another
            // session takes them over.
            base.SetTagMark(TagMark);
            if (FFTCoreBank != null)
            {
                FFTCoreBank.SetTagMark(TagMark);
            }
        }
        #endregion CoreBank

        /// <summary>
        /// Selects how GetSumValue and the edge search accumulate bin values; it is set only
        /// through SetBandConfiguration.
        /// </summary>
        public DataValueMode ValueMode { get; private set; }
        /// <summary>
        /// Calculates sum of squares of arguments in range of indexes
        /// </summary>
        /// <param name="Values">Values to sum</param>
        /// <param name="Start">First index (included)</param>
        /// <param name="Stop">Last index +1 (NOT included)</param>
        /// <param name="AbsEnabled">Must be true if only abs is expected</param>
        private float GetSumValue(float[] Values, int Start, int Stop, bool AbsEnabled)
        {
            // The loop range is half-open, so Start equal to Stop returns 0.
            float result = 0;
            // In SquareRoot mode squares are summed and a negative bin subtracts its square unless
            // AbsEnabled. For bins 2 and -1 this gives 4-1 = 3, or 4+1 = 5 with AbsEnabled.
            if (ValueMode == DataValueMode.SquareRoot)
            {
                for (int i = Start; i < Stop; i++)//square root
                {
                    if (Values[i] >= 0 || AbsEnabled)
                    {
                        result += (Values[i] * Values[i]);
                    }
                    else
                    {
                        result -= (Values[i] * Values[i]);
                    }
                }
            }
            else if (ValueMode == DataValueMode.SummarySquareRoot)
            {
                // In SummarySquareRoot mode square roots of magnitudes are summed, with negative
                // bins subtracting unless AbsEnabled. For bins 4 and -9 this gives 2-3 = -1, or 5
                // with AbsEnabled.
                for (int i = Start; i < Stop; i++)//square
                {
                    if (Values[i] >= 0)
                    {
                        result += (float)Math.Sqrt(Values[i]);
                    }
                    else if (AbsEnabled)
                    {
                        result += (float)Math.Sqrt(-(Values[i]));
                    }
                    else
                    {
                        result -= (float)Math.Sqrt(-(Values[i]));
                    }
                }
            }
            else if (AbsEnabled)
            {
                // Any other mode with AbsEnabled sums magnitudes: 2 and -3 give 5.
                for (int i = Start; i < Stop; i++)//linear
                {
                    if (Values[i] >= 0)
                    {
                        result += Values[i];
                    }
                    else
                    {
                        result -= Values[i];
                    }
                }
            }
            else
            {
                // Any other mode without AbsEnabled is a plain signed sum: 2 and -3 give -1.
                for (int i = Start; i < Stop; i++)//linear
                {
                    result += Values[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Obsolete bands configuration as set in device; must not be modified
        /// </summary>
        public BandSet OriginalBands { get; private set; }
        /// <summary>
        /// Flags deciding whether simple band sums (Variables) and expression results (Expressions)
        /// are written to output elements.
        /// </summary>
        public RequiredBandsMode BandsMode { get; private set; }
        /// <summary>
        /// Must run before transformation: TransformValuesCore reads OriginalBands without a null
        /// check.
        /// </summary>
        public void SetBandConfiguration(BandSet Bands_, DataValueMode ValueMode_, RequiredBandsMode BandsMode)
        {
            OriginalBands = Bands_;
            ValueMode = ValueMode_;
            this.BandsMode = BandsMode;
        }

        /// <summary>
        /// Message is set in case of error occured during CheckExpressionArray() stage
        /// (usually can encounter null expressions.). /!?/ can return just NULL.
        /// </summary>
        public string ExpressionErrorMessage { get; private set; }
        /// <summary>
        /// Bands attribute.
        /// </summary>
        public int EdgePercent { get; private set; }
        /// <summary>
        /// A positive EdgePercent turns on the energy edge search for every transformed element.
        /// </summary>
        public bool BandEdgeInvolved
        {
            get
            {
                return EdgePercent > 0;
            }
        }

        /// <summary>
        /// Partial value transformation.
        /// Performs FFT bank elements summation in frequencies according to bands.
        /// Performs in range <StartElement, StopElement).
        /// Must be called from DoTransform(),
        /// </summary>
        /// <returns>True if Partial transformation is fully perfomed and without fatal errors</returns>
        public bool TransformValuesPartial(int StartElement, int StopElement)
        {
            // Absolute summation is allowed on this path, so whether it is used depends only on
            // the core bank reporting negative values.
            bool AbsAllowed = true;
            return TransformValuesCore(ExprArray, StartElement, StopElement, AbsAllowed);
        }

        /// <summary>
        /// Holds one expression per band, indexed like OriginalBands.Entries; simple bands store
        /// their current sum in it as a fixed value so that expressions can refer to them.
        /// </summary>
        private Ralvidor.CommonData.ExpressionArray ExprArray;

        /// <summary>
        /// For each core element in the half-open range it appends one new output element. First
        /// come the simple band sums, in band order, then the expression results, then the optional
        /// edge bin, and last the statistics update. Output columns are packed: enabled simple
        /// bands take the first positions and expression bands follow them. A null core bank or a
        /// fatal or missing expression returns false, and elements appended before that remain in
        /// the bank.
        /// </summary>
        private bool TransformValuesCore(Ralvidor.CommonData.ExpressionArray ExprArray, int StartElement, int StopElement, bool AbsAllowed)
        {
            //Trend Calculation for Bands (one frequency group by one)

            //StartElement and StopElement
            //can be separated on the levels above in the calling routine
            //for analysis process separation
            //should check FFTCoreBank ind UpdateAvailability to ensure not empty bank and its instance comformance
            if (FFTCoreBank == null)
            {
                return false;
            }

            ///--- FFT Calculation ---///
            double AvWindowDensity = FFTCoreBank.Density;
            //calculates AD_status in sums in arrays (expressions) and sums (simple);
            //fills selected parts of result

            //set expressions used
            bool ExpressionsUsed = false;
            if (ExprArray != null)
            {
                ExpressionsUsed = ExprArray.ExpressionsPresent;
            }
            // If the core statistics report any negative value, every band sum in this run uses
            // magnitudes.
            bool AbsOnlyUsed = FFTCoreBank.Stats.NegativePresent && AbsAllowed;
            double Tmp = 0;

            // Each pass reads core element Element and appends a new element at the end of this
            // bank, so output positions follow call order rather than Element.
            for (int Element = StartElement; Element < StopElement; Element++)
            {
                //Array for FFT results
                DataElementArray fft_result = FFTCoreBank.GetDataElement(Element) as DataElementArray;
                //Array for Band sums result
                DataElementArray NewDataElementArray = CreateDataElement() as DataElementArray;

                if (NewDataElementArray != null)
                {
                    // The element is added before its values are filled, so the remaining steps
                    // write straight into the stored instance.
                    AddDataElement(NewDataElementArray);

                    // Next free output column; it grows only for bands that are written, so
                    // disabled bands leave no gaps.
                    int BandElemIndex = 0;
                    for (int BandInd = 0; BandInd < OriginalBands.Entries.Count; BandInd++)
                    {
                        Band B = OriginalBands.Entries[BandInd];
                        if (!B.ExpressionAssigned)//use simple fft values summation
                        {
                            // Band edges in Hz are turned into bin indices by multiplying with the
                            // core density. With density 2.0, a band From 8 To 12 covers bins 16
                            // up to but not including 24.
                            int First = CommonProc.FloorDown(B.From * AvWindowDensity);
                            int Last = CommonProc.FloorDown(B.To * AvWindowDensity);
                            float Sum = 0;
                            // An empty or inverted range, or a negative start, leaves Sum at 0,
                            // and that 0 is still written as the band's variable.
                            if (First < Last)
                            {
                                //The last index is limited to the spectrum length
                                //to avoid running out of the array at high sampling frequencies.
                                if (Last > fft_result.Values.Length)
                                    Last = fft_result.Values.Length;
                                    //We use valid values in count expression "unite band" - no matter how
                                    //should take into account some predicate
                                    //by Choice Parser.
                                    if (First >= 0)
                                    {
                                        // The fixed value must be assigned before the expression
                                        // pass below, because expressions read these per-element
                                        // sums.
                                        Sum = GetSumValue(fft_result.Values, First, Last, AbsOnlyUsed);
                                        if (ExpressionsUsed)
                                        {
                                            ExprArray.GetExpression(BandInd).AssignFixedValue(Sum);
                                        }
                                    }
                                }
                                // A simple band produces an output column only when the bank
                                // requires variables and the band itself is marked as a variable.
                                if ((BandsMode & RequiredBandsMode.Variables) > 0 &&
                                         (B.EnabledState & ColumnEnabledState.IsVariable) != 0)
                                {
                                    NewDataElementArray.Values[BandElemIndex] = Sum;
                                    BandElemIndex++;
                                }
                            }
                        }

                    // Expression bands are evaluated only after every simple band of this element
                    // has stored its sum.
                    if (ExpressionsUsed && (BandsMode & RequiredBandsMode.Expressions) > 0)
                        //use expressions to sum fft_results
                    {
                        for (int BandInd = 0; BandInd < OriginalBands.Entries.Count; BandInd++)
                        {
                            Band B = OriginalBands.Entries[BandInd];
                            if (B.ExpressionAssigned)//if band is not simple expression is represented in array!!! for internal use!
                            {
                                // A non-fatal error from the previous element is cleared before
                                // calculating, so only fatal errors persist; a fatal one stops the
                                // whole transformation.
                                Expression E = ExprArray.GetExpression(BandInd);
                                if (E != null)
                                {
                                    if (!E.ErrorCode.IsFatal())
                                        E.SetErrorCode(ExpressionCoreErrorCode.None);
                                    //Finally calls expression calculation with sums of FFT results
                                    Tmp = E.Calculate();
                                    // Returning here leaves the current element appended with only
                                    // part of its columns filled and without a statistics update.
                                    if (E.ErrorCode.IsFatal())
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                                if ((B.EnabledState & ColumnEnabledState.IsVariable) != 0)
                                {
                                    NewDataElementArray.Values[BandElemIndex] = (float)Tmp;
                                    BandElemIndex++;
                                }
                            }
                        }
                    }
                    // The edge search is cumulative. It walks the active bins, accumulating them
                    // the way the value mode does but always as magnitudes, and stops at the first
                    // bin where the running share of the total exceeds EdgePercent. Linear bins 1,
                    // 2, 3, 4 with EdgePercent 50 give running shares 10%, 30% and 60%, so bin 2
                    // is found and TagValue becomes 3.
                    if (BandEdgeInvolved)
                    {
                        //=sum of square of given array in float64 (active range)
                        float full_sum = GetSumValue(fft_result.ActiveValues, 0, fft_result.ActiveValues.Length, true);
                        //or Amount of energy Q0 in the whole bandwidth
                        if (full_sum > 0)
                        {
                            // If the share never passes the threshold, percent_index stays -1 and
                            // TagValue becomes 0. A total of zero or less skips the search and
                            // leaves TagValue unset.
                            float percent_sum = 0;
                            int percent_index = -1;
                            //find only for variables ignoring expressions now
                            for (int ub = 0; ub < fft_result.ActiveValues.Length; ub++)
                            {
                                if (ValueMode == DataValueMode.SquareRoot)
                                {
                                    percent_sum += fft_result.ActiveValues[ub] * fft_result.ActiveValues[ub];
                                }
                                else if (ValueMode == DataValueMode.SummarySquareRoot)
                                {
                                    if (fft_result.ActiveValues[ub] < 0)
                                    {
                                        percent_sum += (float)Math.Sqrt(-fft_result.ActiveValues[ub]);
                                    }
                                    else
                                    {
                                        percent_sum += (float)Math.Sqrt(fft_result.ActiveValues[ub]);
                                    }
                                }
                                else
                                {
                                    if (fft_result.ActiveValues[ub] < 0)
                                    {
                                        percent_sum += -fft_result.ActiveValues[ub];
                                    }
                                    else
                                    {
                                        percent_sum += fft_result.ActiveValues[ub];
                                    }
                                }
                                // The comparison is strict, so a running share exactly equal to
                                // EdgePercent does not stop the search.
                                if (((percent_sum * 100) / full_sum) > EdgePercent)
                                {
                                    percent_index = ub;
                                    break;
                                }
                            }
                            //Index is shifted by 1 in order to prevent messing with
                            //bands and terms.
                            NewDataElementArray.TagValue = percent_index + 1;
                        }
                    }
                    // Statistics are updated once per output element, after all its columns and
                    // its TagValue are set.
                    UpdateElementStats(NewDataElementArray, UpdateStatsMode.NotUseSkipFlag, -1);
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the expression array before use: it zeroes the fixed value of every simple
        /// band and evaluates each expression band once. The first fatal error code, or "[null]"
        /// for a missing expression, becomes ExpressionErrorMessage.
        /// </summary>
        private void CheckExpressionArray()
        {
            string ExpressionErrorText = null;

            for (int i = 0; i < this.OriginalBands.Entries.Count; i++) //not skip - necessary!
            {
                if (!OriginalBands.Entries[i].ExpressionAssigned)
                {
                    // Every simple band is zeroed, without skipping, so that expressions evaluated
                    // below never see a value left over from earlier data.
                    this.ExprArray.GetExpression(i).AssignFixedValue(0);
                }
            }

            //set expressions used
            for (int i = 0; i < this.OriginalBands.Entries.Count; i++)
            {
                if (OriginalBands.Entries[i].ExpressionAssigned)
                {
                    //no patterns used in bands
                    {
                        Ralvidor.CommonData.Expression Exp = this.ExprArray.GetExpression(i);
                        if (Exp != null)
                        {
                            //aggregate function can be valid too
                            Exp.Calculate();
                            if (Exp.ErrorCode.IsFatal())
                            {
                                ExpressionErrorText = Exp.ErrorCode.ToString();
                                break;
                            }
                        }
                        else
                        {
                            ExpressionErrorText = "[null]";
                            break;
                        }
                    }
                }
            }

            // Set on every call, so a run without errors clears any earlier message.
            ExpressionErrorMessage = ExpressionErrorText; //null if okay
        }
    }
    #endregion DataBankElements Modes

    /// <summary>
    /// Describes one recorded data source, with its ID, rate, sample type, line count and sample
    /// totals, and owns the cyclic matrix that buffers a window of its samples. XML serialization
    /// keeps only ID, sampling frequency, sample count, data type and line count; links, matrix and
    /// filters are runtime state.
    /// </summary>
    public class DataSource : ICloneable, IComparable
    {
        #region Data Members
        [System.Xml.Serialization.XmlAttribute(AttributeName = "ID")]
        public string ID = "";
        [System.Xml.Serialization.XmlAttribute(AttributeName = "SamplingFrequency")]
        public int SamplingFrequency;
        [System.Xml.Serialization.XmlIgnore]
        public DataSourceProcessMode DataProcessMode;

        /// <summary>
        /// Backing field for DataType; its setter keeps bytespersample in step.
        /// </summary>
        private MatrixDataType datatype;
        private int bytespersample;
        [System.Xml.Serialization.XmlIgnore]
        int lines = 0;
        /// <summary>
        /// Only the expanded count is serialized; the collapsed count, which bounds all window
        /// positioning below, must be filled in at runtime.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = "Samples")]
        public long TotalExpandedSampleCount;
        [System.Xml.Serialization.XmlIgnore]
        public long TotalCollapsedSampleCount;

        [System.Xml.Serialization.XmlIgnore]
        public string BlockFileName;
        [System.Xml.Serialization.XmlIgnore]
        public long BlockLength;
        [System.Xml.Serialization.XmlIgnore]
        public long RecordedTickCount; //for file seeking
        [System.Xml.Serialization.XmlIgnore]
        public long RecordEventScanStart;
        [System.Xml.Serialization.XmlIgnore]
        public ReadViewDataMethod ReadViewData; //NON SERIALIZABLE
        [System.Xml.Serialization.XmlIgnore]
        internal Composite ParentComposite; //NON SERIALIZABLE

        [System.Xml.Serialization.XmlIgnore]
        internal Transcoder Trans; //NON SERIALIZABLE

        /// <summary>
        /// Null until CreateMatrixWindow succeeds; while it exists, Lines cannot change and
        /// WindowSamples reports its column count.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private DataMatrixBase abstract_cyclic_matrix;
        #endregion Data Members

        #region Utility Functions
        public static string ConstructID(int Index)
        {
            // Builds IDs such as "D0A" for index 10, with two hex digits. ExtractDeviceIndex
            // parses those digits as hex as well.
            return "D" + Index.ToString("X2");
        }

        /// <summary>
        /// Event IDs are the base ID with "E" appended; ExtractBaseID strips the suffix by keeping
        /// the first three characters.
        /// </summary>
        public static string ConstructEventID(string ID)
        {
            return ID + "E";
        }

        public static bool IsEventID(string ID)
        {
            return ID.EndsWith("E");
        }

        /// <summary>
        /// IDs of three characters or fewer come back unchanged.
        /// </summary>
        public static string ExtractBaseID(string ID)
        {
            string s = ID;
            if (ID.Length > 3)
            {
                s = ID.Substring(0, 3);
            }
            return s;
        }

        public static int ExtractDeviceIndex(string ID)
        {
            int result = 0;
            // Reads the two hex digits after the first character, so "D0A" gives 10. A parse
            // failure leaves 0, and an ID shorter than three characters makes Substring throw.
            int.TryParse(ID.Substring(1, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out result);
            return result;
        }
        #endregion Utility Functions

        #region Constructors
        /// <summary>
        /// Leaves the data type as none and the line count at 0, so no matrix can be created until
        /// both are set.
        /// </summary>
        public DataSource()
        {
            ID = "";
            DataType = MatrixDataType.none;
            this.DataProcessMode = DataSourceProcessMode.Unknown;
            this.SamplingFrequency = 0;
            lines = 0;
            TotalExpandedSampleCount = 0;
            TotalCollapsedSampleCount = 0;
	        WindowSamples = 0;
            FltMan = null;
        }

        /// <summary>
        /// WindowSamples keeps its field default of 100 here because this constructor does not
        /// assign it.
        /// </summary>
        public DataSource(MatrixDataType DataType, int SamplingFrequency)
        {
            ID = "";
            this.DataType = DataType;
            this.DataProcessMode = DataSourceProcessMode.Unknown;
            this.SamplingFrequency = SamplingFrequency;
            lines = 0;
            TotalExpandedSampleCount = 0;
            TotalCollapsedSampleCount = 0;
            FltMan = null;
        }
        /// <summary>A rate given as a float (as a file states it) is taken to the nearest whole Hz.</summary>
        public DataSource(MatrixDataType DataType, float SamplingFrequency)
            : this(DataType, (int)Math.Round(SamplingFrequency))
        {
        }

        //copy constructor
        public DataSource(DataSource datasource)
        {
            // The copy gets the description and window size but no matrix, filters or links, so it
            // must deploy its own matrix before use.
            ID = datasource.ID;
            DataType = datasource.DataType;
            this.DataProcessMode = datasource.DataProcessMode;
            this.SamplingFrequency = datasource.SamplingFrequency;
            lines = datasource.Lines;
            TotalExpandedSampleCount = datasource.TotalExpandedSampleCount;
            TotalCollapsedSampleCount = datasource.TotalCollapsedSampleCount;
            // The field is copied rather than the property, so a source whose matrix already
            // exists passes its saved window size, not the matrix column count.
            window_samples = datasource.window_samples;
            FltMan = null;
        }

        /// <summary>
        /// MemberwiseClone is shallow: the clone shares the matrix, links, filter manager and
        /// exclude list with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Orders sources by ID using culture-sensitive String.Compare; passing an object of
        /// another type throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return (String.Compare(this.ID, ((DataSource)obj).ID));
        }
        #endregion Constructors
        #region DataType
        /// <summary>
        /// The setter also recomputes BytesPerSample, so the two cannot disagree.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName="DataType")]
        public MatrixDataType DataType
        {
            get { return datatype; }
            set
            {
                datatype = value;
                bytespersample = DataTypeToBPS(datatype);
            }
        }
        public int BytesPerSample
        {
            get { return bytespersample; }
        }

        /// <summary>
        /// Returns bytes per sample: 2 for shorts, 4 for ints and floats, and 0 for any other type,
        /// which makes byte sizes computed from it zero.
        /// </summary>
        public static int DataTypeToBPS(MatrixDataType DataType)
        {
            int result;
            switch (DataType)
            {
                case MatrixDataType.shorts: result = 2; break;
                case MatrixDataType.ints: result = 4; break;
                case MatrixDataType.floats: result = 4; break;
                default: result = 0; break;
            }
            return result;
        }
        #endregion DataType

        #region Lines_Win

        /// <summary>
        /// Line count is the matrix row count.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName="Lines")]
        public int Lines
        {
            get { return lines; }
            set
            {
                // While a matrix exists the assignment is refused: a message box is shown and the
                // old count stays, because the matrix dimensions would no longer match.
                if (abstract_cyclic_matrix != null)
                {
                    MessageBox.Show("DEBUG ERROR: Trying to assign lines to non-null matrix!!! Matrix must be recreated!!!");
                }
                else
                {
                    this.lines = value;
                }
            }
        }

        /// <summary>
        /// Before deployment this is the requested window (default 100); afterwards it is the live
        /// matrix column count.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public long WindowSamples
        {
            get 
            {
                // Returns the stored request only while no matrix exists.
                if (abstract_cyclic_matrix == null) return window_samples;
                else return abstract_cyclic_matrix.Cols;
            }
            private set { window_samples = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        long window_samples = 100;
        #endregion Lines_Win
        #region Links
        
        /// <summary>
        /// Runtime links, not serialized; Destroy sets them to null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IBinaryLink BinaryLink { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public IBinaryLink BackUpBinaryLink { get; set; }

        #endregion Links
        #region WindowPositioning

        /// <summary>
        /// Ensures that Matrix tick boundaries are not out of data bounds!
        /// Tries to slide left if negative tics and right if too big
        /// </summary>
        public void EnsureMatrixWindowEdges()
        {
            // Slides the tick window back inside [0, TotalCollapsedSampleCount] without changing
            // its width. With a total of 1000 and width 200, a window of -50..150 moves to 0..200
            // and one of 900..1100 moves to 800..1000.
            if (abstract_cyclic_matrix == null) return;
            //these tics are updated in custom buffers [0;WindowTics-1],
            //this is because in cyclic buffer, abs positions plays no role
	        DataMatrixBase matrix = abstract_cyclic_matrix;
            // Only a window narrower than the data can slide; otherwise it is set to cover all the
            // data.
            if (this.WindowSamples < this.TotalCollapsedSampleCount)
	        {
		        if (matrix.TickStart < 0)
		        {
			        long Diff = 0 - matrix.TickStart;
			        matrix.TickStart += Diff;
			        matrix.TickStop += Diff;
		        }
		        if (matrix.TickStop > this.TotalCollapsedSampleCount)
		        {
                    long Diff = matrix.TickStop - this.TotalCollapsedSampleCount;
			        matrix.TickStart -= Diff;
			        matrix.TickStop -= Diff;
		        }
	        }
	        else
	        {
                // When the window is at least as wide as the data, it spans exactly
                // 0..TotalCollapsedSampleCount.
                matrix.TickStart = 0;
                matrix.TickStop = this.TotalCollapsedSampleCount;
	        }

        }

        /// <summary>
        /// Is Tick Here.
        /// </summary>
        /// <param name="Tick"></param>
        /// <returns></returns>
        public bool IsTickHere(long Tick)
        {
            // Tests against the half-open safe bounds [SafeBoundTickStart, SafeBoundTickStop), not
            // the raw window; without a matrix no tick is considered present.
            if (abstract_cyclic_matrix != null)
            {
                if (Tick >= abstract_cyclic_matrix.SafeBoundTickStart &&
                    Tick < abstract_cyclic_matrix.SafeBoundTickStop)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Makes the safe bounds equal the raw window again, discarding any gap narrowing done by
        /// UpdateSafeBoundTicks.
        /// </summary>
        public void ResetSafeBoundTicks()
        {
            if (abstract_cyclic_matrix != null)
            {
                DataMatrixBase m = this.abstract_cyclic_matrix;
                m.SafeBoundTickStart = m.TickStart;
                m.SafeBoundTickStop = m.TickStop;
            }
        }

        /// <summary>
        /// Left and right tick indexes that mark gap for videostrips.
        /// Are added (double sum) to media tick indices to notice possible defects of videostrips in Session.
        /// This happens on each graphic update.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public long LeftGap = 0;
        [System.Xml.Serialization.XmlIgnore]
        public long RightGap = 0;

        /// <summary>
        /// This additionally shifts boundaries to left - right
        /// by the width of defects of stripes: mediagap.
        /// </summary>
        public void UpdateSafeBoundTicks()
        {
            // Narrows the safe bounds inward by the gaps, except at data edges. A window 100..300
            // with both gaps 5 gives 105..295, while a window starting at tick 0 keeps 0 as its
            // safe start.
            if (abstract_cyclic_matrix != null)
            {
                DataMatrixBase m = this.abstract_cyclic_matrix;
                m.SafeBoundTickStart = m.TickStart + this.LeftGap;
                if (m.TickStart == 0)
                {
                    m.SafeBoundTickStart = 0;
                }

                // A window ending at the last sample keeps that end, so the final ticks of the
                // data always stay reachable.
                m.SafeBoundTickStop = m.TickStop - this.RightGap;
                if (m.TickStop == TotalCollapsedSampleCount)
                {
                    m.SafeBoundTickStop = TotalCollapsedSampleCount;
                }
            }
        }

        /// <summary>
        /// Moves the window forward by Offset while keeping its width at the matrix column count.
        /// With 200 columns and TickStop 300, an offset of 50 gives 150..350. A window still at
        /// 0..0 is first opened to 0..Offset instead.
        /// </summary>
        public void OffsetMatrixWindow(long Offset)
        {
            if (abstract_cyclic_matrix != null)
            {
                DataMatrixBase m = this.abstract_cyclic_matrix;
                if (m.TickStart == 0 && m.TickStop == 0)
                {
                    m.TickStart = 0;
                    m.TickStop = Offset;
                    return;
                }
                // The start follows from the new stop, and is clamped at 0 for windows that have
                // not yet filled.
                m.TickStop = m.TickStop + Offset;
                m.TickStart = m.TickStop - m.Cols;

                if (m.TickStart < 0) m.TickStart = 0;
            }
        }

        #endregion WindowPositioning

        #region AccessMatrix
        /// <summary>
        /// Reused output buffer of the ranged GetByteArray; it is reallocated only when the
        /// requested length changes.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        byte[] RawData = null;

        /// <summary>
        /// Tests whether matrix exists.
        /// </summary>
        /// <returns>True only if matrix data handle is not null.</returns>
        public bool IsMatrixExists()
        {
            return (abstract_cyclic_matrix != null);
        }

        /// <summary>
        /// The matrix reference is always dropped; DestroyData chooses whether the matrix's own
        /// Destroy runs first, which lets a caller keep data still referenced elsewhere, such as by
        /// a clone.
        /// </summary>
        public void Destroy(bool DestroyData)
        {
            if (abstract_cyclic_matrix != null)
            {
                if (DestroyData)
                {
                    abstract_cyclic_matrix.Destroy();
                }
                abstract_cyclic_matrix = null;
            }
            if (this.FltMan != null)
            {
                this.FltMan.Destroy();
                this.FltMan = null;
            }
            // Every runtime link is cleared, so the source must be given new links before it is
            // used again.
            this.ExcludeIntervalList_Link = null;
            this.BinaryLink = null;
            this.BackUpBinaryLink = null;
            this.ReadViewData = null;
            this.ParentComposite = null;
            this.Trans = null;
        }

        /// <summary>
        /// After this method one can write directly to matrix in code.
        /// Lazy deployment: if matrix is not allocated, it will be deployed with default window size.
        /// </summary>
        /// <returns>Abstract DataMatrixBase - to be cast to specific kind by caller.</returns>
        public DataMatrixBase AccessMatrix()
        {
            // First access deploys a matrix with the current WindowSamples, and failure raises an
            // encoded exception. A null return means the type, line count or window size is not
            // set.
            if (abstract_cyclic_matrix == null)
            {
                if (!this.DeployMatrixWindow())
                    return null;
            }
            return abstract_cyclic_matrix;
        }

        public bool DeployMatrixWindow()
        {
            return this.CreateMatrixWindow(this.WindowSamples, true);
        }

        /// <summary>
        /// Lets the caller choose the width and whether an allocation failure throws or only
        /// returns false with ErrorMessage set.
        /// </summary>
        public bool DeployMatrixWindow(long WindowTicsOverride, bool RaiseExceptionIfFail = true)
        {
            return this.CreateMatrixWindow(WindowTicsOverride, RaiseExceptionIfFail);
        }

        /// <summary>
        /// Any existing matrix is dropped first, so each call rebuilds the matrix from scratch. A
        /// data type of none, zero lines or zero columns returns false and leaves no matrix.
        /// </summary>
        private bool CreateMatrixWindow(long WindowCols, bool RaiseExceptionIfFail = true)
        {
            abstract_cyclic_matrix = null;

            if (this.DataType == MatrixDataType.none)
            {
                return false;
            }
            if ((this.lines == 0))
            {
                return false;
            }
            if ((WindowCols == 0))
            {
                return false;
            }
            // Stored before allocation so that WindowSamples and the sizes below use the requested
            // width even if allocation fails.
            this.WindowSamples = WindowCols;
            try
            {
                // One generic matrix per sample type, sized as lines by window columns.
                switch (this.DataType)
                {
                    case MatrixDataType.ints:
                        if (abstract_cyclic_matrix == null) abstract_cyclic_matrix = new CyclicDataMatrix<int>(this);
                        abstract_cyclic_matrix.SetDimensions(this.lines, this.window_samples);
                        break;
                    case MatrixDataType.shorts:
                        if (abstract_cyclic_matrix == null) abstract_cyclic_matrix = new CyclicDataMatrix<short>(this);
                        abstract_cyclic_matrix.SetDimensions(this.lines, this.window_samples);
                        break;
                    case MatrixDataType.floats:
                        if (abstract_cyclic_matrix == null) abstract_cyclic_matrix = new CyclicDataMatrix<float>(this);
                        abstract_cyclic_matrix.SetDimensions(this.lines, this.window_samples);
                        break;
                    default:
                        MessageBox.Show("Invalid matrix data type: " + this.DataType.ToString());
                        break;

                }
            }
            catch (Exception)
            {
                abstract_cyclic_matrix = null;
                int bpc = DataTypeToBPS(this.DataType);
                // Computed in long so that the size reported for a failed large allocation cannot
                // overflow: 32 lines by 100000 ticks of ints gives 12800000 bytes.
                long LenInBytes = ((long)this.Lines * this.window_samples * bpc);
                this.ErrorMessage = "Failed to allocate " + LenInBytes.ToString() + " Bytes (" +
                this.Lines.ToString() + " * " + this.window_samples.ToString() + " of " + bpc.ToString() + ") ";
                if (RaiseExceptionIfFail)
                {
                    CommonProc.RaiseEncodedException(0x20000030, this.ErrorMessage, null);
                }
                return false;
            }
            return true;
        }

        [System.Xml.Serialization.XmlIgnore]
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Copies the whole matrix storage in storage order, not in tick order. Buffer.BlockCopy
        /// counts bytes, so 8 lines by 100 ticks of shorts copy 1600 bytes. Returns null when the
        /// size is zero or there is no matrix.
        /// </summary>
        public byte[] GetByteArray()
        {
            // The product is cast to int, so this copy suits only matrices below 2 GB.
            int ArrayLen = (int)(this.Lines * this.WindowSamples * this.BytesPerSample);
            if (ArrayLen == 0) return null;
            if (abstract_cyclic_matrix == null) return null;

            byte[] data = new byte[ArrayLen];
            switch (this.DataType)
            {
                case MatrixDataType.shorts:
                    Buffer.BlockCopy(((CyclicDataMatrix<short>)abstract_cyclic_matrix).data, 0, data, 0, ArrayLen);
                    break;
                case MatrixDataType.ints:
                    Buffer.BlockCopy(((CyclicDataMatrix<int>)abstract_cyclic_matrix).data, 0, data, 0, ArrayLen);
                    break;
                case MatrixDataType.floats:
                    Buffer.BlockCopy(((CyclicDataMatrix<float>)abstract_cyclic_matrix).data, 0, data, 0, ArrayLen);
                    break;
                default:
                    MessageBox.Show("DATASOURCE FATAL ERROR: Matrix of this type cannot be saved as byte array");
                    break;
            }
            return data;
        }

        /// <summary>
        /// Size in bytes of TickCount ticks across all lines, computed in long to avoid int
        /// overflow.
        /// </summary>
        public long GetByteArraySize(long TickCount)
        {
            int NumOfLines = this.Lines;
            int Width = this.BytesPerSample;
            return ((long)NumOfLines * Width * TickCount);
        }

        /// <summary>
        /// Copies TickCount ticks starting at CyclicTickStart into RawData in tick order,
        /// unwrapping the cyclic storage. The same buffer is returned on every call and overwritten
        /// by the next one, so a caller must copy it to keep the data.
        /// </summary>
        public byte[] GetByteArray(long CyclicTickStart, long TickCount)
        {
            if (abstract_cyclic_matrix == null) return null;
            // Bytes for one tick across all lines; storage keeps each tick's lines next to each
            // other.
            int BlockLen = (int)((long)this.Lines * this.BytesPerSample);
            long ArrayLen = ((long)this.Lines * this.BytesPerSample * TickCount);
            if (this.RawData == null || this.RawData.Length != ArrayLen)
                this.RawData = new byte[ArrayLen];
            
            switch (this.DataType)
	        {
                case MatrixDataType.shorts:
                    CyclicDataMatrix<short> cm_shorts = (CyclicDataMatrix<short>)abstract_cyclic_matrix;
                    if (cm_shorts != null)
			        {
                        short[] storage = cm_shorts.data;
                        for (int Scan = 0; Scan < TickCount; Scan++)
                        {
                            // The tick position wraps modulo the window width and is shifted left
                            // by one for two-byte shorts. With width 100, 4 lines and start 98,
                            // ticks 98, 99, 0 and 1 are read from byte offsets 784, 792, 0 and 8
                            // and written to offsets 0, 8, 16 and 24.
                            long SourceOffset = (((CyclicTickStart + Scan) % this.WindowSamples) * this.Lines) << 1;
                            long TargetOffset = (Scan * (long)this.Lines) << 1;
                            Buffer.BlockCopy(storage, (int)SourceOffset, this.RawData, (int)TargetOffset, BlockLen);
                        }
			        }
			        break;
                case MatrixDataType.ints:
                    CyclicDataMatrix<int> cm_ints = (CyclicDataMatrix<int>)abstract_cyclic_matrix;
                    if (cm_ints != null)
			        {
                        int[] storage = cm_ints.data;
                        for (int Scan = 0; Scan < TickCount; Scan++)
                        {
                            // The same unwrapping for ints, with a shift of two for four-byte
                            // samples.
                            long SourceOffset = (((CyclicTickStart + Scan) % this.WindowSamples) * this.Lines) << 2;
                            long TargetOffset = (Scan * (long)this.Lines) << 2;
                            Buffer.BlockCopy(storage, (int)SourceOffset, this.RawData, (int)TargetOffset, BlockLen);
                        }
			        }
			        break;
                case MatrixDataType.floats:
			        break;
		        default:
                    MessageBox.Show("DATASOURCE FATAL ERROR: Matrix of this type cannot be saved as byte array");
			        break;
            }
            return this.RawData;
        }
        #endregion AccessMatrix
		#region Filtration

        /// <summary>
        /// Tick intervals to exclude from processing; it starts empty and Destroy sets it to null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public TickIntervalList ExcludeIntervalList_Link = new TickIntervalList();
        [System.Xml.Serialization.XmlIgnore]
        public FilterManagerEx FltMan;

        /// <summary>
        /// Diagnostic summary: hash code, link, ID, lines by window width and sampling frequency,
        /// plus the window ticks when a matrix exists.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("DS HASH:" + this.GetHashCode().ToString("X8"));
            if (this.BinaryLink != null)
            {
                sb.Append(" LINK:" + this.BinaryLink.ToString());
            }
            else
            {
                sb.Append(" LINK: NULL");
            }
            sb.Append(" ID:" + this.ID);
            sb.Append(" LINES: " + this.Lines.ToString() + "x" + this.WindowSamples.ToString()
                + " " + this.SamplingFrequency.ToString());
            DataMatrixBase m = this.abstract_cyclic_matrix;
            if (m != null)
            {
                sb.Append(" MATRIX TICKS: " + m.TickStart.ToString() + "-" + m.TickStop.ToString());
            }

            return sb.ToString();
        }
        #endregion Filtration


    }
}
