/*
 * Holds one graduation mark for a body position: its label, packed color, percent level and a Y
 * coordinate that stays -1 until some other code assigns it.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;

namespace Ralvidor.GARLARAView.Dashboard
{
	public class BodyPosGraduation
	{
		public GeneralizedBodyPosition BodyPos;
		public string Name;
		public uint Color;
		public int Y;
		public double PercentLevel;

		public BodyPosGraduation(GeneralizedBodyPosition BodyPos, string Name, uint Color, double PercentLevel)
		{
			this.BodyPos = BodyPos;
			this.Name = Name;
			this.Color = Color;
			this.Y = -1;
			this.PercentLevel = PercentLevel;
		}

		public override string ToString()
		{
			// Debug text carrying every field except Color.
			return BodyPos.ToString() + " n=" + Name + " p=" + PercentLevel.ToString() + " y=" + Y.ToString();
		}

	}
}
