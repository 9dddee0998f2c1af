/*
 * Positions, scales and draws a set of plot elements inside a Windows Forms processing container,
 * each plot holding data layers built from processing links. Transform is the central pass: it
 * validates parameters, binds plots to their individual parameters, rebuilds layers, carves each
 * plot body into button, ruler, description, title and private data bands, derives gains and
 * horizontal stretch, and sets TransformationValid only on completion. Allocate places plots in a
 * grid or line, PreRender draws ruler bitmaps that DrawElement copies beside each plot's data.
 * Mouse handlers track a captured plot through the slice's capture fields and show read-out values
 * in a tooltip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using Ralvidor.CommonData;
using CommonProc = Ralvidor.CommonData.CommonProc;
using VisualFactorType = Ralvidor.CommonData.AppearanceParameter;
using Ralvidor.Essentials;
using Ralvidor.Media;
using Ralvidor.Parameters;
using Ralvidor.Win32API;
namespace Ralvidor.EEG9
{
	/// <summary>
	/// Keeps layout results on the slices rather than on itself: Transform writes rectangles, zoom
	/// and stretch into the active sub view parameters, and the render, mouse and export methods
	/// read them back from there.
	/// </summary>
	class PlotContainer : GraphicProcessingContainer
	{

		#region 定义

		/// <summary>
		/// One ruler object for the whole container: PreRender disposes and recreates its brushes
		/// and pen, and its horizontal bitmap is shared by every plot, while vertical ruler bitmaps
		/// live on each plot's individual parameters.
		/// </summary>
		PlotRuler ruler = new PlotRuler();
		public bool TitlesEnabled;

		/// <summary>
		/// Gets the appear par.
		/// </summary>
		public AppearanceParametersPlots AppearPar { get; private set; }


		/// <summary>
		/// Sets AppearPar.
		/// </summary>
		/// <param name="AppearPar">Appearance parameters.</param>
		public void SetAppearanceParams(AppearanceParametersPlots AppearPar)
		{
			// The typed copy is kept here because layers, rulers and fonts need the plot-specific
			// members; the base receives the same object.
			this.AppearPar = AppearPar;
			base.SetAppearanceParams(AppearPar);
		}
		#endregion
		/// <summary>
		/// GainCorrectionGap is both the 5% headroom used when fitting gain and the per-step
		/// vertical factor; HScaleCorrectionGap is the horizontal step and the overrun headroom
		/// used when fitting the horizontal scale.
		/// </summary>
		const double
			GainCorrectionGap = 1.05,
			HScaleCorrectionGap = 1.1;

		public PlotContainer(WindowLayoutParameters WindowPar)
			: base(WindowPar)
		{ }

		/// <summary>
		/// Gets the index of the gain.
		/// </summary>
		/// <param name="ViewMode">The view mode.</param>
		/// <param name="SubViewMode">The sub view mode.</param>
		/// <param name="ProcMode">The proc mode.</param>
		/// <param name="NormMode">The norm mode.</param>
		/// <returns>Result Index.</returns>
		private int GetGainIndex(GlobalProcessingViewMode ViewMode,
			GlobalSubViewMode SubViewMode,
			GlobalValueProcessingMode ProcMode,
			NormalizationMode NormMode)
		{
			// case: 0000.0001
			int Index =
				NormMode == NormalizationMode.None
				? 0 : 1;

			// case: 000.0000.0010
			// case: 000.0000.1010
			if (ProcMode == GlobalValueProcessingMode.Pure || ProcMode == GlobalValueProcessingMode.ZPhase)
			{
				// Builds a 4-bit index from independent flags: bit 0 for any normalization, bit 1
				// for Pure or ZPhase values, bit 3 for envelope values, bit 2 for the
				// histogram-line sub view. For example Local normalization with Env values in
				// PlotsHystogammLine gives 1 | 8 | 4 = 13.
				Index |= 2;
			}

			// case: 000.0000.1000			
			if (ProcMode == GlobalValueProcessingMode.Env)
			{
				Index |= 8;
			}
			// case: 0000.0100
			if (SubViewMode == GlobalSubViewMode.PlotsHystogammLine)
			{
				Index |= 4;
			}

			// Keeps the result inside the 0..15 range the four bits can express.
			if (Index >= 16)
				Index = 15;

			return Index;
		}

		/// <summary>
		/// Validates the individual gain.
		/// </summary>
		/// <param name="IndPar">The ind par.</param>
		private void ValidateIndividualGain(IndividualParametersBase IndPar)
		{
			// GainIndex is refreshed from the window's current modes on every validation, before
			// any clamping and whatever the control mode.
			IndPar.GainIndex = GetGainIndex(WindowPar.ViewMode,
				WindowPar.PlotSubViewMode,
				WindowPar.AlternateValueMode,
				WindowPar.ValueNormMode);
			// Only Factor mode is checked here; Interval mode keeps its upper and lower bounds
			// untouched and ValidateGains turns them into a stretch.
			if (IndPar.GainControlMode == VerticalUnitsControlMode.Factor)
			{
				double
					MinValue = 0.0d,
					MaxValue = 1.0d;

				// Picks the allowed GainFactor range for the plot's vertical units; any unit not
				// listed falls to the default range of 1e-6 to 100000.
				switch (IndPar.VerticalUnits)
				{
					case MeasureUnits.MicroVolt:
					case MeasureUnits.mVStd:
					case MeasureUnits.dBE:
					case MeasureUnits.dBSE:
					default:
						MinValue = 1.0E-6;
						MaxValue = 100000.0;
						break;

					case MeasureUnits.microAmper:
					case MeasureUnits.mAmperStd:
						MinValue = 1.0E-6;
						MaxValue = 100000.0;
						break;

					case MeasureUnits.Ohm:
						MinValue = 0.1;
						MaxValue = 500.0;
						break;

					case MeasureUnits.Tesla:
						MinValue = 1.0;
						MaxValue = 5000.0;
						break;

					// nVm/mm (nV*m/mm)
					case MeasureUnits.nVm_mm:
						MinValue = 1e-4;
						MaxValue = 10000.0;
						break;

					// Coherence units
					case MeasureUnits.Coherence:
						// Coherence is the only range with a lower bound of zero, so a zero
						// GainFactor can pass the clamp below only for these units.
						MaxValue = 400.0;
						MinValue = 0.0;
						break;
				}

				// Если еще не разу не устанавливался коэффициент - устанавливаем оптимальный
				if (Double.IsNaN(IndPar.GainFactor))
				{
					// A NaN factor means none was ever set, so FitVerticalScale(null) fits every
					// Factor-mode parameter set of the active sub view. It returns early when the
					// active slice has an error, leaving NaN for the check below.
					FitVerticalScale(null);

					if (IndPar.GainFactor == 0)
					{
						IndPar.GainFactor = 1;
					}

				}

				// NaN or infinite factors fall back to 1 before clamping, so the clamp always
				// works on a finite number.
				if (Double.IsNaN(IndPar.GainFactor) || Double.IsInfinity(IndPar.GainFactor))
				{
					IndPar.GainFactor = 1;
				}

				// Clamps into the unit's range; for Ohm a factor of 1000 becomes 500 and 0.01
				// becomes 0.1.
				if (IndPar.GainFactor < MinValue)
				{
					IndPar.GainFactor = MinValue;
				}

				if (IndPar.GainFactor > MaxValue)
				{
					IndPar.GainFactor = MaxValue;
				}

				return;
			}
		}

		/// <summary>
		/// Validates the gains.
		/// </summary>
		/// <param name="Slice">The slice.</param>
		public void ValidateGains(ProcessContainerSlice Slice)
		{
			// A null slice leaves all gains untouched.
			if (Slice == null) { return; }
			SubViewModeBaseParameters SubPars = Slice.Pars.ActiveSubViewModePars;
			if (SubPars.IndividualParList != null)
			{
				foreach (IndividualParametersBase IndPar in SubPars.IndividualParList)
				{

					// Validation runs first, so the stretch computed below starts from a finite,
					// range-limited factor.
					ValidateIndividualGain(IndPar);

					switch (IndPar.GainControlMode)
					{
						case VerticalUnitsControlMode.Factor:
							{
								if (IndPar.GainFactor != 0)
								{
									// fVertStretch_Factor turns a value into pixels: gain times
									// PrivateZoom, which Transform derives from the current
									// layout, so this must run after the private rectangle is
									// known.
									IndPar.fVertStretch_Factor = IndPar.GainFactor * SubPars.PrivateZoom;
								}
								else
								{
									// After the clamp a zero factor can come only from Coherence
									// units; it falls back to a gain of 1 times PrivateZoom.
									IndPar.fVertStretch_Factor = 1 * SubPars.PrivateZoom;
								}
							}
							break;

						case VerticalUnitsControlMode.Interval:
							{
								// значение высоты показателя = Высота окна / (Макс - Мин)
								double HCov = IndPar.GainUpper - IndPar.GainLower;

								if (HCov != 0)
								{
									// Interval mode maps the span from GainLower to GainUpper onto
									// the private height: with height 200 and bounds -50..50, one
									// unit is 2 pixels.
									IndPar.fVertStretch_Factor =
										SubPars.PrivateRect.Height / 
										(IndPar.GainUpper - IndPar.GainLower);
								}
								else
								{
									// An empty span gives a stretch of 0 instead of dividing by
									// zero.
									IndPar.fVertStretch_Factor = 0;
								}
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Validates the horizontal stretch.
		/// </summary>
		/// <param name="SubPars">The sub pars.</param>
		public void ValidateHorizontalStretch(SubViewModePlotParameters SubPars)
		{
			// Clamps the user scale into its min..max limits before the stretch is derived.
			if (SubPars.HorizontalScaleFactor < SubPars.HorizontalScaleFactorMin)
			{
				SubPars.HorizontalScaleFactor = SubPars.HorizontalScaleFactorMin;
			}

			// МАКС !
			if (SubPars.HorizontalScaleFactor > SubPars.HorizontalScaleFactorMax)
			{
				SubPars.HorizontalScaleFactor = SubPars.HorizontalScaleFactorMax;
			}

			// Effective horizontal stretch is zoom times the clamped scale: Zoom 1.5 and scale 2
			// give 3. UpdateBandPalette and the cursor read-out both use this value.
			SubPars.fHorzStretchFactor = SubPars.Zoom * SubPars.HorizontalScaleFactor;
		}

		/// <summary>
		/// Creates the data layer.
		/// </summary>
		/// <param name="LayerType">Type of the layer.</param>
		/// <param name="Link">The link.</param>
		/// <param name="DataCutIndex">Index of the data cut.</param>
		/// <param name="SlicePar">The slice par.</param>
		/// <returns>New data layer.</returns>
		private DataLayer CreateDataLayer(DataLayerType LayerType, ProcessingLink Link, int DataCutIndex, SliceLayoutPlotParameters SlicePar)
		{
			// Depth 1 and density 1.0 are used when the link has no cut list or the index falls
			// outside it.
			int _DataLayerOsc = 1;
			double DataLayerDataDensityFactor = 1.0;
			if (Link.ActiveDataCutList != null && DataCutIndex >= 0 && DataCutIndex < Link.ActiveDataCutList.Count)
			{
				_DataLayerOsc = Link.ActiveDataCutList[DataCutIndex].DepthResolution;
				DataLayerDataDensityFactor = Link.ActiveDataCutList[DataCutIndex].DataDensityFactor;
			}

			DataLayer NewLayer = null;
			// Only Discrete, Hystogramm and Continuous build a layer; any other type, Trace and
			// None included, leaves NewLayer null and callers then add nothing.
			switch (LayerType)
			{
				case DataLayerType.Discrete:
					NewLayer = new DataLayerDiscrete(LayerType);
					break;

				case DataLayerType.Hystogramm:
					// The histogram layer also receives the column manager that holds the band
					// columns.
					NewLayer = new DataLayerHystogramm(LayerType, ColumnMan);
					break;

				case DataLayerType.Continuous:
					NewLayer = new DataLayerContinuous(LayerType);
					break;
			}

			if (NewLayer != null)
			{
				// Init binds the layer to its link, cut index, depth, density and the slice and
				// appearance parameters.
				NewLayer.Init(Link, DataCutIndex, _DataLayerOsc, DataLayerDataDensityFactor, SlicePar, AppearPar);
			}

			return NewLayer;
		}

		/// <summary>
		/// Updates the data layers.
		/// </summary>
		/// <param name="PlotSlice">The plot slice.</param>
		private void UpdateDataLayers(PlotProcessContainerSlice PlotSlice)
		{
			// The layer mode decides which layer type every plot should carry; the histogram-line
			// view overrides it below.
			ChartLayersMode LayerMode = PlotSlice.Pars.ActiveSubViewModePars.LayerMode;
			if (WindowPar.PlotSubViewMode == GlobalSubViewMode.PlotsHystogammLine)
			{
				// В гистограммах всегда будет бинамический слой
				LayerMode = ChartLayersMode.Dynamic;
			}

			// Single, Dynamic, Steady and Trace map to Discrete, Hystogramm, Continuous and Trace;
			// any other mode stays None, for which no layer is built.
			DataLayerType OwnLayerType = DataLayerType.None;
			switch (LayerMode)
			{
				case ChartLayersMode.Single:
					OwnLayerType = DataLayerType.Discrete;
					break;

				case ChartLayersMode.Dynamic:
					OwnLayerType = DataLayerType.Hystogramm;
					break;

				case ChartLayersMode.Steady:
					OwnLayerType = DataLayerType.Continuous;
					break;

				case ChartLayersMode.Trace:
					OwnLayerType = DataLayerType.Trace;
					break;
			}

			// Unified plots carry one layer per link in every plot; separate plots carry only the
			// layer of their own link.
			if (WindowPar.PlotSubViewMode.IsUnifiedPlots())
			{
				bool _RLRecreateLayers = true;
				// Layers are rebuilt unless some plot already starts with a layer of the wanted
				// type; the scan stops at the first plot with no layers, which forces a rebuild.
				foreach (Plot own in ActiveSlice.ElementList)
				{

					DataLayer l_layer = own.GetLayerByIndex(0);
					if (l_layer == null) { break; }

					if (l_layer.LayerType == OwnLayerType)
					{
						_RLRecreateLayers = false;
						break;
					}
				}

				if (_RLRecreateLayers)
				{
					foreach (Plot plot in PlotSlice.ElementList)
					{

						List<AccessoryButton> _ButtonsList = new List<AccessoryButton>();

						// Old layers are dropped before all links are added again, so layer order
						// follows LinkMan.List order.
						plot.ClearLayers();

						for (int i = 0; i < LinkMan.List.Count; i++)
						{
							ProcessingLink _Link = LinkMan.List[i];

							// Every layer reads the cut at LinkMan.ActiveFibreArrayIndex of its
							// own link.
							DataLayer _Layer = CreateDataLayer(
								OwnLayerType,
								_Link,
								LinkMan.ActiveFibreArrayIndex,
								PlotSlice.Pars
								);

							if (_Layer != null)
							{
								plot.AddLayer(_Layer);

								// The button code carries the link index in its low bits next to
								// the LinkProperty flag; InvokeAccessoryButtonAction masks it back
								// out with 65535 to pick the layer. Link index equals layer index
								// only while every link yields a layer.
								AccessoryButtonAction _DataParAction = AccessoryButtonAction.LinkProperty | (AccessoryButtonAction)i;

								// Добавляем кнопку
								_ButtonsList.Add(new AccessoryButton(_DataParAction, _Link.Name));
							}
						}

						// добавляем кнопки
						plot.AssignButtons(_ButtonsList);
					}
				}
			}
			else // OwnDisplayed
			{
				// реорганизуем слои
				foreach (Plot own in ActiveSlice.ElementList)
				{
					// A plot is rebuilt when it has no link (ProcLinkIndex -1), no first layer, or
					// a first layer of another type.
					bool _ReLayering = true;

					if (own.ProcLinkIndex != -1)
					{
						DataLayer l_layer = own.GetLayerByIndex(0);

						if (l_layer != null)
						{
							if (l_layer.LayerType == OwnLayerType)
							{
								_ReLayering = false;
							}
						}
					}

					if (_ReLayering)
					{
						own.ClearLayers();

						// A plot whose link index is outside LinkMan.List ends with no layers at
						// all after the clear.
						if (LinkMan != null && own.ProcLinkIndex >= 0 && own.ProcLinkIndex < LinkMan.List.Count)
						{
							ProcessingLink _Link = LinkMan.List[own.ProcLinkIndex];

							int _RLOsc = LinkMan.ActiveFibreArrayIndex;

							DataLayer _Layer = CreateDataLayer(OwnLayerType, _Link, _RLOsc, PlotSlice.Pars);

							if (_Layer != null)
							{
								own.AddLayer(_Layer);
							}
						}
					}
				}
			}

			// В случае объединения слоев используим индекс слоя, заданный в Slice.Pars.
			// А в случае разделения слоев просто сбрасываем индекс
			if (WindowPar.PlotSubViewMode.IsUnifiedPlots())
			{
				// The shared active layer index is copied into each plot with enough layers; when
				// it is out of range for one plot it is reset to -1 in the shared parameters, so
				// later plots in the loop keep their own value.
				foreach (Plot plot in PlotSlice.ElementList)
				{
					if (plot.Layers != null)
					{
						if (PlotSlice.Pars.ActiveSubViewModePars.ActiveLayerIndex >= 0 && PlotSlice.Pars.ActiveSubViewModePars.ActiveLayerIndex < plot.Layers.Count)
						{
							plot.ActiveLayerIndex = PlotSlice.Pars.ActiveSubViewModePars.ActiveLayerIndex;
						}
						else
						{
							PlotSlice.Pars.ActiveSubViewModePars.ActiveLayerIndex = -1;
						}
					}
				}
			}
			else
			{
				// В случае разделения слоев просто сбрасываем активный слой
				foreach (Plot plot in PlotSlice.ElementList)
				{
					plot.ActiveLayerIndex = -1;
				}
			}
		}

		/// <summary>
		/// Gets the non linear.
		/// </summary>
		/// <param name="Curve">The curve.</param>
		/// <param name="i">The i.</param>
		/// <param name="Count">The count.</param>
		/// <returns>Result value.</returns>
		public static double GetNonLinear(double Curve, int i, int Count)
		{
			// Maps i in 0..Count onto 1..0 along a curve bent by Curve: with Curve 2 the divider
			// is 4 - 0.5 = 3.5, i = 0 gives (2 / 0.5 - 0.5) / 3.5 = 1, i = Count gives (2 / 4 -
			// 0.5) / 3.5 = 0, and i = Count / 2 gives about 0.111.
			double INV_CURVE = 1.0 / Curve;

			// Curve 1 makes this divider 0 and, through 0 / 0 in double arithmetic, the result NaN
			// for every i; Curve 0 makes INV_CURVE infinite.
			double IntervalDivider = Curve * Curve - INV_CURVE;

			double Result =
				(Curve / (i * IntervalDivider / Count + INV_CURVE) - INV_CURVE)
				/ IntervalDivider;

			return Result;
		}

		/// <summary>
		/// Transform current graphics.
		/// </summary>
		public override void Transform()
		{
			// Cleared first so renderers skip drawing while geometry is half-built; any early
			// return below leaves it false until a later Transform completes.
			TransformationValid = false;

			PlotProcessContainerSlice PlotSlice = (PlotProcessContainerSlice)ActiveSlice;
			// Slice and sub view parameters are both validated before any size is read from them.
			PlotSlice.Pars.Validate();
			SubViewModePlotParameters SubPars = PlotSlice.Pars.ActiveSubViewModePars;
			SubPars.Validate();

			// Минимальные расстояния, в пределах которых не может быть совершен рассчет
			int Left = 2, Right = 2, Top = 2, Bottom = 2;

			// Band maps get the tall Wide cell, and the Hystogramm sub view uses the Palette
			// layout sized from the window instead of a fixed base cell.
			ChartProportionMode ProportionModeEffect = ChartProportionMode.None;
			if (SubPars.SubViewMode == GlobalSubViewMode.PlotsFrequenceBandMap)
			{
				ProportionModeEffect = ChartProportionMode.Wide;
			}
			else if (SubPars.SubViewMode == GlobalSubViewMode.Hystogramm)
			{
				ProportionModeEffect = ChartProportionMode.Palette;
			}

			if (ProportionModeEffect == ChartProportionMode.Palette)
			{
				Top = 0;
				Left = 0;
				Right = 0;
				Bottom = 5;
				// The palette body follows the client area less scaled chrome, capped at 1000 by
				// 500; below 20 pixels in either direction Transform stops with
				// TransformationValid still false.
				int _LWidth = ClientRectangle.Width - SizingAndSpacing.ScaledPixels(27);
				int _LHeight = ClientRectangle.Height - SizingAndSpacing.ScaledPixels(22);

				if (_LWidth > 1000)
				{
					_LWidth = 1000;
				}
				if (_LWidth < 20)
				{
					return;
				}
				if (_LHeight > 500)
				{
					_LHeight = 500;
				}
				if (_LHeight < 20)
				{
					return;
				}

				float fBaseHeight = 90;
				float fBaseWidth = _LWidth;
				float fLBodyHeight = _LHeight;
				if (fBaseWidth <= 0.0) { fBaseWidth = 1.0F; }
				if (fLBodyHeight <= 0.0) { fLBodyHeight = 1.0F; }

				SubPars.ElementBodySize = new SizeF(fBaseWidth, fLBodyHeight);

				// The base width is the body divided by zoom, so ElementSizeBase times Zoom gives
				// back the body width the window allows.
				float fLBaseWidth = (float)fBaseWidth / (float)ActiveSlice.Pars.ActiveSubViewModePars.Zoom;

				SubPars.ElementSizeBase = new SizeF(fLBaseWidth, fBaseHeight);
			}
			else
			{
				// Magnified views drop the proportion effect and use the default 129 by 90 cell.
				if (SubPars.MagnifyDepth > 0)
				{
					ProportionModeEffect = ChartProportionMode.None;
				}

				float fBaseWidth = 129;
				float fBaseHeight = 90;
				switch (ProportionModeEffect)
				{
					case ChartProportionMode.None:
						fBaseWidth = 129;
						fBaseHeight = 90;
						break;
					case ChartProportionMode.Wide:
						fBaseWidth = 129;
						fBaseHeight = 180;
						break;
					case ChartProportionMode.Fat:
						fBaseWidth = (float)129 * 2;
						fBaseHeight = (float)90;
						break;
					default:
						break;
				}

				SubPars.ElementSizeBase = new SizeF(fBaseWidth, fBaseHeight);

				// The body scales the base cell by zoom: Zoom 2 on a 129 by 90 cell gives 258 by
				// 180.
				float fBodyWidth = (float)fBaseWidth * (float)ActiveSlice.Pars.ActiveSubViewModePars.Zoom;
				float fBodyHeight = (float)fBaseHeight * (float)ActiveSlice.Pars.ActiveSubViewModePars.Zoom;
				if (fBodyWidth <= 0.0) { fBodyWidth = 1.0F; }
				if (fBodyHeight <= 0.0) { fBodyHeight = 1.0F; }

				SubPars.ElementBodySize = new SizeF(fBodyWidth, fBodyHeight);
			}

			// Graphics are captured for text measurement and released once the layout is done,
			// before gains are validated.
			CaptureGraphics();

			// Определяем размер символов
			AppearPar.ScaleFont = new Font(AppearPar.ScaleFontName, (float)AppearPar.ScaleFontSize);
			// The size of one "o" in each font gives the character cell used to size rulers and
			// bands; the scale cell is rounded down and then grown by one pixel.
			SizeF SymbolSizeF = ActiveGraphics.MeasureString("o", AppearPar.ScaleFont); // 24 x 8
			ActiveSlice.Pars.ScaleSymbolHeight = CommonProc.FloorDown(SymbolSizeF.Height) + 1;
			ActiveSlice.Pars.ScaleSymbolWidth = CommonProc.FloorDown(SymbolSizeF.Width) + 1;

			AppearPar.TitleFont = new Font(AppearPar.TitleFontName, (float)AppearPar.TitleFontSize);
			SymbolSizeF = ActiveGraphics.MeasureString("o", AppearPar.TitleFont); // 24 x 8
			// The title height is only rounded down, without the extra pixel.
			ActiveSlice.Pars.TitleSymbolHeight = CommonProc.FloorDown(SymbolSizeF.Height);

			AppearPar.BigFont = new Font(AppearPar.BigFontName, (float)AppearPar.BigFontSize);

			// After the big font is measured, the body is inset by the 2-pixel margins scaled by
			// zoom: a 258 by 180 body at Zoom 2 gives Rect (4, 4, 250, 172), the area every band
			// is carved from.
			SymbolSizeF = ActiveGraphics.MeasureString("o", AppearPar.BigFont); // 24 x 8


			// рассчитываем размеры
			RectangleF Rect = new RectangleF(
				(float)((float)Left * ActiveSlice.Pars.ActiveSubViewModePars.Zoom),
				(float)((float)Top * ActiveSlice.Pars.ActiveSubViewModePars.Zoom),
				(float)(SubPars.ElementBodySize.Width - (float)(Left + Right) * ActiveSlice.Pars.ActiveSubViewModePars.Zoom),
				(float)(SubPars.ElementBodySize.Height - (float)(Top + Bottom) * ActiveSlice.Pars.ActiveSubViewModePars.Zoom)
				);

			// Настройки всех графиков
			foreach (Plot l_plot in ActiveSlice.ElementList)
			{
				// Each plot is bound to the parameter set keyed by its link's IndividualityID; a
				// plot without a valid link uses ID 0.
				uint _IndividualityID = 0;

				if (LinkMan != null && l_plot.ProcLinkIndex >= 0 && l_plot.ProcLinkIndex < LinkMan.List.Count)
				{
					_IndividualityID = LinkMan.List[l_plot.ProcLinkIndex].IndividualityID;
				}

				IndividualParametersPlot l_IndPar =
					SubPars.GetIndividualParameters(_IndividualityID) as IndividualParametersPlot;

				// Vertical units always follow the window setting, overriding whatever the
				// parameter set held.
				l_IndPar.VerticalUnits = WindowPar.VerticalUnits;

				l_plot.SetSubViewModeParams(SubPars);
				l_plot.SetIndividualParams(l_IndPar);

				l_plot.SetAppearanceParams(AppearPar);
			}

			// Настройки плотов
			SubPars.CheckActiveIndividualParameters(true);


			// Each parameter set checks its gradient scale against the program's list, given the
			// configured default file name; the layers are rebuilt right after, so buttons exist
			// before they are measured.
			if (SubPars.IndividualParList != null)
			{
				foreach (IndividualParametersBase ind in SubPars.IndividualParList)
				{
					ind.ValidateGradientScale(Program.GradientScaleList, Config.Data.ProcAppearPar.DefaultScaleCompactFileName);
				}
			}
			// слои
			UpdateDataLayers(ActiveSlice as PlotProcessContainerSlice);

			// Дальше геометрия:
			float CaptureLeft = Rect.Left; float CaptureRight = Rect.Right; float CaptureTop = Rect.Top; float CaptureBottom = Rect.Bottom;

			// Tic length 5 feeds the ruler sizes below. From here the capture edges, starting at
			// Rect, lose one band per section in a fixed order: buttons and vertical ruler from
			// the sides, then description, title and horizontal ruler from top or bottom; what is
			// left becomes PrivateRect.
			ActiveSlice.Pars.PlotScaleTicLength = 5;

			// Настройки отступа
			SubPars.MarginMode = SectionLayoutMode.None;
			SubPars.MarginRect = Rectangle.Empty;

			if (SubPars.MarginMode != SectionLayoutMode.None)
			{
				int MarginSpace = 4;
				int MarginWidth = 40;
				if (Rect.Width > MarginWidth)
				{
					SubPars.MarginRect = new System.Drawing.Rectangle(
						CommonProc.FloorDown(CaptureLeft + MarginSpace),
						CommonProc.FloorDown(CaptureTop),
						CommonProc.FloorDown(MarginWidth),
						CommonProc.FloorDown(CaptureBottom - CaptureTop));

					if (SubPars.MarginMode == SectionLayoutMode.Right)
					{
						CaptureRight -= (MarginWidth + MarginSpace);
						SubPars.MarginRect.X = CommonProc.FloorDown(CaptureRight);
					}
					else
					{
						CaptureLeft += (MarginWidth + MarginSpace);
					}
				}
			}

			// Each side carve is followed by a floor of zero on CaptureRight so a narrow cell
			// cannot leave a negative edge.
			if (CaptureRight < 0)
				CaptureRight = 0;


			// Вычисляем ширину кнопок
			SectionLayoutMode BtnLayoutMode = SubPars.ButtonSectionMode;
			int ButtonWidth = 0, ButtonHeight = 0;

			// The button column width is the widest title across all plots, measured in the scale
			// font and rounded up, capped at 50; the break ends only the current plot's list.
			if (BtnLayoutMode != SectionLayoutMode.None)
			{

				const int ButtonWidthMax = 50;


				// Получаем ширину самой широкой кнопки
				foreach (Plot _plot in ActiveSlice.ElementList)
				{
					if (_plot.BtnList != null)
					{
						foreach (AccessoryButton _Btn in _plot.BtnList)
						{
							SizeF BtnRect = ActiveGraphics.MeasureString(_Btn.Title, AppearPar.ScaleFont);

							if (BtnRect.Width > ButtonWidth)
							{
								ButtonWidth = CommonProc.CeilUp(BtnRect.Width);
							}

							if (BtnRect.Height > ButtonHeight)
							{
								ButtonHeight = CommonProc.CeilUp(BtnRect.Height);
							}

							if (ButtonWidth >= ButtonWidthMax)
							{
								ButtonWidth = ButtonWidthMax;
								break;
							}
						}
					}
				}
			}

			// With no buttons, or only empty titles, the width stays 0 and the column is dropped.
			if (ButtonWidth == 0)
			{
				BtnLayoutMode = SectionLayoutMode.None;
			}

			SubPars.ButtonsRect = Rectangle.Empty;
			if (BtnLayoutMode != SectionLayoutMode.None)
			{
				SubPars.ButtonHeight = ButtonHeight;
				// The column is 10 pixels wider than the widest title and is placed only when Rect
				// is wider than that; its side comes from ButtonSectionMode.
				int l_BorderW = ButtonWidth + 10;
				if (Rect.Width > l_BorderW)
				{
					SubPars.ButtonsRect = new System.Drawing.Rectangle(
						CommonProc.FloorDown(CaptureLeft),
						CommonProc.FloorDown(CaptureTop),
						l_BorderW,
						CommonProc.FloorDown(CaptureBottom - CaptureTop));

					if (SubPars.ButtonSectionMode == SectionLayoutMode.Right)
					{
						CaptureRight -= l_BorderW;
						SubPars.ButtonsRect.X = CommonProc.FloorDown(CaptureRight);
					}
					else
					{
						CaptureLeft += l_BorderW;
					}
				}
			}

			if (CaptureRight < 0)
				CaptureRight = 0;


			// Вычисляем размеры линейки вертикального масштаба
			SubPars.VRulerRect = Rectangle.Empty;
			if (SubPars.VerticalRulerMode != SectionLayoutMode.None)
			{
				// The vertical ruler is four scale characters plus the tic length and one pixel:
				// an 8-pixel character gives 32 + 5 + 1 = 38.
				int _PlotRuleW = CommonProc.CeilUp(
					ActiveSlice.Pars.ScaleSymbolWidth * 4 +
					ActiveSlice.Pars.PlotScaleTicLength + 1);

				if (Rect.Width > _PlotRuleW)
				{
					int RatioHeight = CommonProc.FloorDown(Rect.Height);

					SubPars.VRulerRect = new System.Drawing.Rectangle(
						CommonProc.FloorDown(CaptureLeft),
						CommonProc.FloorDown(CaptureTop),
						_PlotRuleW,
						CommonProc.FloorDown(CaptureBottom - CaptureTop)
						);

					// A right-side ruler is pulled in from CaptureRight and moved to the new edge;
					// a left one pushes CaptureLeft inward.
					if (SubPars.VerticalRulerMode == SectionLayoutMode.Right)
					{
						CaptureRight -= _PlotRuleW;
						SubPars.VRulerRect.X = CommonProc.FloorDown(CaptureRight);
					}
					else
					{
						CaptureLeft += _PlotRuleW;
					}
				}
			}

			if (CaptureRight < 0)
				CaptureRight = 0;


			// Панель описания графика
			SubPars.DescriptionRect = Rectangle.Empty;
			if (SubPars.DescriptionMode != SectionLayoutMode.None)
			{
				// поскольку это не "настоящая линейка", то все рассчитываем как будто бы
				// SubPars.VerticalRulerMode == SectionLayoutMode.None
				int RatioWidth = CommonProc.FloorDown(Rect.Width);
				// One scale character tall, spanning the width left after the side bands were
				// removed.
				int RatioHeight = ActiveSlice.Pars.ScaleSymbolHeight;

				SubPars.DescriptionRect = new System.Drawing.Rectangle(
					CommonProc.FloorDown(CaptureLeft),
					CommonProc.FloorDown(CaptureTop),
					CommonProc.FloorDown(CaptureRight - CaptureLeft),
					RatioHeight
					);

				// Bottom placement raises CaptureBottom and puts the band at the new bottom;
				// otherwise the band takes the top and CaptureTop moves down.
				if (SubPars.DescriptionMode == SectionLayoutMode.Bottom)
				{
					CaptureBottom -= RatioHeight;
					SubPars.DescriptionRect.Y = CommonProc.FloorDown(CaptureBottom);
				}
				else
				{
					CaptureTop += RatioHeight;
				}
			}

			if (CaptureBottom < 0)
				CaptureBottom = 0;

			// Панель заголовка графика
			SubPars.TitleRect = Rectangle.Empty;
			if (SubPars.TitleMode != SectionLayoutMode.None)
			{
				// поскольку это не "настоящая линейка", то все рассчитываем как будто бы
				// SubPars.VerticalRulerMode == SectionLayoutMode.None
				int RatioWidth = CommonProc.FloorDown(Rect.Width);
				// The title band uses the title character height.
				float RatioHeight = ActiveSlice.Pars.TitleSymbolHeight;

				SubPars.TitleRect = new System.Drawing.Rectangle(
					CommonProc.FloorDown(CaptureLeft),
					CommonProc.FloorDown(CaptureTop),
					CommonProc.FloorDown(CaptureRight - CaptureLeft),
					CommonProc.FloorDown(RatioHeight)
					);


				if (SubPars.TitleMode == SectionLayoutMode.Bottom)
				{
					CaptureBottom -= RatioHeight;
					SubPars.TitleRect.Y = CommonProc.FloorDown(CaptureBottom);
				}
				else
				{
					CaptureTop += RatioHeight;
				}
			}

			if (CaptureBottom < 0)
				CaptureBottom = 0;

			// Вычисляем размеры линейки горизонтального масштаба
			int _OwnHRelocW = 0;
			SubPars.HRulerRect = Rectangle.Empty;
			if (SubPars.HorizontalRulerMode != SectionLayoutMode.None)
			{
				int RatioWidth = CommonProc.FloorDown(Rect.Width);
				// SymHeight is a quarter of a scale character width plus one, in integer division:
				// width 8 gives 3. When ZeroDataIndex is 0 the ruler starts that far left of the
				// data area, and it is always that much wider.
				int SymHeight = ActiveSlice.Pars.ScaleSymbolWidth / 4 + 1;
				if (ActiveSlice.Pars.ZeroDataIndex == 0)
				{
					_OwnHRelocW = SymHeight;
				}
				// Height covers one scale character, the tic and two pixels.
				float RatioHeight =
					ActiveSlice.Pars.ScaleSymbolHeight +
					ActiveSlice.Pars.PlotScaleTicLength + 2;

				SubPars.HRulerRect = new System.Drawing.Rectangle(
					CommonProc.FloorDown(CaptureLeft - _OwnHRelocW),
					CommonProc.FloorDown(CaptureTop),
					CommonProc.FloorDown(CaptureRight - CaptureLeft + SymHeight),
					CommonProc.FloorDown(RatioHeight)
					);

				if (SubPars.HorizontalRulerMode == SectionLayoutMode.Bottom)
				{
					CaptureBottom -= RatioHeight;
					SubPars.HRulerRect.Y = CommonProc.FloorDown(CaptureBottom);
				}
				else
				{
					CaptureTop += RatioHeight;
				}
			}

			if (CaptureBottom < 0)
				CaptureBottom = 0;

			SubPars.PrivateRect = Rectangle.Empty;

			float NewWidth = (CaptureRight - CaptureLeft),
				NewHeight = (CaptureBottom - CaptureTop);

			// The private area is never smaller than 1 by 1, so later divisions by its height or
			// width see a positive size.
			if (NewWidth < 1) { NewWidth = 1; }
			if (NewHeight < 1) { NewHeight = 1; }

			SubPars.PrivateRect = new RectangleF(CaptureLeft,
				CaptureTop,
				NewWidth,
				NewHeight
				);


			#region Выравнивание линейки горизонтального масштаба под приватные размеры
			// Выравнивание линейки горизонтального масштаба под фактический приватный размер
			if (SubPars.HRulerRect != Rectangle.Empty)
			{
				// The ruler's Y ends as the floored private top plus floored height, so it sits
				// directly under the data area; a title band is then moved to start at the ruler's
				// bottom.
				SubPars.HRulerRect.Y = CommonProc.CeilUp(SubPars.PrivateRect.Bottom);

				SubPars.HRulerRect.Y = CommonProc.FloorDown(SubPars.PrivateRect.Top) + CommonProc.FloorDown(SubPars.PrivateRect.Height);

				if (SubPars.TitleRect != Rectangle.Empty)
				{
					SubPars.TitleRect.Y = SubPars.HRulerRect.Bottom;
				}
			}
			#endregion

			// The vertical ruler counts from the private area's top, as the plots' data do (else its
			// numbers stand the title's band above it higher than the values drawn).
			if (SubPars.VRulerRect != Rectangle.Empty)
			{
				// Height shrinks by the distance moved: ruler Y 4 and private top 20 take 16 off
				// the height and keep the bottom edge where it was.
				SubPars.VRulerRect.Height -= CommonProc.FloorDown(SubPars.PrivateRect.Top) - SubPars.VRulerRect.Y;
				SubPars.VRulerRect.Y = CommonProc.FloorDown(SubPars.PrivateRect.Top);
			}

			// Для "отзынки" смены размера график замораживаем внутренние размеры графика
			float HeightCov = SubPars.ElementSizeBase.Height - (float)Top - (float)Bottom;

			// PrivateZoom compares the private height with the unzoomed base cell; HeightCov is
			// base height less margins (90 - 4 = 86). At Zoom 1, NewZoom equals NewHeight and
			// PrivateZoom is 1; at Zoom 2 with NewHeight 150, NewZoom is 86 - 172 + 150 = 64 and
			// PrivateZoom about 2.34. Values under 1 are raised to 1.
			float NewZoom = HeightCov -
				(float)(HeightCov * ActiveSlice.Pars.ActiveSubViewModePars.Zoom)
				+ NewHeight;
			if (NewZoom < 1)
			{
				NewZoom = 1;
			}

			SubPars.PrivateZoom = NewHeight / NewZoom;

			// The stretch, gains and palette below depend on PrivateRect and PrivateZoom, so they
			// must come after this layout step.
			ReleaseGraphics();

			ValidateHorizontalStretch(SubPars);
			ValidateGains(ActiveSlice);

			// One palette entry per horizontal pixel of the private area, plus one.
			int PalWidth = (CommonProc.FloorDown(SubPars.PrivateRect.Width) + 1);

			UpdateBandPalette(PlotSlice, PalWidth);

			// Заполняем Plots

			foreach (Plot l_plot in ActiveSlice.ElementList)
			{
				// Вертикальное положение оси нуля
				double AxisYLevel = 0;
				// Максимальная высота оси нуля
				double AxisYMaxH = SubPars.PrivateRect.Height;
				// Balanced layers in overlaid plots share a zero line at half the private height.
				double AxisYRootH = SubPars.PrivateRect.Height / 2.0;

				int LayersCount = l_plot.Layers.Count;

				// A sign of 0 means no preference: spectra (ZeroDataIndex 0) put the axis at the
				// left, other data centre it.
				PlotDataSign PreferredAxisXSign = l_plot.IndPars.PrefferedHDataSign;
				if (PreferredAxisXSign == 0)
				{
					if (ActiveSlice.Pars.ZeroDataIndex == 0)
					{
						PreferredAxisXSign = PlotDataSign.Left;
					}
					else
					{
						PreferredAxisXSign = PlotDataSign.Balanced;
					}
				}

				double AxisXLevel = 0;
				// Left puts the vertical axis at x 0 and shifts the ruler by the horizontal
				// ruler's overhang; Balanced centres both; other signs leave the axis at 0 and the
				// shift as it was. The shift is in the shared SubPars, so the last plot's choice
				// remains.
				switch (PreferredAxisXSign)
				{
					case PlotDataSign.Left:
						AxisXLevel = 0;
						SubPars.AxisVerticalRulerXShift = _OwnHRelocW;
						break;
					case PlotDataSign.Balanced:
						AxisXLevel = SubPars.PrivateRect.Width / 2;
						SubPars.AxisVerticalRulerXShift = AxisXLevel;
						break;
				}

				PlotDataSign PreferredAxisYSign = l_plot.IndPars.PrefferedVDataSign;

				// With no preference the zero line is centred when negative data is present
				// globally, else kept at the bottom.
				if (PreferredAxisYSign == 0)
				{
					if (PlotSlice.Pars.GlobalNegativePresent)
					{
						PreferredAxisYSign = PlotDataSign.Balanced;
					}
					else
					{
						PreferredAxisYSign = PlotDataSign.Left;
					}
				}

				// AxisHorizontalY starts at the full height, the bottom, and moves to mid-height
				// for Balanced.
				double AxisHZLevel = NewHeight;
				switch (PreferredAxisYSign)
				{
					case PlotDataSign.Left:
						break;
					case PlotDataSign.Balanced:
						AxisHZLevel = SubPars.PrivateRect.Height / 2;
						break;
				}

				// Only band maps stack layers in separate horizontal strips.
				SubPars.RegularArrangement = WindowPar.PlotSubViewMode == GlobalSubViewMode.PlotsFrequenceBandMap;

				l_plot.IndPars.ResultVDataSign = PreferredAxisYSign;
				l_plot.IndPars.ResultHDataSign = PreferredAxisXSign;
				// Strip height per layer; with no layers this double division gives infinity and
				// the loop below does nothing.
				l_plot.IndPars.LayerHeight = SubPars.PrivateRect.Height / LayersCount;
				double CovAxisYTop = AxisYLevel;
				for (int i = 0; i < l_plot.Layers.Count; i++)
				{

					DataLayer l_layer = l_plot.Layers[i];

					if (SubPars.RegularArrangement)
					{
						// Strip i runs from the previous strip's bottom to (i + 1) * H / n: H 300
						// and 3 layers give 0-100, 100-200 and 200-300, with Balanced zero lines
						// at 50, 150 and 250.
						double l_l_bottom = ((double)
							(i + 1) * (double)SubPars.PrivateRect.Height / (double)LayersCount);

						l_layer.fTop = CovAxisYTop;
						l_layer.fBottom = l_l_bottom;

						switch (l_plot.IndPars.ResultVDataSign)
						{
							case PlotDataSign.Left:
								l_layer.fZeroYLevel = l_layer.fBottom;
								break;
							case PlotDataSign.Right:
								l_layer.fZeroYLevel = l_layer.fTop;
								break;
							case PlotDataSign.Balanced:
							default:
								l_layer.fZeroYLevel = (l_layer.fBottom + l_layer.fTop) / 2;
								break;
						}
						CovAxisYTop = l_layer.fBottom;
					}
					else
					{
						// Overlaid layers all span the full private height and share one zero
						// line.
						l_layer.fTop = AxisYLevel;
						l_layer.fBottom = AxisYMaxH;

						switch (l_plot.IndPars.ResultVDataSign)
						{
							case PlotDataSign.Left:
								l_layer.fZeroYLevel = l_layer.fBottom;
								break;
							case PlotDataSign.Right:
								l_layer.fZeroYLevel = l_layer.fTop;
								break;
							case PlotDataSign.Balanced:
							default:
								l_layer.fZeroYLevel = AxisYRootH;
								break;
						}

						// Overlaid plots take their title from their link's name.
						if (l_plot.ProcLinkIndex >= 0 && l_plot.ProcLinkIndex < LinkMan.List.Count)
						{
							l_plot.Title = LinkMan.List[l_plot.ProcLinkIndex].Name;
						}
					}

					// Each layer's horizontal zero follows the plot's vertical axis position.
					l_layer.fZeroXLevel = AxisXLevel;
				}
				l_plot.IndPars.AxisHorizontalY = AxisHZLevel;
				l_plot.IndPars.AxisVerticalX = AxisXLevel;

			}

			// Трансформация
			foreach (Plot l_plot in ActiveSlice.ElementList)
			{
				// Plots transform only after all layer positions and axes are set.
				l_plot.Transform();
			}

			// Нормализация значения

			foreach (Plot __Plot in ActiveSlice.ElementList)
			{

				// Start values are inverted extremes so any cut narrows them; with no valid cut
				// they stay MaxValue and MinValue.
				double _ValueMin = double.MaxValue, _ValueMax = double.MinValue;
				foreach (var __Layer in __Plot.Layers)
				{
					if (__Layer.ProcLink != null && __Layer.ProcLink.ActiveDataCutList != null && __Layer.DataCutIndex >= 0 && __Layer.DataCutIndex < __Layer.ProcLink.ActiveDataCutList.Count)
					{
						DataCut __DataCut = __Layer.ProcLink.ActiveDataCutList[__Layer.DataCutIndex];
						CommonProc.CheckMin(__DataCut.LocalValueMin, ref _ValueMin);
						CommonProc.CheckMax(__DataCut.LocalValueMax, ref _ValueMax);
					}
				}
				// Local uses the plot's own layers, Global the link manager's totals over the
				// active cuts, anything else the fixed range -100..100.
				switch (SubPars.NormMode)
				{
					case NormalizationMode.Local:
						__Plot.NormalizationValueMin = _ValueMin;
						__Plot.NormalizationValueMax = _ValueMax;
						break;

					case NormalizationMode.Global:
						__Plot.NormalizationValueMin = LinkMan.OverallActiveCutValueMin;
						__Plot.NormalizationValueMax = LinkMan.OverallActiveCutValueMax;
						break;

					default:
						// Используем предустановленную нормализацию
						__Plot.NormalizationValueMin = -100.0;
						__Plot.NormalizationValueMax = 100.0;
						break;
				}

				// Every layer receives its plot's range, so all layers of a plot share one
				// normalization.
				foreach (var __Layer in __Plot.Layers)
				{
					__Layer.NormalizationValueMin = __Plot.NormalizationValueMin;
					__Layer.NormalizationValueMax = __Plot.NormalizationValueMax;
				}
			}

			// Set only here, once layout, gains, palette, layers and normalization are all
			// complete.
			TransformationValid = true;
		}

		public void UpdateBandPalette(PlotProcessContainerSlice PlotSlice, int PaletteWidth)
		{
			// Zero or negative widths leave the palette as it was.
			if (PaletteWidth <= 0)
			{
			    return;
			}

			bool _recreateArray = true;
			// The array is reused when its length already matches, and is then fully repainted.
			if (PlotSlice.Pars.BandPalette != null && PlotSlice.Pars.BandPalette.Length == PaletteWidth)
			{
				_recreateArray = false;
			}

			if (_recreateArray)
			{
				PlotSlice.Pars.BandPalette = new System.Drawing.Color[PaletteWidth];
			}

			// Заполняем палитру цветом "вне"
			for (int i = 0; i < PlotSlice.Pars.BandPalette.Length; i++)
			{
				PlotSlice.Pars.BandPalette[i] = PlotSlice.Pars.ZeroColor;
			}

			//Если спектры, то заполним палитру цветами из ColumnBand
			if (PlotSlice.Pars.ZeroDataIndex == 0 && ColumnMan != null)
			{
				foreach (ProcessingColumnNumeric proccol in ColumnMan.List)
				{
					ProcessingColumnBand l_ProcCol = proccol as ProcessingColumnBand;
					if (l_ProcCol != null)
					{
						// Only columns with the EnabledChecked state bit set are painted.
						if ((l_ProcCol.EnabledState & ColumnEnabledState.EnabledChecked) != 0)
						{
							// Перекраска ячеек (битмапа) в соответствии с цветами колонок (набор фильтров)
							Color l_Color = l_ProcCol.Color.ToColor();

							// A band covers columns from floor(From × stretch) up to but not
							// including ceil(To × stretch), clipped to the palette: From 8, To 12
							// and stretch 10 paint 80..119. Later bands overwrite overlapping
							// earlier ones.
							int l_Start = CommonProc.FloorDown(l_ProcCol.From * PlotSlice.Pars.ActiveSubViewModePars.fHorzStretchFactor);
							int l_End = CommonProc.CeilUp(l_ProcCol.To * PlotSlice.Pars.ActiveSubViewModePars.fHorzStretchFactor);

							if (l_End > PlotSlice.Pars.BandPalette.Length)
							{
								l_End = PlotSlice.Pars.BandPalette.Length;
							}

							if (l_Start < l_End)
							{
								for (int i = l_Start; i < l_End; i++)
								{
									PlotSlice.Pars.BandPalette[i] = l_Color;
								}
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Checks the errors.
		/// </summary>
		/// <param name="ZeroLinkCount">The zero link count.</param>
		/// <returns>False for fail!</returns>
		public override bool CheckErrors(ref bool ZeroLinkCount)
		{

			// ZeroLinkCount ends holding the value for the last slice checked.
			foreach (ProcessContainerSlice l_slice in Slice_List)
			{
				ZeroLinkCount = (l_slice.VirtualElementListCount == 0);

				l_slice.ErrorCode = EEG9ErrorCode.None;
				// An empty slice is an error only in pairs mode, split into no pairs defined
				// versus pairs defined but none in the base.
				if (LinkMan.PairsModeEnabled)
				{
					if (ZeroLinkCount)
					{
						if (LinkMan.PairsCount == 0)
						{
							l_slice.ErrorCode = EEG9ErrorCode.PairsMode_Absent_Pairs_Definition;
						}
						else
						{
							l_slice.ErrorCode = EEG9ErrorCode.PairsMode_Absent_Pairs_InBase;
						}
					}
				}

				// Check bands for hystogramm view mode
				if (l_slice.ErrorCode == EEG9ErrorCode.None && WindowPar.PlotSubViewMode == GlobalSubViewMode.PlotsHystogammLine)
				{
					// The histogram-line view needs at least one enabled band; this check is
					// skipped when a pairs error is already set.
					if (ColumnMan.BandsEnabledCount == 0)
					{
						l_slice.ErrorCode = EEG9ErrorCode.Signal_Absent_Hysto_Bands_On;
					}
				}

				// An error drops any magnification, and an out-of-range magnified index then
				// resets the magnify depth to 0.
				if (l_slice.ErrorCode != EEG9ErrorCode.None)
				{
					l_slice.Pars.MagnifiedElementIndex = -1;
				}

				if (l_slice.Pars.MagnifiedElementIndex < 0 || l_slice.Pars.MagnifiedElementIndex >= l_slice.VirtualElementListCount)
				{
					if (l_slice.Pars.ActiveSubViewModePars != null)
					{
						l_slice.Pars.ActiveSubViewModePars.MagnifyDepth = 0;
					}
				}
			}

			// Errors are reported through each slice's ErrorCode; the method itself returns true.
			return true;
		}

		private void ResetAllocation()
		{
			// Maximum grid indices of -1 mean no plot placed yet, so the first placed plot sets
			// them.
			GridXMax = -1;
			GridYMax = -1;
			KeepColumnCount = 0;
		}

		/// <summary>
		/// Allocates the specified plot slice
		/// </summary>
		/// <param name="PlotSlice">plot slice</param>
		/// <param name="ChartAllocation">chart location mode</param>
		public void Allocate(PlotProcessContainerSlice PlotSlice, ChartAllocationMode ChartAllocation)
		{
			// Grid bounds are reset before any mode, so maxima from an earlier layout do not carry
			// over; unlisted modes fall back to a single cell.
			ResetAllocation();
			// Здесь обрабатываются чарты
			switch (ChartAllocation)
			{
				case ChartAllocationMode.Grid:
					{
						AllocateInGrid(PlotSlice);
						break;
					}
				case ChartAllocationMode.HorizontalLine:
					{
						AllocateInLine(PlotSlice, true);
						break;
					}
				case ChartAllocationMode.VerticalLine:
					{
						AllocateInLine(PlotSlice, false);
						break;
					}
				case ChartAllocationMode.Singular:
				default:
					{
						AllocateSingular(PlotSlice);
						break;
					}
			}
		}

		private void AllocateInGrid(ProcessContainerSlice Slice)
		{

			// Grid layout uses monopolar links only; with none, plots keep their earlier grid
			// indices.
			List<ProcessingLink> monolist = LinkMan.GetMonoList();

			if (monolist == null)
			{
				return;
			}
			if (monolist.Count == 0)
			{
				return;
			}
			// Установленные флаги Horizontal и Vertical измерений в ProcLinkArray
			uint ArrangementFlags = ProcessingLinkManager.GetMonopolarArrangementFlags(monolist);

			// Flags hold occupied rows in the upper 16 bits and occupied columns in the lower 16;
			// counting the column bits gives KeepColumnCount, at least 1.
			int RowCount = 0;
			for (int i = 0; i < Ralvidor.Essentials.UIDDefaultsEx.ArrangeGrid.Length; i++)
			{
				uint Mask = (uint)(1 << i);
				if ((Mask & (ArrangementFlags >> 16)) > 0)
				{
					// Ряд !!
					RowCount++;
				}
			}

			for (int j = 0; j < Ralvidor.Essentials.UIDDefaultsEx.ArrangeGrid[0].Length; j++)
			{
				uint Mask = (uint)(1 << j);
				if ((Mask & (ArrangementFlags)) > 0)
				{
					// Колонка !!
					KeepColumnCount++;
				}
			}

			if (KeepColumnCount == 0)
				KeepColumnCount = 1;

			foreach (Plot plot in Slice.ElementList)
			{
				// ProcLinkIndex is used directly as a list index here, so every plot needs a valid
				// link.
				ProcessingLink Link = LinkMan.List[plot.ProcLinkIndex];

				// Allocate only Monopolar
				if (Link.Monopolar)
				{
					int l_LinkArrangeY = 0, l_LinkArrangeX = 0;
					Ralvidor.Essentials.UIDDefaultsEx.GetArrangeIndices(
						Link.EndPoint[0].UID,
						ref l_LinkArrangeY, ref l_LinkArrangeX);

					// Мы должны правильно подгонять Х-й индекс (столбец) и Y-й (ряд) 
					plot.GridXIndex = 0;
					plot.GridYIndex = 0;

					// Grid indices skip empty rows and columns: a plot's index is the number of
					// occupied ones before its own. Column flags 1011 in binary with arrange X 3
					// give GridXIndex 2.
					uint ArrangementFlagsV = (uint)(ArrangementFlags >> 16);
					uint ArrangementFlagsH = (uint)(ArrangementFlags & 0x0000ffff);

					for (int i = 0; i < l_LinkArrangeY; i++)
					{
						uint Mask = (uint)(1 << i);
						if ((Mask & ArrangementFlagsV) > 0)
						{
							plot.GridYIndex++;
						}
					}

					for (int i = 0; i < l_LinkArrangeX; i++)
					{
						uint Mask = (uint)(1 << i);
						if ((Mask & ArrangementFlagsH) > 0)
						{
							plot.GridXIndex++;
						}
					}

					if (plot.GridXIndex > GridXMax)
					{
						GridXMax = plot.GridXIndex;
					}
					if (plot.GridYIndex > GridYMax)
					{
						GridYMax = plot.GridYIndex;
					}
				}
			}

			// Exchange sort into reading order by key row × (GridXMax + 1) + column; with GridXMax
			// 4, row 1 and column 2 give 7. Plots whose GridYIndex is -1 get key 1000 and sort
			// after those with smaller keys.
			for (int p1 = 0; p1 < Slice.ElementList.Count; p1++)
			{
				for (int p2 = p1 + 1; p2 < Slice.ElementList.Count; p2++)
				{
					Plot _plot1 = (Plot)Slice.ElementList[p1];
					Plot _plot2 = (Plot)Slice.ElementList[p2];

					bool _change = false;
					int _c1p1 = 1000;
					if (_plot1.GridYIndex != -1)
					{
						_c1p1 = _plot1.GridYIndex * (this.GridXMax + 1) + _plot1.GridXIndex;
					}

					int _c1p2 = 1000;
					if (_plot2.GridYIndex != -1)
					{
						_c1p2 = _plot2.GridYIndex * (this.GridXMax + 1) + _plot2.GridXIndex;
					}

					if (_c1p1 > _c1p2)
					{
						_change = true;
					}
					if (_change)
					{
						Plot _TPlotElement = (Plot)Slice.ElementList[p1];
						Slice.ElementList[p1] = Slice.ElementList[p2];
						Slice.ElementList[p2] = _TPlotElement;
					}
				}

			}
		}

		private void AllocateSingular(ProcessContainerSlice Slice)
		{

			// Every plot shares cell 0,0, so the grid is a single cell.
			foreach (Plot plot in Slice.ElementList)
			{

				plot.GridXIndex = 0;
				plot.GridYIndex = 0;
			}
			GridXMax = 0;
			GridYMax = 0;
		}

		private void AllocateInLine(ProcessContainerSlice Slice, bool HorizontalAllocation)
		{
			// Plots take consecutive columns (horizontal) or rows (vertical) in list order.
			int xx = 0;
			int yy = 0;
			foreach (Plot plot in Slice.ElementList)
			{
				ProcessingLink Link = LinkMan.List[plot.ProcLinkIndex];

				if (HorizontalAllocation)
				{
					plot.GridXIndex = xx;
					plot.GridYIndex = 0;
					xx++;
				}
				else
				{
					plot.GridXIndex = 0;
					plot.GridYIndex = yy;
					yy++;
				}
				if (plot.GridXIndex > GridXMax)
				{
					GridXMax = plot.GridXIndex;
				}
				if (plot.GridYIndex > GridYMax)
				{
					GridYMax = plot.GridYIndex;
				}
			}
		}

		// Render

		/// <summary>
		/// Pres the render.
		/// </summary>
		/// <param name="Slice">The slice.</param>
		/// <param name="Mode">The mode.</param>
		protected override void PreRender(ProcessContainerSlice Slice, ContainerProcessMode Mode)
		{
			PlotProcessContainerSlice PlotSlice = Slice as PlotProcessContainerSlice;

			// Five-pixel outer offsets on every side of the whole area.
			GlobalAreaLeftOffset = 5;
			GlobalAreaTopOffset = 5;
			GlobalAreaRightOffset = 5;
			GlobalAreaBottomOffset = 5;

			bool _ProcFeatureAlterColor = AppearPar.EnvironmentBackColor.IsDefined();


			// Ruler resources and bitmaps are rebuilt only in Full mode.
			if (Mode == ContainerProcessMode.Full)
			{
				// Ruler background: RulerBackColor when defined, else EnvironmentBackColor when
				// defined, else the general BackColor.
				Color _RulerBackColor = AppearPar.BackColor.ToColor();

				_ProcFeatureAlterColor = AppearPar.EnvironmentBackColor.IsDefined();
				if (AppearPar.RulerBackColor.IsDefined())
				{
					_RulerBackColor = AppearPar.RulerBackColor.ToColor();
				}
				else if (_ProcFeatureAlterColor)
				{
					_RulerBackColor = AppearPar.EnvironmentBackColor.ToColor();
				}

				// The previous brushes and pen are disposed before replacement, releasing their
				// GDI resources.
				if (ruler.BackBrush != null) ruler.BackBrush.Dispose();
				if (ruler.TextBrush != null) ruler.TextBrush.Dispose();
				if (ruler.AxisPen != null) ruler.AxisPen.Dispose();
				ruler.BackBrush = new SolidBrush(_RulerBackColor);
				ruler.TextBrush = new SolidBrush(AppearPar.RulerTextColor.ToColor());
				ruler.AxisPen = new Pen(AppearPar.AxisColor.ToColor());

				// Горизонтальная линейка
				if (PlotSlice.Pars.ActiveSubViewModePars.RulerHorizontalMode != RulerMode.None)
				{

					int RWidth = PlotSlice.Pars.ActiveSubViewModePars.HRulerRect.Width;
					int RHeight = PlotSlice.Pars.ActiveSubViewModePars.HRulerRect.Height;

					// One horizontal ruler bitmap, sized to HRulerRect, serves every plot because
					// they share the sub view layout.
					GraphicUtility.EnsureBitmapSize(ref ruler.HorRulerBmp, RWidth, RHeight, false, PixelFormat.Format32bppArgb);

					bool _HRulerReversion = (PlotSlice.Pars.ActiveSubViewModePars.RulerHorizontalMode == RulerMode.Inverse);

					ruler.DrawHorRuler(PlotSlice, AppearPar, PlotSlice.Pars.ActiveSubViewModePars, _HRulerReversion);
				}


				// Вертикальная линейка
				if (PlotSlice.Pars.ActiveSubViewModePars.RulerVerticalMode != RulerMode.None)
				{


					float MulFactor = PlotSlice.Pars.ActiveSubViewModePars.PrivateRect.Height;
					int RHeight = PlotSlice.Pars.ActiveSubViewModePars.VRulerRect.Height;
					int RWidth = PlotSlice.Pars.ActiveSubViewModePars.VRulerRect.Width;

					// Vertical rulers are drawn per parameter set because each has its own gain;
					// bitmaps are sized for every set, but sets with Trace fill get no ruler
					// drawn.
					foreach (IndividualParametersBase l_Ind in PlotSlice.Pars.ActiveSubViewModePars.IndividualParList)
					{
						IndividualParametersPlot ind_plot = l_Ind as IndividualParametersPlot;

						if (ind_plot != null)
						{
							GraphicUtility.EnsureBitmapSize(ref ind_plot.VerticalRulerBmp, RWidth, RHeight, false, PixelFormat.Format32bppArgb);

							if (ind_plot.FillMode != PlotFillMode.Trace)
							{
								float CalcHeight = PlotSlice.Pars.ActiveSubViewModePars.PrivateRect.Height;

								ruler.DrawVerticalRuler(ActiveSlice, ind_plot,
									CalcHeight, PlotSlice.Pars.ActiveSubViewModePars, AppearPar, ref ind_plot.VerticalRulerBmp);
							}
						}
					}
				}

			}

		}


		protected override void PostRender(ProcessContainerSlice Slice, ContainerProcessMode Mode)
		{

		}




		/// <summary>
		/// Gets the error message for the slice.
		/// </summary>
		/// <param name="Slice">The slice.</param>
		protected override string GetErrorMessage(ProcessContainerSlice Slice)
		{
			// The headline depends only on whether the histogram-line sub view is active, not on
			// the slice's error code.
			if (WindowPar.PlotSubViewMode == GlobalSubViewMode.PlotsHystogammLine)
			{
				return Strings.ErrorMsg_Proc_Absent_Hysto_Title;
			}
			else
			{
				return Strings.ErrorMsg_Proc_Absent_Charts_Title;
			}
		}

		protected override void DrawElement(ProcessContainerSlice Slice, ProcessingContainerElement Element, bool Focused)
		{

			PlotProcessContainerSlice PlotSlice = Slice as PlotProcessContainerSlice;

			Plot plot = Element as Plot;

			bool _ProcFeatureAlterColor = AppearPar.EnvironmentBackColor.IsDefined();
			// Отображаем записанную линейку вертикального масштаба
			if (
				PlotSlice.Pars.ActiveSubViewModePars.RulerVerticalMode == RulerMode.Normal ||
				(Element.LeftSide && PlotSlice.Pars.ActiveSubViewModePars.RulerVerticalMode == RulerMode.Inverse)
				)
			{

				// Normal mode draws the vertical ruler beside every plot, Inverse only beside
				// elements on the left side; the bitmap is offset by the plot's body origin.
				if (plot.IndPars.VerticalRulerBmp != null)
				{
				    ActiveGraphics.DrawImageUnscaled(plot.IndPars.VerticalRulerBmp,
				        plot.BodyRect.Left + PlotSlice.Pars.ActiveSubViewModePars.VRulerRect.Left,
				        plot.BodyRect.Top + PlotSlice.Pars.ActiveSubViewModePars.VRulerRect.Top
				        );
				}
			}

			// Отображаем записанную линейку горизонтального масштаба
			if (PlotSlice.Pars.ActiveSubViewModePars.RulerHorizontalMode == RulerMode.Normal
				&& ruler.HorRulerBmp != null)
			{
				// The horizontal ruler appears only in Normal mode, one pixel below its band's
				// top.
				int _Y = CommonProc.FloorDown(plot.BodyRect.Top + PlotSlice.Pars.ActiveSubViewModePars.HRulerRect.Top) + 1;

				ActiveGraphics.DrawImageUnscaled(ruler.HorRulerBmp,
					CommonProc.CeilUp(plot.BodyRect.Left + PlotSlice.Pars.ActiveSubViewModePars.HRulerRect.Left),
					_Y);
			}

			// отображаем все, что субъективно
			plot.DrawDataTo(ActiveGraphics, (Slice.Pars.ActiveSubViewModePars.MagnifyDepth > 0), Focused);

			// Выдать в качестве графика
			if (RenderTarget == ProcessingContainerRenderTarget.ExternalBitmap)
			{
				// In external-bitmap rendering each drawn plot's body rectangle is handed to
				// FirePastePicture.
				FirePastePicture(plot.BodyRect);
			}
		}

		#region Mouse manipulation management

		/// <summary>
		/// Draws the specified plot's private area to the shadow bitmap.
		/// </summary>
		/// <param name="Index">Plot index.</param>
		/// <param name="ExtremumDetect">Extremum Detection toggle.</param>
		/// <param name="CursorOn">Draw surface mode.</param>
		private void UpdatePlotPrivateArea(int Index, bool ExtremumDetect, ref bool CursorOn)
		{
			// -1 means no captured plot, so nothing is drawn.
			if (Index == -1)
			{
				return;
			}

			Plot plot = ActiveSlice.ElementList[Index] as Plot;

			// A histogram view with no enabled bands has nothing to read.
			if (WindowPar.PlotSubViewMode == GlobalSubViewMode.PlotsHystogammLine && ColumnMan.BandsEnabledCount == 0)
			{
				return;
			}

			PlotProcessContainerSlice PlotSlice = ActiveSlice as PlotProcessContainerSlice;

			// Drawing goes to the shadow bitmap through a Graphics created here and disposed at
			// the end.
			ActiveGraphics = Graphics.FromImage(ShadowBmp);

			// The cursor is switched off when the capture X lies outside the private area's width.
			if (ActiveSlice.CaptureX - plot.PrivateRect.Left < 0 || ActiveSlice.CaptureX - plot.PrivateRect.Left >= plot.PrivateRect.Width)
				CursorOn = false;

			int _CapturePosition = ActiveSlice.CaptureY - plot.PrivateRect.Top;

			float _HorizontalPosition = ActiveSlice.CaptureX - plot.PrivateRect.Left;

			plot.ChasedVerticalValue = null;

			// Band maps read the layer strip under the pointer; overlaid plots read the active
			// layer when there are several, else the first.
			DataLayer _ReferenceLayer = null;
			if (ActiveSlice.Pars.ActiveSubViewModePars.RegularArrangement)
			{
				_ReferenceLayer = plot.GetLayerByY(_CapturePosition);
			}
			else
			{
				if (plot.Layers != null && plot.Layers.Count > 1)
				{
					_ReferenceLayer = plot.GetLayerByIndex(plot.ActiveLayerIndex);
				}
				else
				{
					_ReferenceLayer = plot.GetLayerByIndex(0);
				}
			}

			double? _VerticalValue = null;

			double? _HorizontalValue = null;

			int _IntegerVertical = 0;

			if (_ReferenceLayer != null)
			{
				// GetVerticalValue may move the horizontal position, so the adjusted position is
				// used for both the drawn cursor and the horizontal value.
				_VerticalValue = _ReferenceLayer.GetVerticalValue(ref _HorizontalPosition, _CapturePosition,
					plot.IndPars.VerticalUnits, plot.SubPars, plot.IndPars,
					ExtremumDetect);

				if (_VerticalValue != null)
				{
					// Buff is the value's pixel offset from the zero line, clamped around it to
					// half the height for Balanced plots and to 0..height otherwise.
					double Buff = _ReferenceLayer.GetValueY((double)_VerticalValue, plot.IndPars);

					if (plot.IndPars.ResultVDataSign == PlotDataSign.Balanced)
					{
						CommonProc.Ensure(ref Buff, -plot.PrivateRect.Height / 2 - 1, plot.PrivateRect.Height / 2);
					}
					else
					{
						CommonProc.Ensure(ref Buff, 0, plot.PrivateRect.Height);
					}

					// Rounding to a pixel: (int) truncates toward zero, so adding 0.5 rounds
					// positive offsets and subtracting 0.5 rounds negative ones away from zero.
					// Buff -3.6 gives -4 here, but -3 for continuous layers, which always add 0.5.
					if (_ReferenceLayer.LayerType == DataLayerType.Continuous)
					{
						_IntegerVertical = CommonProc.FloorDown(_ReferenceLayer.fZeroYLevel) - (int)(Buff + 0.5);
					}
					else
					{
						if (Buff >= 0)// бьется пиксель в низ
						{
							_IntegerVertical = CommonProc.FloorDown(_ReferenceLayer.fZeroYLevel) - (int)(Buff + 0.5);
						}
						else
						{
							// WF: Hardware rounding err correctoion
							_IntegerVertical = CommonProc.FloorDown(_ReferenceLayer.fZeroYLevel) - (int)(Buff - 0.5);
						}
					}

					// The horizontal value is measured from the vertical axis, not from the area's
					// left edge.
					float _horizontalcapturing = (float)(_HorizontalPosition - PlotSlice.Pars.ActiveSubViewModePars.AxisVerticalRulerXShift);
					_HorizontalValue = _ReferenceLayer.GetHorizontalValue(
						_horizontalcapturing, WindowPar.HorizontalUnits, (PlotSlice.Pars.ActiveSubViewModePars), PlotSlice.Pars.ActiveSubViewModePars.fHorzStretchFactor, !ExtremumDetect);// бьется пиксель в верх
				}
			}

			plot.ChasedVerticalValue = _VerticalValue;
			plot.ChasedHorizontalValue = _HorizontalValue;

			// A cross line is drawn only when a value was found; the colour fill is off for Trace
			// plots.
			bool _LineShowing = _VerticalValue != null;
			bool _ColorAroni = !(plot.IndPars.FillMode == PlotFillMode.Trace);


			plot.DropPrivateArea(ActiveGraphics, CommonProc.FloorDown(_HorizontalPosition), _IntegerVertical,
			   ExtremumDetect, true, ref CursorOn, _ColorAroni, _LineShowing);

			ActiveGraphics.Dispose();

			// Refresh repaints the control after the shadow bitmap changed.
			this.Refresh();
		}

		/// <summary>
		/// Renders the specified active plot's private areas.
		/// </summary>
		/// <param name="Slice">Slice to render.</param>
		/// <param name="iMode">Render mode.</param>
		internal void RenderPrivateAreas(ProcessContainerSlice Slice, int iMode = 0)
		{
			ContainerProcessMode Mode = (ContainerProcessMode)iMode;

			try
			{
				// Nothing is drawn until Transform has completed; these early returns also skip
				// the final Refresh.
				if (!TransformationValid)
					return;

				// При очистке не рендерить предыдущее
				if (Slice.ElementList.Count == 0)
				{
					return;
				}

				CaptureGraphics();

				// The virtual count may exceed the real elements, and extra positions wrap with
				// modulo: 3 elements and 5 virtual positions draw elements 0, 1, 2, 0, 1.
				for (int i = 0; i < Slice.VirtualElementListCount; i++)
				{
					int l_ElemContId = i;

					ProcessingContainerElement l_element = null;
					if (l_ElemContId >= 0 && l_ElemContId < Slice.ElementCount)
					{
						l_element = Slice.ElementList[l_ElemContId];
					}
					else
					{
						l_element = Slice.ElementList[l_ElemContId % Slice.ElementList.Count];
					}

					l_element.Visible = true;

					if (l_element.Visible)
					{
						bool l_FocusState = (ActiveSlice.FocusedElementIndex == i);

						(l_element as Plot).DrawDataTo(ActiveGraphics, false, false);
					}
				}
			}
			finally
			{
				// Graphics are released even when drawing throws.
				ReleaseGraphics();
			}

			this.Refresh();
		}

		/// <summary>
		/// Changes the visual factor.
		/// </summary>
		/// <param name="FactorType">Factor type.</param>
		/// <param name="iFactorInc">Factor.</param>
		public override void ChangeVisualFactor(VisualFactorType FactorType, int iFactorInc)
		{
			// Any slice error blocks all scale changes.
			if (ActiveSlice.ErrorCode != EEG9ErrorCode.None)
			{
				return;
			}

			Plot Plot = ActiveSlice.GetActiveElement() as Plot;

			switch (FactorType)
			{
				case VisualFactorType.Vertical:
				case VisualFactorType.Zero:
					{
						IndividualParametersBase IndPar = null;
						// With no active plot, a parameter set is used only when it is the only
						// one.
						if (Plot != null)
						{
							IndPar = Plot.IndPars;
						}
						else
						{
							if (ActiveSlice.Pars.ActiveSubViewModePars.IndividualParList.Count == 1)
							{
								IndPar = ActiveSlice.Pars.ActiveSubViewModePars.IndividualParList[0];
							}
						}

						if (IndPar == null) { return; }


						if ((IndPar as IndividualParametersPlot).FillMode == PlotFillMode.Trace)
						{
							return;
						}

						// Vertical steps compound: increment 3 gives 1.05^3 = 1.157625, while Zero
						// moves use a fixed 1.2. Increment 0 fits the scale instead, and with no
						// active plot every parameter set is fitted.
						double _DilationCoefficient = 1.0;
						if (FactorType == VisualFactorType.Vertical)
							_DilationCoefficient = Math.Pow(GainCorrectionGap, Math.Abs(iFactorInc));
						else _DilationCoefficient = 1.2;

						if (iFactorInc == 0)
						{
							FitVerticalScale(Plot);
						}
						else
						{
							IndPar.ChangeGain(iFactorInc, _DilationCoefficient);
						}
						break;
					}

				case VisualFactorType.Horizontal:
					{
						SubViewModePlotParameters SubPars = ActiveSlice.Pars.ActiveSubViewModePars as SubViewModePlotParameters;
						if (SubPars != null)
						{
							// Horizontal steps apply one 1.1 factor per call whatever the
							// increment's size; ValidateHorizontalStretch clamps the result during
							// the next Transform.
							if (iFactorInc > 0)
							{
								SubPars.HorizontalScaleFactor *= HScaleCorrectionGap;
							}
							if (iFactorInc < 0)
							{
								SubPars.HorizontalScaleFactor /= HScaleCorrectionGap;
							}

							if (iFactorInc == 0)
							{
								FitHorizontalScale(Plot);
							}
						}
						break;
					}

				case VisualFactorType.Zoom:
					{
						// Монотонные виды -> увеличения/уменьшения окон
						if (iFactorInc != 0)
						{
							// Zoom steps compound at 1% each: increment 10 gives about 1.1046.
							double DF = Math.Pow(1.01, Math.Abs(iFactorInc));

							if (iFactorInc > 0)
							{
								ActiveSlice.Pars.ActiveSubViewModePars.IncreaseZoom(DF);
							}
							if (iFactorInc < 0)
							{
								ActiveSlice.Pars.ActiveSubViewModePars.DecreaseZoom(DF);
							}
						}
						else
						{
							FitZoom();
						}
						break;
					}
			}
		}

		/// <summary>
		/// Fits the vertical scale of all the Plots to the current optimal value.
		/// </summary>
		public void FitVerticalScale(Plot TargetPlot)
		{
			// Fitting is skipped for slices with errors, leaving gains unchanged.
			if (ActiveSlice.ErrorCode != EEG9ErrorCode.None)
			{
				return;
			}

			PlotProcessContainerSlice Slice = ActiveSlice as PlotProcessContainerSlice;

			if (TargetPlot == null)
			{
				if (Slice.Pars.ActiveSubViewModePars.IndividualParList != null)
				{
					foreach (var IndPar in Slice.Pars.ActiveSubViewModePars.IndividualParList)
					{
						switch (IndPar.GainControlMode)
						{
							case VerticalUnitsControlMode.Factor:
								{
									// Рульный показатель по которому будут "сверятья" показатели
									double RuleYScaleFactor = 0.0;

									// Gain = available height / (absolute peak × PrivateZoom ×
									// 1.05). Height 200, peak 50 and PrivateZoom 1 give 200 / 52.5
									// ≈ 3.81, so the peak draws at 190.5 pixels; Balanced plots
									// use half the height, giving about 1.905.
									float RBaseY = Slice.Pars.ActiveSubViewModePars.PrivateRect.Height;
									if (WindowPar.PlotSubViewMode == GlobalSubViewMode.PlotsHystogammLine)
									{
										// Histogram views take the peak from all master columns,
										// other views from all links' active cuts.
										double l_TColMax = CommonProc.GetAbsMax(ColumnMan.OverallMasterColumnMin, ColumnMan.OverallMasterColumnMax);

										RuleYScaleFactor = (l_TColMax) * Slice.Pars.ActiveSubViewModePars.PrivateZoom * GainCorrectionGap;
									}
									else
									{
										double l_TActMax = CommonProc.GetAbsMax(LinkMan.OverallMasterActiveCutValueMin, LinkMan.OverallMasterActiveCutValueMax);
										RuleYScaleFactor = (l_TActMax) * Slice.Pars.ActiveSubViewModePars.PrivateZoom * GainCorrectionGap;

										if (WindowPar.PlotSubViewMode == GlobalSubViewMode.PlotsFrequenceBandMap)
										{
											RBaseY = Slice.Pars.ActiveSubViewModePars.PrivateRect.Height;
										}
									}

									if (RuleYScaleFactor != 0)
									{
										// если данные спектральные
										IndividualParametersPlot OwnPars = IndPar as IndividualParametersPlot;
										if (OwnPars != null && OwnPars.ResultVDataSign == PlotDataSign.Balanced)
										{
											RBaseY /= 2;
										}

										IndPar.GainFactor = RBaseY / RuleYScaleFactor;
									}
									else
									{
										// A zero peak gives gain 1 instead of dividing by zero.
										IndPar.GainFactor = 1;
									}
									break;
								}
							case VerticalUnitsControlMode.Interval:
								{
									break;
								}
						}
					}
				}
			}
			else
			{
				IndividualParametersPlot IndPar = TargetPlot.IndPars;

				// For one plot the peak comes from its own link: the cut at ActiveFibreArrayIndex
				// in the one-line view, the link's band extremes in the histogram view.
				ProcessingLink Link = LinkMan.List[TargetPlot.ProcLinkIndex];
				DataCut cut = Link.ActiveDataCutList[LinkMan.ActiveFibreArrayIndex];

				switch (IndPar.GainControlMode)
				{
					case VerticalUnitsControlMode.Factor:
						{

							// Рульный показатель по которому будут "сверятья" показатели
							double RuleYScaleFactor = 0.0;

							if (WindowPar.PlotSubViewMode == GlobalSubViewMode.PlotsOneLine)
							{
								double tact_max = CommonProc.GetAbsMax(cut.LocalValueMin, cut.LocalValueMax);

								RuleYScaleFactor = (tact_max) * Slice.Pars.ActiveSubViewModePars.PrivateZoom * GainCorrectionGap;
							}
							else if (WindowPar.PlotSubViewMode == GlobalSubViewMode.PlotsHystogammLine)
							{
								double tcol_max = CommonProc.GetAbsMax(Link.LocalBandMin, Link.LocalBandMax);

								RuleYScaleFactor = (tcol_max) * Slice.Pars.ActiveSubViewModePars.PrivateZoom * GainCorrectionGap;
							}


							// In other sub views the peak stays 0 and the gain is left unchanged.
							if (RuleYScaleFactor != 0)
							{
								float RBaseY = TargetPlot.SubPars.PrivateRect.Height;

								if (IndPar != null && IndPar.ResultVDataSign == PlotDataSign.Balanced)
								{
									RBaseY /= 2;
								}

								TargetPlot.IndPars.GainFactor = RBaseY / RuleYScaleFactor;
							}

							break;
						}
					case VerticalUnitsControlMode.Interval:
						{

							break;
						}
				}
			}
		}


		/// <summary>
		/// Fits the horizontal scale of all Plots to the optimal value.
		/// </summary>
		private void FitHorizontalScale(Plot TargetPlot)
		{
			if (ActiveSlice.ErrorCode != EEG9ErrorCode.None)
			{
				return;
			}
			// Data density comes from the first link's first cut, or 1 when there is none.
			double _LDataDensity = 1;
			if (LinkMan.List.Count > 0 && LinkMan.List[0].ActiveDataCutList.Count > 0)
			{
				_LDataDensity = LinkMan.List[0].ActiveDataCutList[0].DataDensityFactor;
			}

			int OverrunIndex = 0;

			// The overrun index is the largest among all plots, or the target plot's own, each
			// computed at its current gain.
			if (TargetPlot == null)
			{
				foreach (Plot plot in ActiveSlice.ElementList)
				{
					int IPlotOverrunIndex = plot.GetHorizontalOverrunIndex((float)plot.IndPars.GainFactor);

					if (OverrunIndex < IPlotOverrunIndex)
					{
						OverrunIndex = IPlotOverrunIndex;
					}
				}
			}
			else
			{
				int IPlotOverrunIndex = TargetPlot.GetHorizontalOverrunIndex((float)TargetPlot.IndPars.GainFactor);

				OverrunIndex = IPlotOverrunIndex;
			}

			// Zero overrun leaves the horizontal scale as it is.
			if (OverrunIndex == 0)
				return;

			double RefFactor = OverrunIndex * HScaleCorrectionGap;

			{
				PlotProcessContainerSlice PlotSlice = ActiveSlice as PlotProcessContainerSlice;
				if (PlotSlice != null)
				{

					// Stretch = width × density / (overrun × 1.1): width 500, density 1 and
					// overrun 100 give about 4.545; dividing by Zoom 2 stores a scale of about
					// 2.27, which ValidateHorizontalStretch multiplies back by Zoom unless its
					// limits clamp it.
					PlotSlice.Pars.ActiveSubViewModePars.fHorzStretchFactor =
						PlotSlice.Pars.ActiveSubViewModePars.PrivateRect.Width
							* _LDataDensity / RefFactor;

					PlotSlice.Pars.ActiveSubViewModePars.HorizontalScaleFactor =
						PlotSlice.Pars.ActiveSubViewModePars.fHorzStretchFactor /
						ActiveSlice.Pars.ActiveSubViewModePars.Zoom;
				}
			}
		}

		/// <summary>
		/// Fits new zoom for monotone views, if possible.
		/// </summary>
		private void FitZoom()
		{
			bool _fitZoom = true;
			// Bisection on Zoom between ZoomPar's limits, for one-line views that are not
			// magnified: each try runs Transform and Measure, and stops once the scroll area fits
			// the control with little room to spare. Limits 0.5 and 4 give a first try of 2.25.
			if ((WindowPar.PlotSubViewMode & GlobalSubViewMode.PlotsOneLine) > 0 && ActiveSlice.Pars.ActiveSubViewModePars.MagnifyDepth == 0)
			{
				int ZoomFault = 10;
				double ZoomUp = ActiveSlice.Pars.ActiveSubViewModePars.ZoomPar.Max_,
					ZoomDown = ActiveSlice.Pars.ActiveSubViewModePars.ZoomPar.Min_;

				int iter_count = 0;
				do
				{
					ActiveSlice.Pars.ActiveSubViewModePars.Zoom = ((ZoomUp - ZoomDown) / 2 + ZoomDown);

					Transform();
					Measure(ActiveSlice, 1);

					// A fit means the scroll area is no wider than the control and leaves at most
					// ZoomFault pixels empty.
					if (Width >= ActiveSlice.ScrollAreaWidth && this.Width - ActiveSlice.ScrollAreaWidth <= ZoomFault)
					{
						_fitZoom = false;
						break;
					}

					// Too narrow raises the lower bound, too wide lowers the upper one.
					if (ActiveSlice.ScrollAreaWidth < this.Width)
					{
						ZoomDown = ActiveSlice.Pars.ActiveSubViewModePars.Zoom;
					}

					if (ActiveSlice.ScrollAreaWidth > this.Width)
					{
						ZoomUp = ActiveSlice.Pars.ActiveSubViewModePars.Zoom;
					}
					iter_count++;
				} while (iter_count <= 100);

				// Without a fit within 101 tries, or when the view does not qualify, the zoom
				// parameters are reset.
				if (_fitZoom)
				{
					ActiveSlice.Pars.ActiveSubViewModePars.ZoomPar.Reset();
				}
			}

			if (_fitZoom)
			{
				ActiveSlice.Pars.ActiveSubViewModePars.ZoomPar.Reset();
			}
		}
		#endregion

		/// <summary>
		/// Handle accessory button actions on plot.
		/// </summary>
		/// <param name="BtnAction">action code</param>		
		private void InvokeAccessoryButtonAction(Plot plot, AccessoryButtonAction BtnAction)
		{
			// The low 16 bits carry the parameter, such as the link index set in UpdateDataLayers;
			// the masked high part selects the action.
			int Param = (int)BtnAction & 65535;
			switch (BtnAction & AccessoryButtonAction.PropertyModeMask)
			{
				case AccessoryButtonAction.GainPropertyFactor:
					plot.IndPars.GainControlIndex = 0;
					break;
				case AccessoryButtonAction.GainPropertyInterval:
					plot.IndPars.GainControlIndex = 1;
					break;
				case AccessoryButtonAction.LinkProperty:
					// Clicking the active link's button again clears the active layer to -1.
					if (plot.ActiveLayerIndex == Param)
					{
						plot.ActiveLayerIndex = -1;
					}
					else
					{
						plot.ActiveLayerIndex = Param;
					}
					break;
			}

			// Every action, including one not matched above, invalidates the view mode.
			FireComplexUpdate(ProcUpdateMode.ViewModeInvalidated);
		}




		#region Mouse events

		/// <summary>
		/// Mouse button pressed handler.
		/// </summary>
		/// <param name="e">event arguments.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{

			if (e.Button == MouseButtons.Left)
			{
				if (ActiveSlice.ErrorCode != EEG9ErrorCode.None)
				{
					return;
				}

				int l_EHitCode = 0;
				int l_ItemIndex = -1;

				// When magnified, the click always targets the magnified element without a hit
				// test.
				if (ActiveSlice.Pars.ActiveSubViewModePars.MagnifyDepth == 0)
				{
					l_ItemIndex = ActiveSlice.GetElement(e.X, e.Y, ref l_EHitCode);
				}
				else
				{
					l_ItemIndex = ActiveSlice.Pars.MagnifiedElementIndex;
				}

				if (l_ItemIndex == -1)
				{
					return;
				}

				ProcessContainerSlice.FocusResult _Res = ActiveSlice.FocusElement(l_ItemIndex);
				SubViewModePlotParameters l_SubPars = ActiveSlice.Pars.ActiveSubViewModePars as SubViewModePlotParameters;
				Plot l_Plot = ActiveSlice.GetElement(l_ItemIndex) as Plot;

				if (l_Plot != null)
				{
					Plot.HitZone _PHitZone = l_Plot.GetHitZone(e.X, e.Y, l_SubPars);

					// Clicks in the button zone run the button's action and skip the magnify and
					// capture handling.
					if (_PHitZone == Plot.HitZone.Buttons)
					{
						AccessoryButtonAction _BtnAct = l_Plot.GetButtonAction(e.X, e.Y, l_SubPars);

						InvokeAccessoryButtonAction(l_Plot, _BtnAct);
					}
					else if (e.Clicks == 2)
					{
						// A double click toggles magnification; in band maps the layer strip under
						// the pointer is passed, falling back to the last layer when none is hit.
						if (ActiveSlice.Pars.ActiveSubViewModePars.MagnifyDepth == 0)
						{
							int l_I = -1;
							if (l_SubPars.RegularArrangement)
							{
								int _y = e.Y - l_Plot.PrivateRect.Top;
								DataLayer l_lay = l_Plot.GetLayerByY(_y);

								if (l_lay == null)
								{
									l_lay = l_Plot.Layers[l_Plot.Layers.Count - 1];
								}

								if (l_lay != null)
								{
									l_I = l_lay.OwnIndex;
								}
							}
							SwitchMagnifyDepth(1, l_ItemIndex, l_I);
						}
						else
						{
							SwitchMagnifyDepth(0, -1, -1);
						}
					}
					else if (e.Clicks == 1)
					{
						if (ActiveSlice.Pars.ActiveSubViewModePars.MagnifyDepth == 0)
						{
							// In the normal view only a hit code of 2 starts a capture; a
							// magnified view captures on any click. A capture draws the cursor at
							// once through ProcessMove.
							if (l_EHitCode == 2)
							{
								ActiveSlice.ElementCaptured = true;
							}

						}
						else
						{
							ActiveSlice.ElementCaptured = true;
						}

						if (ActiveSlice.ElementCaptured)
						{
							ProcessMove(e.X, e.Y);
						}
					}
				}


				// A focus change invalidates the view, and selector lists are refreshed when the
				// result carries SelectorsRefresh.
				if (_Res != ProcessContainerSlice.FocusResult.NotChanged)
				{
					FireComplexUpdate(ProcUpdateMode.ViewModeInvalidated);

					if ((_Res & ProcessContainerSlice.FocusResult.SelectorsRefresh) > 0)
					{
						FireUpdateSelectors(SelectorScope.OneCutSelector | SelectorScope.PairTypeList);
					}
				}

			}
			else if (e.Button == MouseButtons.Right)
			{
				FireContextMenu();
			}
			else if (e.Button == MouseButtons.Middle)
			{
				// The middle button fits the vertical scale of the active plot, or of all plots
				// when none is active, then invalidates the slice and visual factors.
				ChangeVisualFactor(VisualFactorType.Vertical, 0);

				FireComplexUpdate(ProcUpdateMode.SliceInvalidated | ProcUpdateMode.VisualFactorChanged);
			}
		}


		/// <summary>
		/// Processes the move.
		/// </summary>
		/// <param name="X">The X.</param>
		/// <param name="Y">The Y.</param>
		private void ProcessMove(int X, int Y)
		{
			if (ActiveSlice.ErrorCode != EEG9ErrorCode.None)
			{
				return;
			}
			// Currently captured?
			if (ActiveSlice.ElementCaptured)
			{
				// Old index retention.
				int l_OldCaptureIndex = ActiveSlice.CaptureIndex;

				// The capture moves to another plot only while the pointer is over a hit code 2
				// region; elsewhere the previous capture stays.
				if (ActiveSlice.Pars.ActiveSubViewModePars.MagnifyDepth == 0)
				{
					// Calculate current Plot index.
					int l_EHitCode = 0;

					int l_ActiveIndex = ActiveSlice.GetElement(X, Y, ref l_EHitCode);

					if (l_EHitCode == 2)
					{
						ActiveSlice.CaptureIndex = l_ActiveIndex;
					}
				}
				else
				{
					ActiveSlice.CaptureIndex = ActiveSlice.Pars.MagnifiedElementIndex;
				}

				bool _l_UPPPEnabled = true;

				if (ActiveSlice.CaptureIndex != -1)
				{
					ActiveSlice.CaptureX = X;
					ActiveSlice.CaptureY = Y;

					// The high bit 0x8000 of GetAsyncKeyState is set while Control is held down,
					// which turns on extremum detection.
					bool ExtremumDetect = (Win32.GetAsyncKeyState((int)Keys.ControlKey) & 0x8000) != 0;

					UpdatePlotPrivateArea(ActiveSlice.CaptureIndex, ExtremumDetect, ref _l_UPPPEnabled);
				}

				// When the capture moved, the old plot is redrawn with the cursor off so its
				// cursor disappears.
				if (l_OldCaptureIndex != ActiveSlice.CaptureIndex)
				{
					// Очищаем предыдущий прямоугольник
					bool CaptureState = false;
					UpdatePlotPrivateArea(l_OldCaptureIndex, false, ref CaptureState);
				}

				// The tooltip is refreshed on each move whether or not the cursor stayed inside
				// the private area.
				_l_UPPPEnabled = true;
				UpdateToolTip(_l_UPPPEnabled);

			}
		}

		/// <summary>
		/// Moust move handler.
		/// </summary>
		/// <param name="e">event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Moves matter only while a plot is captured.
			if (ActiveSlice.ElementCaptured)
			{
				ProcessMove(e.X, e.Y);
			}
		}

		/// <summary>
		/// Mouse button release handler.
		/// </summary>
		/// <param name="e">event data.</param>
		override protected void OnMouseUp(MouseEventArgs e)
		{
			if (ActiveSlice.ErrorCode != EEG9ErrorCode.None)
			{
				return;
			}

			if (ActiveSlice.ElementCaptured)
			{
				// Release erases the cursor from the captured plot before the capture state is
				// cleared.
				if (ActiveSlice.CaptureIndex != -1)
				{
					// Очищаем предыдущий прямоугольник
					bool CaptureState = false;
					UpdatePlotPrivateArea(ActiveSlice.CaptureIndex, false, ref CaptureState);
				}

				ActiveSlice.CaptureIndex = -1;
				ActiveSlice.ElementCaptured = false;
			}
			// The tooltip is hidden on every release that gets past the error check.
			HideToolTip();
		}
		#endregion


		#region Tool Tip

		internal void UpdateToolTip(bool State)
		{
			if (State == true)
			{
				if (ActiveSlice.CaptureIndex != -1)
				{
					Plot l_plot = ActiveSlice.ElementList[ActiveSlice.CaptureIndex] as Plot;

					SubViewModePlotParameters l_spar = ActiveSlice.Pars.ActiveSubViewModePars as SubViewModePlotParameters;

					// Tip text is the vertical value, then the horizontal value on a second line,
					// formatted as time when the horizontal units are seconds; without a
					// horizontal value the text is emptied.
					string l_TipText = "";

					if (l_spar != null)
					{
						if (l_plot.ChasedVerticalValue != null)
						{
							l_TipText = UnitFactorConvert.ShowValue(
								(double)l_plot.ChasedVerticalValue,
								l_plot.IndPars.VerticalUnits,
								-1, true, UnitFormatMode.Internal);
						}
						else
						{
							l_TipText = " ";
						}

						if (l_plot.ChasedHorizontalValue != null)
						{
							// time
							if (WindowPar.HorizontalUnits == MeasureUnits.Sec)
							{
								ShowTimeOptions l_stopts = ShowTimeOptions._0h | ShowTimeOptions._0d;

								l_TipText += Environment.NewLine + CommonProc.ShowTimeOffset(
									(double)l_plot.ChasedHorizontalValue,
									ref l_stopts,
									ShowTimeMode.Symbols,
									false,
									false);
							}
							else
							{
								l_TipText += Environment.NewLine +
									UnitFactorConvert.ShowValue(
									(double)l_plot.ChasedHorizontalValue,
									WindowPar.HorizontalUnits,
									-1, true, UnitFormatMode.Internal);
							}
						}
						else
						{
							l_TipText = "";
						}
					}

					if (l_TipText != null)
					{
						etip.Activate(l_TipText, null, TipControlMode.Activate);
						return;
					}
						


					if (etip.Activated)
					{
						etip.Activate(null, null, TipControlMode.Activate);
						return;
					}
				}
			}
			else
			{
				// ...иначе 
				HideToolTip();
			}
		}

		/// <summary>
		/// Hides the tool tip.
		/// </summary>
		private void HideToolTip()
		{
			if (etip.Activated)
			{
				etip.Activate(null, null, TipControlMode.Disable);
			}
		}
		#endregion

		public override string GetSubViewModeDescription()
		{
			if (ActiveSlice == null) { return ""; }

			PlotProcessContainerSlice Slice = ActiveSlice as PlotProcessContainerSlice;

			// The histogram-line view always reports bands, matching the dynamic layers
			// UpdateDataLayers forces; a layer mode not listed gives an empty string.
			ChartLayersMode _ChartLayersMode = Slice.Pars.ActiveSubViewModePars.LayerMode;
			if (WindowPar.PlotSubViewMode == GlobalSubViewMode.PlotsHystogammLine)
			{
				_ChartLayersMode = ChartLayersMode.Dynamic;
			}

			switch (_ChartLayersMode)
			{
				case ChartLayersMode.Single:
					return Strings.Processing_ViewMode_GraphFreq;
				case ChartLayersMode.Dynamic:
					return Strings.Processing_ViewMode_Bands;
				case ChartLayersMode.Steady:
				case ChartLayersMode.Trace:
					return Strings.Processing_ViewMode_TimeCharts;
			}

			return "";
		}

		const char TabSep = '\t';
		public override System.Text.StringBuilder GetTextPresentation(int Mode)
		{
			System.Text.StringBuilder txtbuilder = new System.Text.StringBuilder();

			// MagnifyDepth -1 counts as 0; only depth 1 exports the magnified plot alone.
			int iMode = ActiveSlice.Pars.ActiveSubViewModePars.MagnifyDepth;

			if (iMode == -1)
			{
				iMode = 0;
			}

			// No plots give an empty builder.
			if (ActiveSlice.ElementList.Count == 0)
			{
				return txtbuilder;
			}

			// Six decimal places per value.
			string format = "{0:F6}";

			if (WindowPar.PlotSubViewMode.IsCharts())
			{
				if (iMode == 1)
				{
					// The magnified plot exports its title, then one value per line from its first
					// layer's cut.
					Plot _Plot = (Plot)ActiveSlice.ElementList[ActiveSlice.Pars.MagnifiedElementIndex];

					DataLayer _DataLayer = _Plot.Layers[0];
					DataCut _PlotData = _DataLayer.ProcLink.ActiveDataCutList[_DataLayer.DataCutIndex];

					if (_PlotData != null)
					{
						txtbuilder.AppendLine(_Plot.Title);

						for (int x = 0; x < _PlotData.Values.Length; x++)
						{
							txtbuilder.AppendFormat(format, _PlotData.Values[x]);
							txtbuilder.AppendLine();
						}
					}
				}
				else
				{
					// Добавляем все графики
					foreach (Plot plot in ActiveSlice.ElementList)
					{
						// The header lists every plot's title, each followed by a tab.
						txtbuilder.Append(plot.Title);
						txtbuilder.Append(TabSep);
					}
					txtbuilder.AppendLine();

					// The row count is the longest first-layer cut among the plots.
					int _MaxValueCount = 0;
					foreach (Plot plot in ActiveSlice.ElementList)
					{
						if (plot.Layers != null && plot.Layers.Count > 0)
						{
							DataLayer _DataLayer = plot.Layers[0];
							DataCut _PlotData = _DataLayer.ProcLink.ActiveDataCutList[_DataLayer.DataCutIndex];

							if (_PlotData != null)
							{
								if (_MaxValueCount < _PlotData.Values.Length)
								{
									_MaxValueCount = _PlotData.Values.Length;
								}
							}
						}
					}

					// Plots without layers get no cell in the data rows, though their title is in
					// the header. With two plots holding 3 and 2 values, the third row is the
					// first plot's value and a tab, then a lone tab.
					for (int k = 0; k < _MaxValueCount; k++)
					{
						foreach (Plot plot in ActiveSlice.ElementList)
						{
							if (plot.Layers != null && plot.Layers.Count > 0)
							{
								DataLayer _DataLayer = plot.Layers[0];
								DataCut _PlotData = _DataLayer.ProcLink.ActiveDataCutList[_DataLayer.DataCutIndex];

								if (_PlotData != null)
								{
									// A plot with fewer values gets an empty cell in that row, so
									// the plots after it stay in their columns.
									if (k < _PlotData.Values.Length)
									{
										txtbuilder.AppendFormat(format, _PlotData.Values[k]);
										txtbuilder.Append(TabSep);
									}
									else
									{
										txtbuilder.Append(TabSep);
									}
								}
							}
						}
						txtbuilder.AppendLine();
					}
				}
			}
			else
			{
				// Non-chart sub views export only a fixed notice.
				txtbuilder.AppendLine("Not supported");
			}

			return txtbuilder;
		}





	}
}
