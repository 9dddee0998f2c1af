/*
 * Traces battery level values from a battery data bank, reusing the detailed signal trace drawing.
 * Assigning the bank also records how many battery values each sample carries, and the tooltip
 * lists one formatted value per battery value. The filler reports an error state on trend slots
 * when the session has no battery info-value data. Its scale runs from a layout-supplied base and
 * half-range, with integer ruler labels capped at 100.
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
    class FillerBatteryArray : FillerDetailedSignalTrace
    {
        public const int BATTERY_CHANNEL_MAX = 3;

        public int BatteryValuesCount;

        protected InfoValueChannelFlag IV_Flag;

        protected override void SetDataBank(DataBankGeneric _Bank)
        {
            this._Bank = _Bank;

            // Banks that are not DataBankBattery, and a null bank, leave the count at zero, so the
            // tooltip then comes out empty.
            int Count = 0;
            if (Bank != null)
            {
                DataBankBattery BatBank = Bank as DataBankBattery;
                if (BatBank != null) Count = BatBank.ValuesArrayLength;
            }
            
            BatteryValuesCount = Count;
        }

        public FillerBatteryArray(DashScaling Scaling, DataBankGeneric Bank, FillerDataDrawMode DataDrawMode, FillerGroupingParameters Grouping = null, bool SignalAnnotationsEnabled = true)
            : base(Scaling, Bank, DataDrawMode, Grouping)
        {
            IV_Flag = InfoValueChannelFlag.GLVAR_BATTERY;
        }

        public override bool CheckErrorConditions()
        {
            // The error is raised only for trend scrollers. On any other slot type the method
            // returns false even when the battery data is missing.
            if (Slot.Board.BoundSession.IsInfoValueDataAvailable(IV_Flag) == false)
            {
                DashScrollerTrend DST = Slot as DashScrollerTrend;

                if (DST != null)
                {
                    DST.Layout.ErrorState = TrendErrorState.UNABLE_TO_CHANGE_SCALING_MODE;
                    return true;
                }
            }

            return false;
        }

        public override void PrepareScaling(TrendSlotLayout Layout)
        {
            if (Scaling == null)
                return;

            Scaling.Params = new List<ScaleParameters>();

            ScaleParameters Par = null;
            // Starts from the shared standard scaling with a factor of 1 and then narrows it for
            // battery display.
            Par = GetStandardScaling(Layout, 1);

            
            // Caps the upper ruler value at 100 and keeps the labels to whole numbers.
            Par.HighRulerValueMax = 100;
            Par.RulerAttributes |= ScaleDrawAttributes.IntergersOnly;

            double Base = 0;
            double HalfRange = 0;
            // The layout fills in the centre and half-range that the double-base scale below spans
            // across the virtual height.
            Layout.GetDoubleScales(ref Base, ref HalfRange);

            MeasureUnits From = Layout.GetScaleUnits();
            
            Par.CalculateValueUnitFactors(0, From, UnitFactor.Micro, UnitsDisplayMode.UnitsAndValues);
            Par.CalculateDoubleBaseScaleParams(VirtualRect.Height, Base, HalfRange);

            Scaling.Params.Add(Par);
        }

        public override string GetToolTipText()
        {
            StringBuilder Text = new StringBuilder();

            for (int i = 0; i < BatteryValuesCount; i++)
            {
                // The loop index is passed as the value index, so line i of the tooltip shows
                // battery value i.
                Text.AppendLine(GetCurrentFormattedValue(i, true));
            }

            return Text.ToString();
        }
    }
}
