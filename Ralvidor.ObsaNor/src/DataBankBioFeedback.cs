/*
 * Data bank for biofeedback elements; it adds only a settable list of BFBTrackingParam entries to
 * the base element storage.
 */
namespace Ralvidor.ObsaNor
{
    using System.Collections.Generic;
    using CommonData;
    using Essentials;

    public class DataBankBioFeedback : DataBankElements<DataElementArray>
    {
        public DataBankBioFeedback(TrendKind Kind)
            : base(Kind)
        {
        }

        public List<BFBTrackingParam> TrackingParamList { get; set; }
    }
}
