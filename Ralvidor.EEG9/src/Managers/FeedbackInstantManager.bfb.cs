/*
 * Turns each processed signal block into one biofeedback value. Reset binds the form, session and
 * feedback manager, and must come before SetupBioProtocol, which otherwise records SessionError.
 * SetupBioProtocol builds the band set and expression array from the protocol.
 * CalculateRawFeedbackValue then evaluates the expression to a raw value and passes it through the
 * main tracking parameter. It stores both values on the session, queues a BFBCalValue on the
 * assembly line and hands the processed value to calibration. SmoothFactor and
 * StandAloneTopMultiplier link protocol setup with main-parameter initialisation.
 */
using System;
using System.Linq;

namespace Ralvidor.EEG9.Managers
{
	using Config = Config;
	using Program = Program;


	using BioTrackingMode = Ralvidor.CommonData.BioTrackingMode;

	using Band = Ralvidor.CommonData.Band;
	using BandSet = Ralvidor.CommonData.BandSet;



	using BioProtocol = Ralvidor.CommonData.BioProtocol;
	using BioTestFormula = Ralvidor.CommonData.BioTestFormula;
	using ChannelAppointment = Ralvidor.CommonData.ChannelAppointment;
	using ExpressionCoreErrorCode = Ralvidor.CommonData.ExpressionCoreErrorCode;
	using FormulaItemRole = Ralvidor.CommonData.FormulaItemRole;
	using Expression = Ralvidor.CommonData.Expression;
	using ExpressionArray = Ralvidor.CommonData.ExpressionArray;

	using BFBParameters = Ralvidor.CommonData.Biofeedback.BiofeedbackParameters;

	using Session = Ralvidor.ObsaNor.Session;
	using BiofeedbackParameters = Ralvidor.CommonData.Biofeedback.BiofeedbackParameters;
	using BFBTrackingParam = Ralvidor.CommonData.BFBTrackingParam;
	using BioFeedbackManager = Ralvidor.EEG9.BioFeedback.BioFeedbackManager;
	using Ralvidor.Parameters;
	using Ralvidor.CommonData;

	public class FeedbackInstantManager
	{
		
		DocumentForm docForm;
		Session BoundSession;
		BioFeedbackManager bfbMan;
		BFBTrackingParam MainParam;
		/// <summary>
		/// Set by ActivateBioProtocol from the protocol or by ReinitMainParam, and applied to the
		/// main parameter each time it is initialised.
		/// </summary>
		int SmoothFactor;

		internal void Reset(DocumentForm docForm, Session session_)
		{
			this.docForm = docForm;
			this.BoundSession = session_;
			this.bfbMan = docForm.BFBMan;
		}

		public void Destroy()
		{
			docForm = null;
			BoundSession = null;
			this.bfbMan = null;
			this.MainParam = null;
			this.ExprArray = null;
		}

		public void ClearMainParameter()
		{
			this.MainParam = null;
		}

		/// <summary>
		/// Picks the first parameter flagged Main, or else the first in the list. If bioCalcPars or
		/// its list is null, or the list is empty, the previous MainParam is kept and only
		/// re-initialised.
		/// </summary>
		public void InitMainTrackingParameter(BioFeedbackCalcParameters bioCalcPars,int SamplingFrequency)
		{

			if (bioCalcPars != null && bioCalcPars.TrackingParamList != null)
			{

				if (bioCalcPars.TrackingParamList.Count > 0)
					MainParam = null;
				foreach (BFBTrackingParam p in bioCalcPars.TrackingParamList)
					if (p.Main)
					{
						MainParam = p;
						break;
					}
				if (MainParam == null)
					if (bioCalcPars.TrackingParamList.Count > 0)
						MainParam = bioCalcPars.TrackingParamList[0] as BFBTrackingParam;
			}

			if(MainParam!=null)
				
			{
				MainParam.CalculateSmoothFactorValue(SmoothFactor);
				MainParam.Init(true, SamplingFrequency);
			}


			// This only changes scaling at the next ActivateBioProtocol, which is where
			// currentGlobalExpressionMultiplier is chosen.
			if (bioCalcPars != null)
				StandAloneTopMultiplier = bioCalcPars.StandAloneTopMultiplier;

		}

