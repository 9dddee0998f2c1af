/*
 * Stores appearance settings for processing views in three lists, one each for chart, topographic
 * and table view modes, plus a list of window layouts keyed by processing type. The getters look
 * up an entry by its keys. For appearance, a missing entry is created, defaulted and appended, so
 * reading settings can grow the lists. SetWindowLayoutParameters stores a copy of what it
 * receives, while the getters hand out the stored objects themselves. Validate fills null lists
 * with empty ones and validates each entry; Clone deep-copies all four lists.
 */
namespace Ralvidor.Parameters
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;

	using Ralvidor.CommonData;

	public class ProcessingAppearanceParameters : IParametersBase, ICloneable
	{
		// Global parameters for common mode
		[XmlAttribute(AttributeName = "BandsFile")]
		public string BandSetCompactFileName_COMMON;

		[XmlAttribute(AttributeName = "DefScaleName")]
		public string DefaultScaleCompactFileName = "ru_sokolovs";

		[XmlElement("PlotAppearance")]
		public List<AppearanceParametersPlots> PlotAppearList_;

		[XmlElement("TopoAppearance")]
		public List<AppearanceParametersTopos> TopoAppearList_;

		[XmlElement("TableAppearance")]
		public List<AppearanceParametersTables> TableAppearList_;

		/// <summary>
		/// Linear scan that returns the index of the first entry matching both keys, or -1 when the
		/// list is null or has no match; later duplicates are never reached.
		/// </summary>
		private int GetParametersIndex<T>(List<T> AppearParList, ProcessingType ProcType, GlobalProcessingViewMode ViewMode) where T : AppearanceParametersBase
		{
			if (AppearParList != null)
			{
				for (int i = 0; i < AppearParList.Count; i++)
				{
					if (AppearParList[i].ProcType == ProcType && AppearParList[i].ViewMode == ViewMode)
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// The view mode's category picks the list, tested in the order charts, topos, tables; a
		/// mode in none of them returns null. A missing entry is created with SetDefaults and
		/// appended, so a non-null result is the stored object and edits to it persist. The result
		/// is cast with as. Asking for a T that does not match the chosen list, such as
		/// AppearanceParametersTopos with a chart mode, therefore returns null even when an entry
		/// was just created.
		/// </summary>
		public T GetParameters<T>(ProcessingType ProcType, GlobalProcessingViewMode ViewMode) where T : AppearanceParametersBase
		{
			if (ViewMode.IsCharts())
			{
				int Ind = this.GetParametersIndex<AppearanceParametersPlots>(PlotAppearList_, ProcType, ViewMode);
				if (Ind == -1)
				{
					AppearanceParametersPlots Params = new AppearanceParametersPlots(ProcType, ViewMode);
					Params.SetDefaults();
					// The list is null when the element was absent from the loaded file and
					// Validate has not run, so it is created here before appending.
					if (PlotAppearList_ == null)
					{
						PlotAppearList_ = new List<AppearanceParametersPlots>();
					}
					PlotAppearList_.Add(Params);
					Ind = PlotAppearList_.Count - 1;
				}

				return this.PlotAppearList_[Ind] as T;
			}
			if (ViewMode.IsTopos())
			{
				int Ind = this.GetParametersIndex<AppearanceParametersTopos>(TopoAppearList_, ProcType, ViewMode);
				if (Ind == -1)
				{
					AppearanceParametersTopos Params = new AppearanceParametersTopos(ProcType, ViewMode);
					Params.SetDefaults();
					if (TopoAppearList_ == null)
					{
						TopoAppearList_ = new List<AppearanceParametersTopos>();
					}
					TopoAppearList_.Add(Params);
					Ind = TopoAppearList_.Count - 1;
				}
				return this.TopoAppearList_[Ind] as T;
			}
			if (ViewMode.IsTables())
			{
				int Ind = this.GetParametersIndex<AppearanceParametersTables>(TableAppearList_, ProcType, ViewMode);
				if (Ind == -1)
				{
					AppearanceParametersTables Params = new AppearanceParametersTables(ProcType, ViewMode);
					Params.SetDefaults();
					if (TableAppearList_ == null)
					{
						TableAppearList_ = new List<AppearanceParametersTables>();
					}
					TableAppearList_.Add(Params);
					Ind = TableAppearList_.Count - 1;
				}
				return this.TableAppearList_[Ind] as T;
			}
			return null;
		}

		private const int WindowLayoutParametersCount = 8;
		[XmlElement("WindowLayout")]
		public List<WindowLayoutParameters> WindowLayoutList;

		/// <summary>
		/// Returns the stored layout for ProcType, not a copy, so a caller that changes it changes
		/// the saved settings. When none exists, it appends a defaulted, validated layout only if
		/// CreateIfAbsent is true; otherwise it returns null. The list itself is created even when
		/// nothing is added.
		/// </summary>
		public WindowLayoutParameters GetWindowLayoutParameters(ProcessingType ProcType, bool CreateIfAbsent)
		{
			if (this.WindowLayoutList == null)
			{
				this.WindowLayoutList = new List<WindowLayoutParameters>();
			}

			foreach (WindowLayoutParameters LayParams in WindowLayoutList)
			{
				if (LayParams.ProcType == ProcType)
				{
					return LayParams;
				}
			}

			if (CreateIfAbsent)
			{
				WindowLayoutParameters Ret = new WindowLayoutParameters(ProcType);
				Ret.SetDefaults();
				Ret.Validate();
				this.WindowLayoutList.Add(Ret);
				return Ret;
			}
			return null;
		}

		/// <summary>
		/// Stores a clone, so later edits to Params do not reach the saved settings. Returns true
		/// when the first entry with the same ProcType was replaced. Returns false when the clone
		/// was appended or Params is null.
		/// </summary>
		public bool SetWindowLayoutParameters(WindowLayoutParameters Params)
		{
			if (Params == null)
			{
				return false;
			}
			WindowLayoutParameters InternalParams = Params.Clone() as WindowLayoutParameters;
			if (this.WindowLayoutList == null)
			{
				WindowLayoutList = new List<WindowLayoutParameters>();
			}
			for (int i = 0; i < WindowLayoutList.Count; i++)
			{
				if (WindowLayoutList[i].ProcType == Params.ProcType)
				{
					WindowLayoutList[i] = InternalParams;
					return true;
				}
			}
			WindowLayoutList.Add(InternalParams);
			return false;
		}

		/// <summary>
		/// After this runs all four lists are non-null, and each existing entry has been validated
		/// in place.
		/// </summary>
		void IParametersBase.Validate(bool ForceReset)
		{
			if(PlotAppearList_ != null)
			{
				foreach(AppearanceParametersPlots Params in PlotAppearList_)
				{
					Params.Validate();
				}
			}
			else
			{
				this.PlotAppearList_ = new List<AppearanceParametersPlots>();
			}

			if (TopoAppearList_ != null)
			{
				foreach (AppearanceParametersTopos Params in TopoAppearList_)
				{
					Params.Validate();
				}
			}
			else
			{
				this.TopoAppearList_ = new List<AppearanceParametersTopos>();
			}

			if (TableAppearList_ != null)
			{
				foreach (AppearanceParametersTables Params in TableAppearList_)
				{
					Params.Validate();
				}
			}
			else
			{
				this.TableAppearList_ = new List<AppearanceParametersTables>();
			}

			if (this.WindowLayoutList != null)
			{
				foreach (WindowLayoutParameters Params in this.WindowLayoutList)
				{
					Params.Validate(); ;
				}
			}
			else
			{
				WindowLayoutList = new List<WindowLayoutParameters>();
			}
		}

		public object Clone()
		{
			// MemberwiseClone shares the two file-name strings, which are immutable, and the
			// lists, which the steps below replace with new lists of cloned entries.
			ProcessingAppearanceParameters ret = (ProcessingAppearanceParameters)this.MemberwiseClone();

			if (this.WindowLayoutList != null)
			{
				ret.WindowLayoutList = new List<WindowLayoutParameters>();
				foreach (WindowLayoutParameters LayoutList in this.WindowLayoutList)
				{
					ret.WindowLayoutList.Add(LayoutList.Clone() as WindowLayoutParameters);
				}
			}
			else
			{
				ret.WindowLayoutList = null;
			}

			if (this.PlotAppearList_ != null)
			{
				ret.PlotAppearList_ = new List<AppearanceParametersPlots>();
				foreach (AppearanceParametersPlots Pars in this.PlotAppearList_)
				{
					// Null entries are dropped, so the copy can hold fewer items than the source;
					// the window layout list above copies its entries without this check.
					if (Pars != null)
					{
						ret.PlotAppearList_.Add(Pars.Clone() as AppearanceParametersPlots);
					}
				}
			}
			else
			{
				ret.PlotAppearList_ = null;
			}

			if (this.TopoAppearList_ != null)
			{
				ret.TopoAppearList_ = new List<AppearanceParametersTopos>();
				foreach (AppearanceParametersTopos Pars in this.TopoAppearList_)
				{
					if (Pars != null)
					{
						ret.TopoAppearList_.Add(Pars.Clone() as AppearanceParametersTopos);
					}
				}
			}
			else
			{
				ret.TopoAppearList_ = null;
			}

			if (this.TableAppearList_ != null)
			{
				ret.TableAppearList_ = new List<AppearanceParametersTables>();
				foreach (AppearanceParametersTables Pars in this.TableAppearList_)
				{
					if (Pars != null)
					{
						ret.TableAppearList_.Add(Pars.Clone() as AppearanceParametersTables);
					}
				}
			}
			else
			{
				ret.TableAppearList_ = null;
			}

			return ret;
		}
	}
}
