/*
 * Holds three settings written as the XML attributes Method, Prec and Shrink, which start at 0, 3
 * and 1.0; Validate defers to CalcParametersBase.
 */
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
	public class MapCalcParameters : CalcParametersBase
	{
		[XmlAttribute(AttributeName = "Method")]
		public int Method;

		[XmlAttribute(AttributeName = "Prec")]
		public int Precision = 3;

		[XmlAttribute(AttributeName = "Shrink")]
		public double ElectrodeShrinkFactor = 1.0;

		public MapCalcParameters()
		{
		}

		public override void SetDefaults()
		{
		}

		public override void Validate()
		{
			base.Validate();
		}
	}
}
