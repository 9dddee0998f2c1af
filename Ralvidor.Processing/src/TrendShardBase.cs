/*
 * Base for trend shards: it holds the calculator and trend kind, finds or adopts data banks, and
 * binds them to the shard with a tracer group. A bank belongs to a shard when its ShardInstanceID
 * equals the shard's InstanceID; SetupDataBank sets that ID and Belongs tests it.
 * PreProcessDataMain records whether the PreProcessData hook succeeded and copies the error code
 * onto every recalculated bank it owns. Derived shards override the protected hooks.
 * CheckRetention reports a raised result and then holds further reports until a tick count has
 * passed.
 */
using System.Collections.Generic;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;

namespace Ralvidor.Processing
{
	/// <summary>
	/// Базовый класс для элементов вызова расчётов
	/// </summary>
	public class TrendShardBase
	{
		public string Name;

		/// <summary>
		/// Set by a derived PreProcessData; PreProcessDataMain copies it onto the owned
		/// recalculated banks.
		/// </summary>
		protected DataBankErrorCode bankErrorCode;

		/// <summary>
		/// Ticks a retention lasts; zero or less disables retention in CheckRetention.
		/// </summary>
		private int RetentionTargetTickCount = 2500;
		private bool PreprocessValid = false;

		bool RetentionRunning;
		int RetentionCount;

		public int InstanceID {get; set;}

		public TrendShardArrayCalculator TrendCalc {get; protected set;}

		public TrendKind trendKind {get; set;}

		public TrendShardBase(TrendShardArrayCalculator TrendCalc,TrendKind trendKind)
		{
			this.TrendCalc=TrendCalc;
			this.trendKind=trendKind;
		}

		public virtual void SetCalculationParameters(TrendCalculationParameters CalcParams)
		{
		}

		public virtual void Destroy()
		{
		}


		public virtual bool Belongs(DataBankGeneric bank)
		{
			return (bank.ShardInstanceID==InstanceID);
		}

		protected DataBankGeneric GetExistingDataBank(TrendSlotLayout SlotLayout,List<Wrapper> wrapperList)
		{
			return GetExistingDataBank(SlotLayout.Kind,SlotLayout.ChannelConfigMode,wrapperList,SlotLayout.MatrixCompactFileName,true);
		}

		protected DataBankGeneric GetExistingDataBank(TrendSlotLayout SlotLayout,int InstanceID)
		{
			return GetExistingDataBank(SlotLayout.Kind,InstanceID);
		}



		protected DataBankGeneric GetExistingDataBank(TrendKind Kind,TrendChannelConfigurationMode ChannelConfigMode,List<Wrapper> wrapperList,string ChannelMatrixFileName,bool CheckBelong)
		{
			return GetExistingDataBank(TrendCalc.Banks,Kind,ChannelConfigMode,wrapperList,ChannelMatrixFileName,CheckBelong);
		}