		/// <summary>
		/// Does nothing while no main parameter is set, for example after ClearMainParameter,
		/// though the smooth factor is still stored.
		/// </summary>
		public void ReinitMainParam(BioFeedbackCalcParameters bioCalcPars,int smoothFactor,int SamplingFrequency)
		{
			this.SmoothFactor = smoothFactor;
			if (MainParam != null)
			{
				InitMainTrackingParameter(bioCalcPars,SamplingFrequency);
			}
		}



		#region ProtocolState

		public ExpressionArray ExprArray { get; private set; }
		public BandSet Bands{ get; private set; }
		public BioTrackingMode TrackingMode { get; private set; }

		public BioProtocolError ProtocolError { get; private set; }

		public void SetupBioProtocol(BFBParameters bfbPars)
		{
			this.ProtocolError = ActivateBioProtocol(bfbPars);
			
		}

		/// <summary>
		/// Stops at the first failed step. Bands and ExprArray are cleared first, so a failed setup
		/// leaves them null, except that ExpressionError leaves Bands set.
		/// </summary>
		BioProtocolError ActivateBioProtocol(BFBParameters bfbPars)
		{

			this.Bands = null;
			this.ExprArray = null;

			if (this.BoundSession == null)
			{
				return BioProtocolError.SessionError;
			}
			
			if (bfbPars == null)
			{
				return BioProtocolError.ParametersError;
			}
			else
			{
				// Cleared before the remaining checks, so a failed setup carries no description
				// from an earlier protocol.
				bfbPars.ExpressionDescription = null;
			}

			BioProtocol prot = bfbPars.Protocol;
			if (prot == null)
			{
				return BioProtocolError.ProtocolNotDefined;
			}

			ChannelAppointment fapp = prot.GetChannelAppointment(bfbPars.BioTestIndex, -1, 0, false);
			if (fapp == null)
			{
				return BioProtocolError.AppointmentError;
			}
			BioTestFormula tform = prot.GetFormula(bfbPars.BioTestIndex, false);
			if (tform == null)
			{
				return BioProtocolError.FormulaError;
			}



			this.SmoothFactor = prot.GetSmoothFactor(bfbPars.BioTestIndex, false);
			this.TrackingMode = prot.GetTrackingMode(bfbPars.BioTestIndex, false);

			// Gets the service band set named "bfb"; the flags add it if absent, make it unique
			// and update it if it exists.
			this.Bands = Program.BandSetList.GetServiceItem("bfb", true, true, true, Ralvidor.Parameters.AddItemFlags.AddlIfAbsent | Ralvidor.Parameters.AddItemFlags.MakeUnique | Ralvidor.Parameters.AddItemFlags.UpdateIfExist);

			if (Bands == null)
			{
				return BioProtocolError.BandsError;
			}
			// The formula is assigned to the bands before the expression array is created from
			// them.
			tform.AssignToBandSet(Bands);

			Bands.Parameters.Name = prot.Parameters.Name;


			ExprArray = ExpressionArray.Create(
				Bands, ColumnEnabledState.Enabled, ExpressionArrayDescriptionMode.Auto
				);
			// Without a Main-role formula item, results are scaled by StandAloneTopMultiplier as
			// last copied by InitMainTrackingParameter, 1 by default.
			this.currentGlobalExpressionMultiplier = 1f;
			if (!tform.ContainsRole(FormulaItemRole.Main))
			{
				currentGlobalExpressionMultiplier = StandAloneTopMultiplier;
			}


			if (ExprArray != null)
			{
				bfbPars.ExpressionDescription = ExprArray.Description;
			}
			else
			{
				return BioProtocolError.ExpressionError;
			}



			return BioProtocolError.OK;
		}

		#endregion

		#region RawMainProc

