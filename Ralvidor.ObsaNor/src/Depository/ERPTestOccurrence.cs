/*
 * Declares a serializable GraphicOccurrence subtype that adds nothing beyond its two constructors.
 */
using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor.Depository
{

	[System.Serializable()]
	public class ERPTestOccurrence : GraphicOccurrence
	{
		public ERPTestOccurrence( OccurrenceTemplate template ) : base(template)
		{	
		}

		public ERPTestOccurrence()
		{		
		}

	}
}
