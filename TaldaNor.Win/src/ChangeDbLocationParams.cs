/*
 * Bundles a DatabasesListItem, fixed at construction, with a settable new path and an old-file
 * deletion flag.
 */
using TaldaNor.Configuration;

namespace TaldaNor.Win
{
	internal class ChangeDbLocationParams
	{
		public readonly DatabasesListItem DatabaseInfo;

		public ChangeDbLocationParams(DatabasesListItem di)
		{
			this.DatabaseInfo = di;
		}

		public string NewPath { get; set; }

		public bool DeleteOldFiles { get; set; }
	}
}