		/// <summary>
		/// Returns at once unless setup succeeded. ActualTotal becomes the sample offset; Ticks
		/// goes on to calibration.
		/// </summary>
		public void CalculateRawFeedbackValue(ProcessingLink alink, long Ticks, long ActualTotal)
		{

			if (this.ProtocolError != BioProtocolError.OK)
				return;

			float rawValue;

			// While the manager is restricted, the raw value is forced to 0 but still flows
			// through processing, queuing and calibration.
			if (!bfbMan.Restricted)
				rawValue = GetProtocolExpressionValue(this.Bands, alink);
			else
				rawValue = 0f;





			BoundSession.BFBParameters.SetCurrentRAWValue(rawValue);


			float procValue = rawValue;


			// With no main tracking parameter, the processed value equals the raw one.
			if (MainParam != null)
			{
				procValue = (float)MainParam.GetProcessedValue(rawValue);
			}



			BoundSession.BFBParameters.SetCurrentProcessedValue(procValue);


			// -1 marks an unset edge; a call that finds it copies the configured user edge value.
			if (BoundSession.BFBParameters.Adjust.ActiveEdgeValue == -1f)
			{

				BoundSession.BFBParameters.Adjust.ActiveEdgeValue = Config.Data.ProcCalcPar.BioFeedbackPar.Adjust.UserEdgeValue;


			}

			long offs = ActualTotal;

			int rw = BFBTrackingParam.ConvertToBinary((float)rawValue);
			int pr = BFBTrackingParam.ConvertToBinary((float)procValue);
			// Only the edge passes through GetDecalibratedValue before its binary conversion; raw
			// and processed values are converted as they are.
			float unCalEdgeValue = (float)(BoundSession.BFBParameters.Adjust.GetDecalibratedValue((double)(BoundSession.BFBParameters.Adjust.ActiveEdgeValue)));
			int ed = BFBTrackingParam.ConvertToBinary((float)unCalEdgeValue);

			BFBCalValue bcv = new BFBCalValue(rw, pr, ed, offs);

			Program.DeviceController.AssemblyLine.AddToList(bcv);


			if (this.bfbMan != null)
			{
				// Calibration receives the processed value, not the raw one.
				this.bfbMan.CalibrateValue(procValue, Ticks);
			}

		}
		#endregion

		#region Expression
		float StandAloneTopMultiplier = 1f;
		/// <summary>
		/// Chosen at each protocol activation; a value of 1 or 0 leaves results unscaled.
		/// </summary>
		float currentGlobalExpressionMultiplier = 1f;
		/// <summary>
		/// Assigns band values to the expression array, evaluates the bands that have expressions and returns the last result,
		/// multiplied by the global expression multiplier.
		/// Returns 0, if protocol setup failed or no processing link is given.
		/// </summary>
		/// <param name="Bands"></param>
		/// <param name="procLink"></param>
		/// <returns></returns>
		float GetProtocolExpressionValue(BandSet Bands, ProcessingLink procLink)
		{
			if (this.ProtocolError != BioProtocolError.OK)
				return (0f);

			if (procLink == null)
				return 0f;

			// Range values are read from channel 1 for every band.
			int channel = 1;

			bool calcd = false;
			double Result = 0, Range = 0;

			// First pass: each band without an expression gets its averaged range over From..To
			// fixed into its expression slot before any expression is calculated.
			for (int i = 0; i < Bands.Entries.Count; i++)
			{
				Band b = Bands.Entries[i];
				if (!b.ExpressionAssigned)
				{

					Range = procLink.GetRangeValue(channel,
						b.From, b.To, Parameters.RangeProcessingMode.Average);

					Expression exprX = this.ExprArray.GetExpression(i);

					exprX.AssignFixedValue(Range);
					Result = Range;
				}
				else
				{
					calcd = true;
				}


			}

			// Runs only if some band has an expression. Result ends as the last expression band's
			// value in list order; without expression bands it stays at the last plain band's
			// range.
			if (calcd) for (int i = 0; i < Bands.Entries.Count; i++)
			{
				Band b = Bands.Entries[i];

				if (b.ExpressionAssigned)
				{
					Expression exprX = this.ExprArray.GetExpression(i);

					Range = exprX.Calculate();

					// A non-fatal outcome is reset to NotExecuted, so only fatal error codes stay
					// on the expression.
					if (exprX.ErrorCode != ExpressionCoreErrorCode.NotExecuted && !exprX.ErrorCode.IsFatal())
					{
						exprX.SetErrorCode(ExpressionCoreErrorCode.NotExecuted);
					}
					Result = Range;
				}


			}

			// Result 4 with multiplier 2.5 returns 10; a multiplier of 0 is skipped rather than
			// zeroing the output.
			if (currentGlobalExpressionMultiplier != 1f && currentGlobalExpressionMultiplier != 0f)
			{
				Result *= currentGlobalExpressionMultiplier;
			}

			return (float)Result;
		}
		#endregion

	}
}
