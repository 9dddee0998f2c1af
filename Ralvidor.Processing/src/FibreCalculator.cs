/*
 * Base for calculators that keep their results in an array of fibres, one set of fractions per
 * channel or channel pair. CreateFibres builds the array for a channel count and mode and gives it
 * the session's sampling frequency. The default CreateProcessData sets fixed defaults and applies
 * them only to fibres that already exist. The default segment handler does nothing.
 */
using System;

using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;

namespace Ralvidor.Processing
{
	/// <summary>
	/// Этот абстрактный класс является базовым для калькуляторов, хранящих результаты в фибрах.
	/// </summary>
	public abstract class FibreCalculator : CalculatorBase
	{
		public FibreArrayMode ArrayMode;
		public int FibreResolution;
		public int FibreFractions;
		public int FibreSplit;

		public FibreArray Fibres;

		/// <summary>
		/// Points per millisecond or other unit along a fibre; derived classes change it through
		/// the protected setter.
		/// </summary>
		private double _DataDensityFactor = 1.0;

		public FibreCalculator(Session session, CalcParametersBase Params) : base(session, Params) {}

		public double OverallDataDensityFactor
		{
			get { return _DataDensityFactor; }
			protected set { _DataDensityFactor = value; }
		}

		public void CreateFibres(int ChannelCount, FibreArrayMode Mode)
		{
			ArrayMode = Mode;
			Fibres = new FibreArray(ChannelCount, Mode);
			Fibres.SamplingFrequency = session.Parameters.MasterSamplingFrequency;
		}

		/// <summary>
		/// Defaults are 1000-sample segments, 1024-point fibres and one fraction at density 1.
		/// </summary>
		public override bool CreateProcessData()
		{
			if (ShowMessages) Console.WriteLine("FibreCalc. CreateProcessData.");

			SegmentLength = 1000;
			SegmentShift = 0;

			SegmentVariableLengthEnabled = false;
			SegmentVariableLengthLastEnabled = false;

			FibreResolution = 1024;
			FibreFractions = 1;

			OverallDataDensityFactor = 1;

			// Fibres stays null until CreateFibres is called, so the parameters are applied only
			// when it ran first.
			if (Fibres != null)
			{
				for (int i = 0; i < Fibres.ComplexSize; i++)
				{
					Fibres.SetFibreParameters(i, FibreFractions, FibreResolution, OverallDataDensityFactor, 1000);
				}
			}
			return true;
		}

		public override void DestroyProcessData()
		{
			if (ShowMessages) Console.WriteLine("FibreCalc. DestroyProcessData.");

			base.DestroyProcessData();
		}

		/// <summary>
		/// Accepts every segment without storing anything.
		/// </summary>
		protected override bool ProcessSegment(TickInterval interval)
		{
			return true;
		}
	}
}
