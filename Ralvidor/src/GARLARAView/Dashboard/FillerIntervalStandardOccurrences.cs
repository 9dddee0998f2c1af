/*
 * Interval occurrence filler created with no data bank. Every constructor passes null to the base
 * and then configures which occurrence types are shown, either as a type list or as a description
 * list. When no type list is given, the shown types default to artifact lead intervals.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;

namespace Ralvidor.GARLARAView.Dashboard
{
	public class FillerIntervalStandardOccurrences : FillerIntervalOccurrences
	{
		/// <summary>
		/// Builds a new list on every call, so callers can keep or change it freely.
		/// </summary>
		private List<GlobalOccurrenceType> GetStandardOccurrenceList()
		{
			return new List<GlobalOccurrenceType> { GlobalOccurrenceType.ArtifactLeadInterval };
		}

		public FillerIntervalStandardOccurrences(FillerGroupingParameters Grouping, FillerRenderScope RenderScope) : base(null, Grouping, RenderScope)
		{
			SetOccurrenceTypeList(GetStandardOccurrenceList());
		}

		public FillerIntervalStandardOccurrences(List<GlobalOccurrenceType> OccList, FillerGroupingParameters Grouping, FillerRenderScope RenderScope) : base(null, Grouping, RenderScope)
		{
			// A null list falls back to the default type list.
			if(OccList == null) OccList = GetStandardOccurrenceList();
			SetOccurrenceTypeList(OccList);
		}

		public FillerIntervalStandardOccurrences(List<FillerOccurrenceTypeDescription> OccDescList, FillerGroupingParameters Grouping, FillerRenderScope RenderScope) : base(null, Grouping, RenderScope)
		{
			SetOccurrenceTypeDescriptionList(OccDescList);
		}

		public FillerIntervalStandardOccurrences(FillerOccurrenceTypeDescription OccTypeDesc, FillerGroupingParameters Grouping, FillerRenderScope RenderScope) : base(null, Grouping, RenderScope)
		{
			// Wraps the single description in a one-item list.
			var OccDescList = new List<FillerOccurrenceTypeDescription>();
			OccDescList.Add(OccTypeDesc);
			SetOccurrenceTypeDescriptionList(OccDescList);
		}

	}

}
