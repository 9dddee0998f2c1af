/*
 * Holds the low and high cutoffs and the order of an artifact-detection FIR filter, stored as the
 * XML attributes Low, High and Order. Order is snapped to a multiple of OrderMin every time it is
 * set. Validate then checks both frequencies through CommonProc.Ensure against FreqMin and FreqMax
 * and brings the order into range.
 */
using System;
using System.Xml.Serialization;

using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
	public class ArtifactDetectionFirParameters : ICloneable
	{ 
		public const Double FreqMin = 0;
		public const Double FreqMax = 1000;

		[XmlAttribute(AttributeName = "Low")]
		public Double LowFreq;
		[XmlAttribute(AttributeName = "High")]
		public Double HighFreq;

		public const Int32 OrderDefault = 640;
		public const Int32 OrderMin = 16;
		public const Int32 OrderMax = 8192;

		[XmlIgnore]
		private Int32 order = 512;
		[XmlAttribute(AttributeName = "Order")]
		public Int32 Order { get { return order; }
			set 
			{ 
				Int32 t = value / OrderMin;  t *= OrderMin;
				order = t;
			}
		}

		public ArtifactDetectionFirParameters(Double LowFreq, Double HighFreq, Int32 Order)
		{
			this.LowFreq = LowFreq;
			this.HighFreq = HighFreq;
			this.Order = Order;
		}
		public ArtifactDetectionFirParameters() { }

		public void Validate()
		{
			CommonProc.Ensure(ref LowFreq, FreqMin, FreqMax);
			CommonProc.Ensure(ref HighFreq, FreqMin, FreqMax);

			// A zero or negative order falls back to OrderDefault, and so does a value from 1 to
			// 15, which the setter already turned into 0. Orders above OrderMax are cut down, so
			// 10000 becomes 8192.
			if (Order <= 0)
				Order = OrderDefault;
			if (Order % OrderMin != 0)
				Order = OrderDefault;
			if (Order < OrderMin)
				Order = OrderMin;
			if (Order > OrderMax)
				Order = OrderMax;
		}
		public Object Clone()
		{
			// Every field is a value type, so the memberwise copy shares nothing with the
			// original.
			ArtifactDetectionFirParameters R = (ArtifactDetectionFirParameters)MemberwiseClone();
			return R;
		}
	}
}
