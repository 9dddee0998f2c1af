/*
 * Declares a serializable GraphicOccurrence subtype whose TrialID and TestName are written as XML
 * attributes.
 */
using Ralvidor.CommonData;
using System.Xml.Serialization;

namespace Ralvidor.ObsaNor.Depository
{

	[System.Serializable()]
	public class ERPTrialOccurrence : GraphicOccurrence
	{
		public ERPTrialOccurrence( OccurrenceTemplate template ) : base(template)
		{	
		}
		public ERPTrialOccurrence()
		{		
		}
		[XmlAttribute]
		public string TrialID{ get; set; }
		[XmlAttribute]
		public string TestName{ get; set; }
	}
}
