using System.Diagnostics.Contracts;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;

namespace Ralvidor.Processing
{
	/// <summary>
	/// Base for calculators; keeps its own copy of the parameters so later changes by the caller do
	/// not affect a running calculation.
	/// </summary>
	public class CalculatorBase : SegmentedDataProcessor
	{
		/// <summary>
		/// Активные параметры для обработки.
		/// </summary>
		public CalcParametersBase ActiveParams;

		/// <summary>
		/// Режим обработки значений данных по умолчанию.
		/// </summary>
		private DataValueProcessingMode _DefaultDataValueProcMode = DataValueProcessingMode.DEFAULT;

		/// <summary>
		/// Режим обработки значений данных по умолчанию, возвращает или устанавливает значение.
		/// </summary>
		public DataValueProcessingMode DefaultDataValueProcMode
		{
			get { return _DefaultDataValueProcMode; }
			protected set { _DefaultDataValueProcMode = value; }
		}

		/// <summary>
		/// Вертикальные единицы, возвращает или устанавливает значение.
		/// </summary>
		public MeasureUnits VerticalUnits
		{
			get { return this._VerticalUnits; }
			protected set { this._VerticalUnits = value; }
		}
		private MeasureUnits _VerticalUnits = MeasureUnits.UV;

		/// <summary>
		/// Горизонтальные единицы, возвращает или устанавливает значение.
		/// </summary>
		public MeasureUnits HorizontalUnits
		{
			get { return this._HorizontalUnits; }
			protected set { this._HorizontalUnits = value; }
		}
		private MeasureUnits _HorizontalUnits = MeasureUnits.UV;


		protected virtual void SetMeasureUnits()
		{
			this.DefaultDataValueProcMode = DataValueProcessingMode.DEFAULT;
			this.VerticalUnits = MeasureUnits.UV;
			this.HorizontalUnits = MeasureUnits.UV;
		}


		public CalculatorBase(Session session, CalcParametersBase Params) : base(session)
		{
			// Cloned so this calculator works on a snapshot of the parameters.
			ActiveParams = Params.Clone() as CalcParametersBase;
		}

		public CalculatorBase(Session session) : base(session)
		{
			ActiveParams = null;
		}

		/// <summary>
		/// Действия, выполняемые перед началом обработки сформированных данных.
		/// </summary>
		/// <returns>Возвращает true в случае успешного завершения, иначе false.</returns>
		public override bool CreateProcessData()
		{
			// Default setup: one data source, fixed 1000-sample segments without overlap, and
			// shorter segments allowed, the last one included.
			this.sreader.AddDataSource(null);
			this.SegmentLength = 1000;
			this.SegmentShift = 0;
			this.SegmentVariableLengthEnabled = true;
			this.SegmentVariableLengthLastEnabled = true;

			return true;
		}
	}
}
