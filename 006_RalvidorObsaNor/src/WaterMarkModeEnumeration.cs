using Ralvidor.ObsaNor;

namespace Ralvidor.Parameters
{
	/// <summary>
	/// The watermark modes under the names the plot view reads them by.
	/// </summary>
	public static class WaterMarkModeEnumeration
	{
		public const WaterMarkDrawMode RealTimeMonitoring = WaterMarkDrawMode.Monitoring;
		public const WaterMarkDrawMode Simulation = WaterMarkDrawMode.Simulation;
		public const WaterMarkDrawMode Postprocessing = WaterMarkDrawMode.BandFilter;
		public const WaterMarkDrawMode RecordError = WaterMarkDrawMode.CardRecordError;
	}
}
