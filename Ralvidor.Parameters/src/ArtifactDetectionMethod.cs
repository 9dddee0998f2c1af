/*
 * Describes one artifact-detection method: its type, whether it is enabled, an amplitude
 * threshold, the intervals before and after in milliseconds, and optional FIR filter parameters.
 * Validate fills in a type when none is set and bounds the numeric settings. Clone returns an
 * independent copy: it deep-copies the filter parameters and leaves Fir_Spec null.
 */
using System;
using System.Xml.Serialization;

using Ralvidor.Essentials;
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
	public class ArtifactDetectionMethod : ICloneable
	{
		/// <summary>
		/// Fir_Spec is not serialized, and Clone sets it to null in the copy instead of sharing the
		/// original's object.
		/// </summary>
		[XmlIgnore] public FirSpecification Fir_Spec = null;

		[XmlAttribute(AttributeName = "Type")]
		public MethodType MethodType = MethodType.Unknown;
		[XmlAttribute(AttributeName = "Enabled")]
		public Boolean Enabled = true;
		[XmlIgnore]
		public Boolean Active = true;

		[XmlElement(ElementName = "Parameters")]
		public ArtifactDetectionFirParameters FirParams;

		[XmlAttribute(AttributeName = "Edge")]
		public Int32 AmplitudeEdge;
		[XmlIgnore] public const Int32 AmplitudeEdgeMin = 0;
		[XmlIgnore] public const Int32 AmplitudeEdgeMax = 10000000;

		[XmlAttribute(AttributeName = "Before")]
		public Int32 IntervalBefore_msec = 200;
		/// <summary>
		/// The _Ticks fields are not serialized and are not assigned anywhere in this class.
		/// </summary>
		[XmlIgnore]
		public Int32 IntervalBefore_Ticks;
		[XmlAttribute(AttributeName = "After")]
		public Int32 IntervalAfter_msec = 200;
		[XmlIgnore]
		public Int32 IntervalAfter_Ticks;

		[XmlIgnore] public const Int32 IntervalMax_msec = 60 * 1000;
		[XmlIgnore] public const Int32 IntervalMin_msec = 0;

		public ArtifactDetectionMethod() { }
		public ArtifactDetectionMethod(MethodType mType)
		{
			MethodType = mType;
		}

		public void Validate()
		{
			// A method read without a Type attribute keeps the initializer value Unknown, and
			// Validate turns it into Amplitude here.
			if (MethodType == MethodType.Unknown)
				MethodType = MethodType.Amplitude;

			CommonProc.Ensure(ref IntervalBefore_msec, IntervalMin_msec, IntervalMax_msec);
			CommonProc.Ensure(ref IntervalAfter_msec, IntervalMin_msec, IntervalMax_msec);

			CommonProc.Ensure(ref AmplitudeEdge, AmplitudeEdgeMin, AmplitudeEdgeMax);
		}
		public Object Clone()
		{
			ArtifactDetectionMethod R = (ArtifactDetectionMethod)MemberwiseClone();
			if (FirParams != null)
				R.FirParams = (ArtifactDetectionFirParameters)FirParams.Clone();
			// Fir_Spec is cleared rather than shared, so the copy starts with no FIR
			// specification.
			R.Fir_Spec = null;
			return R;
		}
	}
}
