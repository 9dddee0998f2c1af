/*
 * Shows interval measurements for the document's current view channel in a dockable panel, using
 * values from the parent document's instant measure manager. The form overrides its base form's
 * hooks: InitializeComponent_ applies the designer layout and a 500 update period, and
 * CreateContents adds the measure list control. UpdateDependentControls and resize both go through
 * TransformAndRedraw, which refreshes the error control and then fills or blanks each measure
 * cell. The msrControl field is created in CreateContents and destroyed and nulled in
 * DestroyAllContents, so every later use checks it for null. Publishing adds a single
 * QuickAnalysis list view mode and hands off to the base dump, which calls back
 * PublishCurrentProcessingViewMode_Dump to write an image or text of the list.
 */
using Ralvidor.CommonData;
using RtfExport = Ralvidor.CommonData.RtfExport;
using Ralvidor.EEG9.Managers;
using Ralvidor.ObsaNor;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;

namespace Ralvidor.EEG9.Dialogs
{
	internal class QuickMeasureForm : BaseMeasureDockableForm, IPublishable
	{
		QuickMeasureControl msrControl;

		private System.ComponentModel.IContainer components;

		public QuickMeasureForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Unlike the parameterless constructor, this one does not call InitializeComponent
		/// directly; the designer layout is applied in the InitializeComponent_ override instead.
		/// </summary>
		public QuickMeasureForm(DocumentForm ParentDocForm)
			: base(ParentDocForm)
		{
		}

		protected override void InitializeComponent_()
		{
			base.InitializeComponent_();

			InitializeComponent();

			UpdatePeriod = 500;
		}

		public override void TuneView()
		{
			var _with1 = this;
			_with1.Text = Strings.MeasureDlg_Quick_Caption;
			_with1.BackColor = Skin.GetPanelBackColor();
			// Before the internal controls exist, only the caption and back colour are set.
			if (InternalControlsCreated)
			{
				if (msrControl != null)
				{
					msrControl.TuneView();
				}
				if (ErrorControl != null)
				{
					ErrorControl.TuneView();
				}
			}
		}

		protected override void CreateContents()
		{
			base.CreateContents();

			CreateMeasureControl();
		}

		public void CreateMeasureControl()
		{
			msrControl = new QuickMeasureControl(this);
			msrControl.Dock = System.Windows.Forms.DockStyle.Fill;
			// The left margin of 28 is wider than the other sides, and the control sits in row 1,
			// column 0, spanning both columns of the main table.
			msrControl.Margin = new Padding(28, 14, 14, 14);
			var _with3 = this.tableLayoutPanelMain;
			_with3.Controls.Add(msrControl, 0, 1);
			_with3.SetColumnSpan(msrControl, 2);
		}

		public override void DestroyAllContents()
		{
			if (msrControl != null)
			{
				// The field is nulled after Destroy, so later TuneView or UpdateMeasureValues
				// calls skip the control.
				msrControl.Destroy();
				msrControl = null;
			}
			base.DestroyAllContents();
		}

		protected override void VisualStateChanged_(bool State)
		{
			if (ParentDocForm != null)
			{
				// A true state updates only the Measure info panels, and false updates all of
				// them.
				if (State)
				{
					ParentDocForm.UpdateInfoPanels(InfoPanelType.Measure, true, false, false);
				}
				else
				{
					ParentDocForm.UpdateInfoPanels(InfoPanelType.All, true, false, false);
				}
			}
		}

		protected override void UpdateDependentControls(bool InstantManStateChanged)
		{
			if (ParentDocForm == null)
			{
				return;
			}

			// These guards matter because TransformAndRedraw reads ParentDocForm.InstantMan
			// without checking ParentDocForm for null.
			if (ParentDocForm.InstantMan == null)
			{
				return;
			}

			TransformAndRedraw();

			UpdateTitle(true, true);
		}

		protected override void OnResizeTransformAndRedraw()
		{
			TransformAndRedraw();
		}

