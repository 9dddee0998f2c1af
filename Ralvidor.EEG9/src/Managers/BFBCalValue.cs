/*
 * Holds one feedback sample as binary-converted raw, processed and edge integers, plus the stream
 * offset it was taken at.
 */
using System;



namespace Ralvidor.EEG9.Managers
{
	[Serializable]
	public struct BFBCalValue
	{
		public int RAWValue;
		public int ProcValue;
		public int EdgeValue;
		public long Offset;


		/// <summary>
		/// The MainValue argument is stored in ProcValue.
		/// </summary>
		public BFBCalValue(int RAWValue, int MainValue, int EdgeValue, long Offset)
		{
			this.RAWValue = RAWValue;
			this.ProcValue = MainValue;
			this.EdgeValue = EdgeValue;
			this.Offset = Offset;
		}

		public override string ToString()
		{
			return "RAW= " + this.RAWValue.ToString() + " PROC= " + this.ProcValue.ToString() + " EDGE= " + EdgeValue.ToString() + " at " + this.Offset.ToString();
		}
	}
}
