/*
 * Correlation calculation settings built on the spectrum settings: a calculation mode, display and
 * recalculation flags, and two objects that are not serialized, a measure set and the active band.
 * SetDefaults chooses a rectangular window and three edges. Validate supplies a default measure
 * set when none is present. SignificallyEqual compares only the settings listed in it, and Clone
 * deep-copies the measure set and the band.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Ralvidor.Essentials;
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
	[Serializable]
	public class CorrelationCalcParameters : SpectrumCalcParameters
	{
		/// <summary>
		/// MsrSet and ActiveBand are not written to XML, so after loading MsrSet stays null until
		/// Validate builds it.
		/// </summary>
		[XmlIgnore]
		public MeasureSet MsrSet;
		[XmlIgnore]
		public Band ActiveBand;
		[XmlAttribute(AttributeName = "CalcMode")]
		public CorrelationCalculationMode CalculationMode;
		[XmlAttribute(AttributeName = "AutoRecalc")]
		public Boolean AutoRecalculateOnBandChange = true;
		[XmlAttribute(AttributeName = "Average")]
		public Boolean AverageDataCutEnabled;
		[XmlAttribute(AttributeName = "Arrow")]
		public Boolean ArrowEnabled = true;
		[XmlAttribute(AttributeName = "PublishAllRanges")]
		public Boolean PublishAllRanges;

		public override void SetDefaults()
		{
			WindowType = FFTWindowType.Rect;
			WindowWidthIndex = 2;
			OverlapMode = 0;
			Master = 0;
			EdgeList_old = new List<EdgeParameters>();
			// The first edge, at -1.0, is disabled; the enabled edges start at 0.3 and 0.5 with
			// last arguments 50 and 75. GetEdgeParameters does not check EnabledState, so 0.4
			// selects the 0.3 edge and 0.0 selects the disabled -1.0 edge.
			EdgeParameters Edge = new EdgeParameters(  -1.0F, System.Drawing.Color.FromArgb(255, 0xF2, 0xF2, 0xF2), 25);
			Edge.EnabledState = 0;
			EdgeList_old.Add(Edge);
			Edge = new EdgeParameters(                  0.3F, System.Drawing.Color.FromArgb(255, 0x00, 0x00, 0x00), 50);
			Edge.EnabledState = 1;
			EdgeList_old.Add(Edge);
			Edge = new EdgeParameters(                  0.5F, System.Drawing.Color.Gray                           , 75);
			Edge.EnabledState = 1;
			EdgeList_old.Add(Edge);
		}
		/// <summary>
		/// Only CalculationMode, WindowType and WindowWidthIndex are compared, so sets that differ
		/// in overlap, edges, flags or measure set still count as equal. A null argument, or one of
		/// another type, gives false.
		/// </summary>
		public override Boolean SignificallyEqual(CalcParametersBase Params)
		{
			CorrelationCalcParameters CP = Params as CorrelationCalcParameters;
			if (CP == null)
				return false;
			if(CalculationMode	!= CP.CalculationMode || 
				WindowType		!= CP.WindowType || 
				WindowWidthIndex!= CP.WindowWidthIndex)
				return false;
			return true;
		}
		public override void Validate()
		{
			base.Validate();

			Boolean RecalculateNeeded = false;
			// An empty set is treated like a missing one and replaced, so it comes back holding
			// all five measures, each created with true.
			if (MsrSet == null)
				RecalculateNeeded = true;
			else if (MsrSet.Count == 0)
				RecalculateNeeded = true;

			if (RecalculateNeeded)
			{
				MsrSet = new MeasureSet();
				MsrSet.items.Add(new MeasureItem(MeasureID.Coherence_Max, true));
				MsrSet.items.Add(new MeasureItem(MeasureID.Correlation_R, true));
				MsrSet.items.Add(new MeasureItem(MeasureID.Correlation_M_Max, true));
				MsrSet.items.Add(new MeasureItem(MeasureID.Coherence_M_FFT, true));
				MsrSet.items.Add(new MeasureItem(MeasureID.Coherence_R_FFT, true));
				MsrSet.SetDefaults();
			}
		}
		public override Object Clone()
		{
			CorrelationCalcParameters R = (CorrelationCalcParameters)base.Clone();
			// Both objects are cloned when present. A null MsrSet stays null through the
			// memberwise copy, while ActiveBand is set to null explicitly.
			if (MsrSet != null)
				R.MsrSet = (MeasureSet)MsrSet.Clone();
			if (ActiveBand != null)
				R.ActiveBand = (Band)ActiveBand.Clone();
			else
				R.ActiveBand = null;
			return R;
		}
	}
}