		/// <summary>
		/// Takes the first bank of the same kind, owned by this shard when CheckBelong is set. In
		/// InputSelectionList mode the bank must match the wrapper list, in compact matrix mode the
		/// matrix file; any other mode takes the first kind match. Null banks give null.
		/// </summary>
		public DataBankGeneric GetExistingDataBank(DataBankArray banks,TrendKind Kind,TrendChannelConfigurationMode ChannelConfigMode,List<Wrapper> wrapperList,string _ChannelMatrixFileName,bool CheckBelong)
		{
			if (banks==null)
			{
				return null;
			}

			DataBankGeneric result=null;

			foreach (DataBankGeneric b in banks)
			{
				if (!CheckBelong || Belongs(b))
				{
					if (b.Kind.TheSameAs(Kind))
					{
						if (ChannelConfigMode==TrendChannelConfigurationMode.InputSelectionList)
						{
							if (!b.CompliesWrappersList(wrapperList))
							{
								continue;
							}

							result=b;
							break;
						}

						if (ChannelConfigMode==TrendChannelConfigurationMode.MontageMatrix_compact)
						{
							if (!b.CompliesChannelMatrix(_ChannelMatrixFileName))
							{
								continue;
							}

							result=b;
							break;
						}

						result=b;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the first bank this shard owns, or null when the calculator has no banks.
		/// </summary>
		protected DataBankGeneric GetExistingDataBank(TrendKind Kind)
		{
			if (TrendCalc.Banks==null)
			{
				return null;
			}

			foreach (DataBankGeneric b in TrendCalc.Banks)
			{
				if (this.Belongs(b))
				{
					return b;
				}
			}

			return null;
		}

		/// <summary>
		/// The first owned bank that also matches the kind and instance ID, or null.
		/// </summary>
		protected DataBankGeneric GetExistingDataBank(TrendKind Kind,int InstanceID)
		{
			if (TrendCalc.Banks==null)
			{
				return null;
			}

			DataBankGeneric result=null;

			foreach (DataBankGeneric b in TrendCalc.Banks)
			{
				if (this.Belongs(b) && b.CompliesInstanceID(Kind,InstanceID))
				{
					result=b;
					break;
				}
			}

			return result;
		}



		/// <summary>
		/// Old banks are reused only outside Recalculation mode and are matched without an
		/// ownership check. A bank found is added to the current banks and claimed by SetupDataBank
		/// with its tracer group left unchanged.
		/// </summary>
		public DataBankGeneric GetExistingFromOldDataBanks(TrendKind CheckKind,TrendSlotLayout SlotLayout,List<Wrapper> WrappersList)
		{

			DataBankGeneric bank=null;

			if (TrendCalc.GlobalMode!=GlobalTrendCalculatorMode.Recalculation && TrendCalc.Old_Banks!=null)
			{		
				bank=this.GetExistingDataBank(TrendCalc.Old_Banks,CheckKind,SlotLayout.ChannelConfigMode,WrappersList,SlotLayout.MatrixCompactFileName,false);

				if (bank!=null)
				{
					TrendCalc.Banks.AddValueBank(bank);
					this.SetupDataBank(SlotLayout,bank,WrappersList,false);
				}
			}

			return bank;
		}


		public virtual void UpdateBanks(TrendSlotLayout SlotLayout,List<Wrapper> WrappersList)
		{
		}


		/// <summary>
		/// Draws up to 10000 random tracer values, ORed with the base type. A candidate that equals
		/// the group of a traced bank with the same base type is rejected. If every draw is
		/// rejected, the bare base type value is returned.
		/// </summary>
		protected int GetUniqueTracer(TrendKind kind)
		{
			int id=0;

			while (id++ < 10000)
			{
				int tracerID=CommonProc.GetRandom(65535);
				int GroupID= (int) kind.BaseType | tracerID;

				foreach (DataBankGeneric b in TrendCalc.Banks)
				{
					DataBankTracedElements bank=b as DataBankTracedElements;
					if (bank!=null)
					{
						if (bank.Kind.BaseType==kind.BaseType && bank.TracerGroupID==GroupID)
						{
							GroupID=-1;
							break;
						}
					}
				}

				if (GroupID!=-1)
				{
					return GroupID;
				}

			}

			return (int)kind.BaseType;
		}

		/// <summary>
		/// Получение идентификатора трейсера
		/// </summary>
		protected virtual int GetTraceGroup(TrendKind kind)
		{
			switch (kind.BaseType)
			{
				case TrendBaseDataType.ArraysVar:
				case TrendBaseDataType.ArraysStat:
				case TrendBaseDataType.ProcessedEEG:
				case TrendBaseDataType.DFA:
				case TrendBaseDataType.AmplitudeEnvelope:
				case TrendBaseDataType.NoiseDetector:
				case TrendBaseDataType.AccelerationProcessed:
				case TrendBaseDataType.MovementDetector:
				case TrendBaseDataType.Delta_Theta_relation:
				case TrendBaseDataType.NIRSValues:
				case TrendBaseDataType.NIRSState:
				case TrendBaseDataType.EKGIntervals:
				case TrendBaseDataType.Artifacts:

					return ((int)kind.BaseType+kind.Modification);

				case TrendBaseDataType.CustomArrays:
					return GetUniqueTracer(kind);
			}

			// The chaser keeps a value only where it changes, so each of its trends (amplitude...) has
			// times of its own: its bank takes a tracer of its own, as the custom arrays do.
			if (kind.ShardBaseDataType==TrendBaseDataType.Chaser)
			{
				return GetUniqueTracer(kind);
			}

			// The dashboard's other kinds (Shredder2, DC...) are grouped the same way, the key the
			// biofeedback manager looks the tracer of its kind up by.
			return ((int)kind.BaseType+kind.Modification);
		
		}


		/// <summary>
		/// Recalculation is marked only when the layout requires it. The layout's instance ID and
		/// this shard's ownership are stored, and the tracer group is set unless
		/// UpdateTracerGroupEnabled is false.
		/// </summary>
		protected virtual void SetupDataBank(TrendSlotLayout SlotLayout,DataBankGeneric bank,List<Wrapper> WrappersList,bool UpdateTracerGroupEnabled=true)
		{
			if (bank==null)
			{
				return;
			}


			if (SlotLayout.RequiresRecalculation)
			{
				bank.Recalculated=true;
			}

			bank.SetChannelConfiguration(SlotLayout,WrappersList);
			bank.InstanceID_=SlotLayout.InstanceID;
			bank.ShardInstanceID=InstanceID;

			if (UpdateTracerGroupEnabled)
			{
				DataBankTracedElements tracedArrayBank=bank as DataBankTracedElements;
				if (tracedArrayBank!=null)
				{
					tracedArrayBank.TracerGroupID=GetTraceGroup(bank.Kind);
				}
			}
		}


		/// <summary>
		/// Applies only to traced banks this shard owns that already have a tracer.
		/// </summary>
		protected void UpdataDefaultTracerOffsetInc(int OffsetInc)
		{
			foreach (DataBankGeneric b in this.TrendCalc.Banks)
			{
				DataBankTracedElements bank=b as DataBankTracedElements;

				if (bank!=null && Belongs(bank) && bank.Tracer!=null)
				{
					bank.Tracer.DefaultOffsetInc=OffsetInc;
				}
			}
		}

		public bool Valid()
		{
			return PreprocessValid;
		}

		/// <summary>
		/// Must run before Valid is read; the error code reaches only banks that are recalculated
		/// and owned.
		/// </summary>
		public void PreProcessDataMain()
		{
			PreprocessValid=PreProcessData();

			foreach (DataBankGeneric b in TrendCalc.Banks)
			{
				if (b.Recalculated && Belongs(b))
				{
					b.BankErrorCode=bankErrorCode;
				}
			}

		}


		/// <summary>
		/// Derived overrides call this first so that retention starts from a clean state.
		/// </summary>
		protected virtual bool PreProcessData()
		{
			this.ResetRetention();
			return true;
		}

		public virtual bool ProcessSegment(TickInterval interval)
		{
			return false;
		}


		public bool PostProcessDataMain()
		{
			return PostProcessData();
		}

		protected virtual bool PostProcessData()
		{
			return true;
		}
	
		/// <summary>
		/// The element is added and stats are updated before the tracer check, whose result at
		/// Offset is returned.
		/// </summary>
		protected virtual bool AddDataElement(DataBankTracedElements bank,DataElementBase element,long Offset,UpdateStatsMode statsMode=UpdateStatsMode.Stats,int MasterStatsElementIndex=-1)
		{
			bank.AddDataElement(element);
			bank.UpdateElementStats(element,statsMode,MasterStatsElementIndex);
				return bank.CheckTracer(TrendCalc.session,Offset);
		}

		protected virtual bool ExtendTracer(DataBankTracedElements bank)
		{
			return bank.ExtendTracer();
		}



		public void SetRetention_(int TargetTickCount)
		{
			RetentionTargetTickCount=TargetTickCount;
			ResetRetention();
		}


		protected void ResetRetention()
		{
			RetentionCount=0;
			RetentionRunning=false;
		}

		/// <summary>
		/// Example, target 2500 with Length 1000 per call: a true Result starts retention and
		/// returns true. The next two calls count 1000 and 2000 and return false, even if Result is
		/// true. The fourth reaches 3000, ends retention and returns true.
		/// </summary>
		public virtual bool CheckRetention(bool Result,int Length)
		{
			if (RetentionTargetTickCount<=0)
			{
				return Result;
			}

			if (RetentionRunning)
			{
				RetentionCount=RetentionCount+Length;
			}

			if (Result && !RetentionRunning)
			{
				RetentionCount=0;
				RetentionRunning=true;
				return true;
			}

			if (RetentionRunning && (RetentionCount>=RetentionTargetTickCount))
			{
				RetentionRunning=false;
				return true;
			}

			return false;
		}





		/// <summary>
		/// Gives "SHARD", the kind, then the hash code in hexadecimal with at least two digits.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder result=new System.Text.StringBuilder();

			result.Append("SHARD "+trendKind.ToString());

			result.Append(" ["+this.GetHashCode().ToString("X2")+"]");

			return result.ToString();
		}



	}
}
