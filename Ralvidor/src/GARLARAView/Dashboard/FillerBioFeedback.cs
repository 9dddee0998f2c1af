/*
 * Traces biofeedback tracking parameters from a bank of array elements, one value per tracking
 * parameter. A full redraw reloads the parameter list from a DataBankBioFeedback. Current-value
 * recalculation then copies the element at the view offset, or the latest element while input is
 * running, into currentValues. In test mode the tooltip prints each available parameter's value
 * with a suffix for its tracking type.
 */
using System.Collections.Generic;
using System.Text;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Essentials;
using System.Windows.Forms;

namespace Ralvidor.GARLARAView.Dashboard
{
    class FillerBioFeedback : FillerTrace
    {
        bool Initialized;

        List<BFBTrackingParam> paramList;
        /// <summary>
        /// Returns zero for both a null list and an empty list, so callers can loop over it without
        /// checking the list first.
        /// </summary>
        int ParamCount
        {
            get
            {
                if ((paramList != null) && (paramList.Count > 0))
                {
                    return paramList.Count;
                }
                return 0;
            }
        }
        
        /// <summary>
        /// Replacing the list clears Initialized, so PrepareParamList re-evaluates the new list on
        /// its next call.
        /// </summary>
        void SetParamList(List<BFBTrackingParam> paramList)
        {
            this.paramList = paramList;
            this.Initialized = false;
        }
        /// <summary>
        /// The first call after SetParamList reports whether any parameters exist and then marks
        /// the list as initialized. Every later call returns true without checking the list again.
        /// </summary>
        bool PrepareParamList()
        {
            bool Out = false;   
            if (!Initialized)
            {
                if (ParamCount > 0)
                {
                    Out = true;
                }
                Initialized = true;
            }
            else
            {
                Out = true;
            }

            return Out;
        }

        public FillerBioFeedback(DashScaling Scaling, DataBankGeneric Bank, FillerDataDrawMode DataDrawMode,
            FillerGroupingParameters Grouping = null)
            : base(Scaling, Bank, DataDrawMode, Grouping)
        {
        }
        protected override void PrepareDrawing(bool Partial)
        {
            // Only a full redraw reloads the parameter list. Partial redraws keep the list from
            // the last full pass.
            if (!Partial)
            {
                DataBankBioFeedback BioBank = Bank as DataBankBioFeedback;
                if (BioBank != null)
                {
                    SetParamList(BioBank.TrackingParamList);
                }
                else
                {
                    // A bank of another type clears the list, so ParamCount drops to zero and the
                    // tooltip shows nothing.
                    SetParamList(null);
                }
            }
        }
        public override void PrepareScaling(TrendSlotLayout Layout)
        {
            if (Scaling == null)
                return;

            Scaling.Params = new List<ScaleParameters>();

            ScaleParameters Par = null;

            Par = GetStandardScaling(Layout, 1f);
            // Replaces the standard ruler attributes with a fixed single horizontal ruler instead
            // of adding to them.
            Par.RulerAttributes = ScaleDrawAttributes.BarHorizontal | ScaleDrawAttributes.SingleRuler | ScaleDrawAttributes.Fixed;
            Par.GridAttributes = ScaleDrawAttributes.FLAG_2 | ScaleDrawAttributes.FLAG_10;

            double Base = 0;
            double Factor = Layout.GetValueFactor(VirtualRect.Height, out Base);
            // A factor of -1 from the layout is replaced with 1 before the scale is built.
            if (Factor == -1) Factor = 1;

            MeasureUnits From = Layout.GetScaleUnits();

            Par.CalculateValueUnitFactors(0, From, UnitFactor.Micro, UnitsDisplayMode.UnitsAndValues);
            Par.CalculateSingleBaseScaleParams(VirtualRect.Height, Base, Factor);

            Scaling.Params.Add(Par);
        }

