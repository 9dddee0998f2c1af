/*
 * Holds a filler's occurrence type and draw mode, plus LastX and LastIndex, which Reset sets to
 * -1000 and -1.
 */
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System.Drawing.Drawing2D;

namespace Ralvidor.GARLARAView.Dashboard
{
	public class FillerOccurrenceTypeDescription
	{
		public GlobalOccurrenceType OccType;
		public SectionDrawMode DrawMode = SectionDrawMode.Default;
		public int LastX; // tweak the locations
		public int LastIndex;

		public void Reset()
		{
			LastX = -1000;
			LastIndex = -1;
		}

		public FillerOccurrenceTypeDescription( GlobalOccurrenceType OccType, SectionDrawMode DrawMode = SectionDrawMode.Default )
		{
			this.OccType = OccType;
			this.DrawMode = DrawMode;
			// Only a Default mode is replaced for ligature probes; an explicit mode is kept.
			if ( this.DrawMode == SectionDrawMode.Default && OccType == GlobalOccurrenceType.DOV_PROBE_LIGATURE )
			{
				this.DrawMode = SectionDrawMode.ProbeLigature; //! Autoassign
			}

			Reset();
		}
	}
}
