/*
 * Settings for external event detection: one millisecond threshold, persisted as an XML attribute
 * and reset to 200 by SetDefaults.
 */
using Ralvidor.CommonData;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    public class ExternalEventDetectorParameters : CalcParametersBase
    {
        [XmlAttribute(AttributeName = "Threshold")]
        public int ConnectionMillisecondsThreshold = 200;


        public override void SetDefaults()
        {
            this.ConnectionMillisecondsThreshold = 200;
        }

        public override void Validate()
        {
            base.Validate();
        }
        public override object Clone()
        {
            // Nothing is added to the base copy, since the only field declared here is an int.
            ExternalEventDetectorParameters T = (ExternalEventDetectorParameters)base.Clone();
            return T;
        }
    }
}