        public override string GetToolTipText()
        {
            bool InputMode = Slot.Board.BoundSession.Parameters.Inputing;
            bool TestMode = Slot.Board.TestModeEnabled;
            // Artefact mode is passed as false for every parameter's availability check.
            bool ArtefactMode = false;

            StringBuilder Text = new StringBuilder();
            // Outside test mode the tooltip is an empty string.
            if (TestMode)
            {
                for (int i = 0; i < ParamCount; i++)
                {
                    BFBTrackingParam BFB = paramList[i];

                    if (BFB.Available(InputMode, TestMode, ArtefactMode))
                    {
                        string ModeNote = "";

                        // The suffix names the tracking type. A type not listed here gets an empty
                        // suffix but is still printed.
                        switch (BFB.ParamType)
                        {
                            case BFBTrackingType.Raw:
                                ModeNote = "_Raw";
                                break;
                            case BFBTrackingType.Filtered:
                                ModeNote = "_Filter";
                                break;
                            case BFBTrackingType.TemporalFiltered:
                                ModeNote = "_TFilter";
                                break;
                            case BFBTrackingType.Processed:
                                ModeNote = "_Proc";
                                break;
                            case BFBTrackingType.Average:
                                ModeNote = "_Average";
                                break;
                            case BFBTrackingType.Edge:
                                ModeNote = "_Edge";
                                break;
                        }

                        // The value index is the parameter's position in the list, so parameters
                        // skipped as unavailable do not shift the indices of the others.
                        string Combo = GetCurrentFormattedValue(i, true);
                        Text.AppendLine(string.Format("{0}: {1}", ModeNote, Combo));
                    }
                }
            }

            return Text.ToString();
        }
        protected override CurrentValueRecalculateResult DoRecalculateCurrentValue(long ViewOffset, bool InputMode)
        {
            DataBankTracedElements CBank = Bank as DataBankTracedElements;
            if (CBank == null) return CurrentValueRecalculateResult.Error;
            DataBankTracer Tracer = CBank.Tracer;
            if (Tracer == null) return CurrentValueRecalculateResult.Error;

            DataElementArray DRC = null;
            
            // While viewing recorded data the element is located by the view offset. In input mode
            // the newest element is used instead.
            if (!InputMode)
            {
                int Ind = 0;
                Ind = Tracer.GetFastDataElementIndex(ViewOffset);
                if (Ind == -1)
                {
                    Ind = Tracer.GetFastDataElementIndex(ViewOffset);
                }

                // An index outside the bank's element range sets every held value to -1, so the
                // last valid reading is not shown, and reports an error.
                if ((Ind < 0) || (Ind >= CBank.DataElementCount))
                {
                    if (currentValues != null)
                    {
                        for (int j = 0; j < currentValues.Length; j++)
                        {
                            currentValues[j] = -1;
                        }
                    }
                    return CurrentValueRecalculateResult.Error;
                }

                DRC = CBank.GetDataElement(Ind) as DataElementArray;
            }
            else
            {
                DRC = CBank.GetLastDataElement() as DataElementArray;
            }
                
            if (DRC != null)
            {
                bool IsUpdate = true;
                // A value array of the right length is compared element by element and only an
                // actual difference counts as an update. A missing array, or one whose length no
                // longer matches ParamCount, is reallocated and always reported as updated.
                if ((currentValues != null) && (currentValues.Length == ParamCount))
                {
                    bool NeedUpdate = false;
                    for (int i = 0; i < currentValues.Length; i++)
                    {
                        if (currentValues[i] != DRC.ActiveValues[i])
                        {
                            NeedUpdate = true;
                            break;
                        }
                    }
                    IsUpdate = NeedUpdate;
                }
                else
                {
                    currentValues = new float[ParamCount];
                }

                // The values are copied even when unchanged, so currentValues always mirrors the
                // element that was read.
                for (int i = 0; i < currentValues.Length; i++)
                {
                    currentValues[i] = DRC.ActiveValues[i];
                }

                if (!IsUpdate)
                {
                    return CurrentValueRecalculateResult.NothingChanged;
                }

                return CurrentValueRecalculateResult.Updated;
            }

            // A missing element, or one that is not an array element, leaves the held values
            // untouched.
            return CurrentValueRecalculateResult.NothingChanged;
        }

    }
}