		public void TransformAndRedraw()
		{
			if (ErrorControl != null)
			{
				bool NoRecalulate = false;
				// When there is no manager, the flag stays false before it is passed to
				// UpdateState.
				if (ParentDocForm.InstantMan != null)
				{
					NoRecalulate = ParentDocForm.InstantMan.ForcedRecalculateAllowed;
				}
				ErrorControl.UpdateState(InstantManState, false, NoRecalulate);
			}

			UpdateMeasureValues();
		}

		void UpdateMeasureValues()
		{
			if (msrControl == null)
			{
				return;
			}

			InstantMeasureManager mng = ParentDocForm.InstantMan;
			if (mng == null)
			{
				return;
			}

			// Both flags start true, so any branch that fails or is skipped leaves its cells
			// blanked below; a flag is cleared only once real values have been written.
			bool FillZeroLeft = true;
			bool FillZeroRight = true;
			// The string stays empty unless a marker is not accessible, in which case missing
			// left-side values show "?".
			string strZero = "";
			string strAmp;

			if ((InstantManState & InstantMeasureState.GlobalMask) == InstantMeasureState.NoError)
			{
				//First - check if proper ProcInterval is available (ALWAYS)

				//Second - check if necessary to update view.
				ProcessTickInterval pt = mng.ResultCalcProcInterval;
				bool Las1 = false, Las2 = false;
				if (pt != null)
				{
					// If no update is pending for the current start tick, the method returns
					// before blanking, rendering or Refresh, so the display keeps its previous
					// values.
					if (!IsUpdatePending(pt.GetStart(IntervalMode.Left)))
						return;

					Las1 = pt.GetStart(IntervalMode.Left) != null;
					Las2 = pt.GetStop(IntervalMode.Left) != null;
				}

				//Then - update values
				string ss = null;
				if ((Las1 | Las2) && InstantManState.ChannelValid( ))
				{
					MeasureSet ms = mng.GetMsrSet(mng.ViewChannel);
					if (ms != null)
					{
						// For example, if NoLeftMarkerAccessible is set and only the stop tick
						// exists, the baseline cell shows "?" and the value cell shows the
						// measured value.
						if ((InstantManState & InstantMeasureState.NoLeftMarkerAccessible) != 0 & Las2)
							strZero = "?";

						if ((InstantManState & InstantMeasureState.NoRightMarkerAccessible) != 0 & Las1)
							strZero = "?";


						if (Las1)
						{
							ss = mng.GetFormattedMeasureValue(ms, MeasureID.IntervalBaseLine);
							msrControl.SetValue(MeasureID.IntervalBaseLine, ss);
							FillZeroLeft = false;
						}
						else
						{
							msrControl.SetValue(MeasureID.IntervalBaseLine, strZero);
						}
						if (Las2)
						{
							ss = mng.GetFormattedMeasureValue(ms, MeasureID.IntervalValue);
							msrControl.SetValue(MeasureID.IntervalValue, ss);
							// If only one marker exists, the other cell has already received
							// strZero here, and clearing the flag keeps the block below from
							// overwriting it.
							FillZeroLeft = false;
						}
						else
						{
							msrControl.SetValue(MeasureID.IntervalValue, strZero);
						}

						//right marker checker

						if (Las1 & Las2)
						{
							ss = mng.GetFormattedMeasureValue(ms, MeasureID.IntervalDelta);
							msrControl.SetValue(MeasureID.IntervalDelta, ss);

							ss = mng.GetFormattedMeasureValue(ms, MeasureID.IntervalAmplitudeMin);
							msrControl.SetValue(MeasureID.IntervalAmplitudeMin, ss);

							ss = mng.GetFormattedMeasureValue(ms, MeasureID.IntervalAmplitudeMax);
							msrControl.SetValue(MeasureID.IntervalAmplitudeMax, ss);

							ss = mng.GetFormattedMeasureValue(ms, MeasureID.IntervalAmplitudeAbsOffset);
							msrControl.SetValue(MeasureID.IntervalAmplitudeAbsOffset, ss);

							ss = mng.GetFormattedMeasureValue(ms, MeasureID.IntervalAmplitudeAbs);
							msrControl.SetValue(MeasureID.IntervalAmplitudeAbs, ss);

							FillZeroRight = false;
						}

					}
				}

			}

			// For example, a global error in the state skips the block above, so strZero stays ""
			// and all seven cells end up empty.
			if (FillZeroLeft)
			{
				msrControl.SetValue(MeasureID.IntervalBaseLine, strZero);
				msrControl.SetValue(MeasureID.IntervalValue, strZero);
			}

			if (FillZeroRight)
			{
				msrControl.SetValue(MeasureID.IntervalDelta, strAmp = "");
				msrControl.SetValue(MeasureID.IntervalAmplitudeMin, strAmp = "");
				msrControl.SetValue(MeasureID.IntervalAmplitudeMax, strAmp = "");
				msrControl.SetValue(MeasureID.IntervalAmplitudeAbsOffset, strAmp = "");
				msrControl.SetValue(MeasureID.IntervalAmplitudeAbs, strAmp = "");
			}


			// The list is rendered once, after every cell has been set, and then the form
			// repaints.
			msrControl.RenderFeatureList();

			Refresh();
		}

