using System.Collections.Generic;
using Ralvidor.Essentials;

namespace Ralvidor.Processing
{
	public class MapCalculator : MapStructureSupport
	{
		public const int ResolutionMax = 200;
		public const int ResolutionMin = 25;

		public int ActiveResolution = 0;



		/// <summary>
		/// Generated N-Channel potential map.
		/// </summary>

		private double[] lpPotentMap;

		/// <summary>
		/// Precision of map calculation
		/// </summary>
		public int ActivePrecision = 0;

		/// <summary>
		/// Reference to internal 3D map object.
		/// </summary>
		private MapField3D map;

		/// <summary>
		/// Sets all calcualtion parameters
		/// </summary>
		/// <param name="CoordList">List of all electrode coordinates that will be a basis for calculation.</param>
		/// <param name="ShrinkFactor">Shrink factor for coordinates</param>
		/// <param name="Resolution">Map resolution (number of pixels per interpolation grid edge)</param>
		/// <param name="Precision">Map precision (0...3).</param>
		/// <returns></returns>
		public override bool AssignParameters(List<Coordinate> CoordList, double ShrinkFactor, int Resolution, int Precision)
		{
			errorCode = Essentials.MapErrorCode.OK;

			ActiveResolution = Resolution;

			if (ActiveResolution > ResolutionMax)
			{
				errorCode = Essentials.MapErrorCode.InvalidParameters;
				return false;
			}

			ActivePrecision = Precision;
			// Only precisions 0 to 3 are accepted.
			if ((ActivePrecision < 0) || (ActivePrecision > 3))
			{
				errorCode = Essentials.MapErrorCode.InvalidParameters;
				return false;
			}
			return base.AssignParameters(CoordList, ShrinkFactor, Resolution, Precision);
		}

		/// <summary>
		/// Fully recalculates map.
		/// </summary>
		public override void Recalculate()
		{
			errorCode = Essentials.MapErrorCode.Unfinished;
			// The map is square: Resolution × Resolution cells.
			lpPotentMap = new double[ActiveResolution * ActiveResolution];

			map = new MapField3D();
			try
			{
				int num_args = ActiveCoordList_.Count;
				var coord = new MapFieldBase.SPHERECOORD[num_args];
				for (int k = 0; k < num_args; k++)
				{
					coord[k].phi = ActiveCoordList_[k].Phi;
					coord[k].theta = ActiveCoordList_[k].Theta;
				}
				map.InitParameters(ActivePrecision, ActiveResolution, ActiveElectrodeShrinkFactor, num_args, ref coord);
				errorCode = Essentials.MapErrorCode.OK;
			}
			catch
			{
				errorCode = Essentials.MapErrorCode.PolynomError;
			}
		}

		/// <summary>
		/// Build or rebuild map color data
		/// </summary>
		/// <param name="fTargetData"></param>
		/// <param name="fElectrodeValue"></param>
		/// <returns></returns>
		public bool Charge(double[] fTargetData, double[] fElectrodeValue)
		{
			bool ret = false;
			if (fTargetData == null) return false;
			if (fElectrodeValue == null) return false;
			if (ErrorCode == Essentials.MapErrorCode.OK)
			{
				map.PotentialMap(fTargetData, fElectrodeValue);
				ret = true;
			}
			return ret;
		}
	}
}
