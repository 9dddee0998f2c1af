/*
 * Trace filler that only passes its scaling, data bank, draw mode and optional grouping to
 * FillerTrace.
 */
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.GARLARAView.Dashboard {
    class FillerShredderEx : FillerTrace {
        public FillerShredderEx(DashScaling Scaling, DataBankGeneric Bank, FillerDataDrawMode DataDrawMode, FillerGroupingParameters Grouping = null) : base(Scaling, Bank, DataDrawMode, Grouping) { }
    }
}