		//publishing

		PublishParametersType IPublishable.GetPublishParametersType()
		{
			return PublishParametersType.QuickAnalysis;
		}

		PublishDataFormat IPublishable.PublishTo(PublishDump Dump)
		{
			bool method1 = true;

			if (method1)
			{
				// Switches the current thread to the configured culture before any values are
				// formatted for output.
				Thread.CurrentThread.CurrentCulture = Config.Data.CurrentCultureInfo;
				Thread.CurrentThread.CurrentUICulture = Config.Data.CurrentCultureInfo;
			}

			if (Dump.ProcessingViewModeList == null)
				Dump.ProcessingViewModeList = new List<PublishProcessingViewMode>();

			//For GUI call it is 100% to be empty. Ensure it
			if (Dump.ProcessingViewModeList.Count == 0)
			{
				GlobalSubViewMode svType0 = GlobalSubViewMode.List;
				GlobalProcessingViewMode type0 = GlobalProcessingViewMode.QuickAnalysis;
				Dump.ProcessingViewModeList.Add(new PublishProcessingViewMode(type0, svType0));
			}

			return PublishCurrentView_Dump(Dump);
		}


		protected override void PublishCurrentProcessingViewMode_Dump(PublishDump Dump, PublishProcessingViewMode Mode, PublishDataFormat DataForm)
		{
			if (DataForm == PublishDataFormat.Image)
			{
				//special case - one method for rtf and bitmap
				Dump.ResetPictureIndex();

				// Dump.Bmp is filled by reference; a rendering failure only records an error code,
				// and the RTF write below still needs a non-null bitmap.
				bool hr = msrControl.ListControl.GetPicturePresentation(ref Dump.Bmp);
				if (!hr)
					Dump.ErrorCode = PublishErrorCode.FormRenderingFailed;

				bool rotate = Dump.Rotated;
				RtfExport.TextAlign align = RtfExport.TextAlign.Left;
				// Rotated output is right-aligned in the RTF.
				if (rotate)
					align = RtfExport.TextAlign.Right;

				if (Dump.Target == PublishTarget.RTF && Dump.Bmp != null)
				{
					Dump.rtf.Write_Picture(Dump.Bmp, Color.Transparent,
							SizingAndSpacing.systemScaleFactor,
							Dump.ZoomFactor, 0, rotate, align, Dump.ImageFormat);
				}
			}
			else if (DataForm == PublishDataFormat.TextReport)
			{
				Dump.AddText(msrControl.ListControl.GetTextPresentation());

				if (Dump.Target == PublishTarget.RTF && Dump.HasText)
				{
					// This writes the whole text gathered in the dump, not just the list text
					// added above.
					Dump.rtf.WriteString(Dump.WholeText.ToString(), true, 0);
				}

			}

		}




		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; msrControl is released separately
			// through DestroyAllContents.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// QuickMeasureForm
			// 
			this.ClientSize = new System.Drawing.Size(221, 144);
			this.Name = "QuickMeasureForm";
			this.ResumeLayout(false);

		}
	}
}
