/*
 * Holds the step and count settings for the AmpMapping calculation. Step, TotalCount and
 * TotalCountMax are stored as XML attributes. Validate runs the base checks and then sets a
 * negative Step to zero.
 */
using System;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Ralvidor.Essentials;
using Ralvidor.CommonData;


namespace Ralvidor.Parameters
{
	[Serializable]
	public class AmpMappingCalcParameters : CalcParametersBase
	{
		[XmlAttribute (AttributeName="Step")]
		public int Step = 1;

        [XmlAttribute(AttributeName = "Count")]        
		public int TotalCount = 200;

        [XmlAttribute(AttributeName = "Max")]
        public int TotalCountMax = 1000;

        /// <summary>
        /// XmlIgnore keeps this out of XML, so it is never stored and is 0 on any new or
        /// deserialized object.
        /// </summary>
        [XmlIgnore]
        public int ActualTotalCount = 0;

		public override void SetDefaults()
		{
		}

		public override void Validate()
		{
			base.Validate();

            if (Step <= 0)
                Step = 0;
		}
	}
}
