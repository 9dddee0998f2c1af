/*
 * Trend array settings whose only serialized part is the time aperture list, written as
 * TimeAperture elements through __ApertureList, which reads and writes TimeApertureList.Items. The
 * slot list, the dashboard and biofeedback parameters and both mode flags are not serialized.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
	public class TrendArrayCalcParameters : CalcParametersBase
	{
		[XmlElement(ElementName = "TimeAperture")]
		public List<TrendTimeAperture> __ApertureList { get { return TimeApertureList.Items; } set { TimeApertureList.Items = value; } }
		[XmlIgnore]
		public List<TrendSlotLayout>	TrendSlotList;
		[XmlIgnore]
		public DashboardConfigParameters ConfigPars;
		[XmlIgnore]
		public BioFeedbackCalcParameters BioFeedPars;
		[XmlIgnore]
		public Boolean MonoRecalculateMode;
		[XmlIgnore]
		public Boolean PublishMode;
	}
}
