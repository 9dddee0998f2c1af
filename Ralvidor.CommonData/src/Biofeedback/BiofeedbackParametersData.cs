using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.CommonData.Biofeedback
{
    /// <summary>
    /// The recorded stages of a biofeedback session, the part of its settings the trends read.
    /// </summary>
    [Serializable]
    public class BiofeedbackParametersData
    {
        [XmlElement("Stage")]
        public List<BiofeedbackStage> StageList;

        /// <summary>The first stage that ends after Offset (its NextProbeOffset, as a report works it out); null when none does.</summary>
        public BiofeedbackStage GetNextStage(long Offset)
        {
            return StageList == null ? null : StageList.Find(s => s.NextProbeOffset > Offset);
        }
    }
}
