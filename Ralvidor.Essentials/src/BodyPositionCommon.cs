/*
 * Classifies body orientation from three accelerometer bytes, passed either separately or packed
 * into one uint. Each byte is scaled to an angle from 0 to 360 and compared with a target of 90 or
 * 270 degrees plus a correction, within a tolerance taken from AccelerometerDetectParameters. The
 * Y axis is tested first, then X, then Z, and the first match wins, so a later axis is consulted
 * only when the earlier ones fail. When no parameters are given, one shared default instance is
 * created on first use and reused after that.
 */
namespace Ralvidor.Essentials
{
	/// <summary>
	/// Класс для вычисления ориентации тела (для Xenium с BlueTooth)
	/// </summary>
	public class BodyPositionCommon
	{
		/// <summary>
		/// Created on the first call that passes no parameters, then reused by every later call
		/// without parameters.
		/// </summary>
		private static AccelerometerDetectParameters LocalParams;
		
		private static int ByteToAngle_(byte value)
		{
			// Integer scaling of 0–255 onto 0–360 with truncation: byte 64 gives 64*360/255 = 90,
			// byte 191 gives 269, and byte 255 gives 360.
			return (int)(value * 360 / 255);
		}
		
		/// <summary>
		/// True when the byte's angle lies less than Threshold degrees from Angle, measured the
		/// short way round the circle; for example, byte 64 (90°) against target 90 with threshold
		/// 15 gives a difference of 0, so it returns true.
		/// </summary>
		private static bool Directed(byte GValue, int Angle, int Threshold)
		{
			int l = ByteToAngle_(GValue);
			if (l < 0) l = -l;
			int a = (l - Angle);
			// Folds differences beyond ±180 back onto the short arc: l=350 with Angle=10 gives
			// 340, which becomes 20; l=10 with Angle=350 gives -340, which becomes 20.
			if (a > 180) a = 360 - a;
			else if (a < -180) a = 360 + a;
			else if (a < 0) a = -a;
			return a < Threshold;
		}
		
		/// <summary>
		/// Вычисление ориентации тела
		/// </summary>
		/// <param name="g">Готовые данные</param>
		public static GeneralizedBodyPosition CalculateteBodyPosition(uint g, AccelerometerDetectParameters Params = null)
		{
			// Bits 16–23 are X, bits 8–15 are Y and bits 0–7 are Z, and the top byte is ignored;
			// for example, 0x00405AB4 gives Gx 0x40, Gy 0x5A and Gz 0xB4.
			byte Gx = (byte)((g & 0x00FF0000) >> 16);
			byte Gy = (byte)((g & 0x0000FF00) >> 8);
			byte Gz = (byte)((g & 0x000000FF));
			return CalculateteBodyPosition(Gx, Gy, Gz, Params);
		}

		/// <summary>
		/// Вычисление ориентации тела
		/// </summary>
		public static GeneralizedBodyPosition CalculateteBodyPosition(byte Gx, byte Gy, byte Gz, AccelerometerDetectParameters Params = null)
		{
			if (Params == null)
			{
				if (LocalParams == null) LocalParams = new AccelerometerDetectParameters();
				Params = LocalParams;
			}

			GeneralizedBodyPosition ret = GeneralizedBodyPosition.Undetermined;

			// The head axis decides first: a Y angle near 90 plus correction gives HeadDown, and
			// one near 270 plus correction gives HeadUp.
			if (Directed(Gy, 90 + Params.GYCorr, Params.VerticalThreshold))
				ret = GeneralizedBodyPosition.HeadDown;
			else if (Directed(Gy, 270 + Params.GYCorr, Params.VerticalThreshold))
				ret = GeneralizedBodyPosition.HeadUp;
			else
			{
				// Returned when neither the head test nor any chest test matches at this level; it
				// is replaced below if X or Z matches.
				ret = GeneralizedBodyPosition.UndeterminedHead;

				if (Directed(Gx, 90 + Params.GXCorr, Params.SideThreshold))
					ret = GeneralizedBodyPosition.ChestLeft;
				else if (Directed(Gx, 270 + Params.GXCorr, Params.SideThreshold))
					ret = GeneralizedBodyPosition.ChestRight;
				else
				{
					// Left as the result when Z is also outside FlatThreshold of both targets.
					ret = GeneralizedBodyPosition.UndeterminedChest;

					if (Directed(Gz, 90 + Params.GZCorr, Params.FlatThreshold))
						ret = GeneralizedBodyPosition.ChestUp;
					else if (Directed(Gz, 270 + Params.GZCorr, Params.FlatThreshold))
						ret = GeneralizedBodyPosition.ChestDown;
				}
			}
			return ret;
		}

		/// <summary>
		/// Преобразование к строковому литералу
		/// </summary>
		public static string GetSymbol(GeneralizedBodyPosition bodypos)
		{
			// Gives single-letter codes; NotAvailable gives an empty string, and every value
			// without a case, including the undetermined ones, gives "?".
			switch (bodypos)
			{
				case GeneralizedBodyPosition.HeadUp: return "U";
				case GeneralizedBodyPosition.HeadDown: return "D";
				case GeneralizedBodyPosition.ChestUp: return "S";
				case GeneralizedBodyPosition.ChestDown: return "P";
				case GeneralizedBodyPosition.ChestLeft: return "L";
				case GeneralizedBodyPosition.ChestRight: return "R";
				case GeneralizedBodyPosition.NotAvailable: return "";
				default: return "?";
			}
		}
	}
}
