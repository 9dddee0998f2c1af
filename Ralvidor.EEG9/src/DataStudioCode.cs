/*
 * Nine unsigned codes, numbered 1 through 9 without gaps, let callers compare a raw numeric reply
 * against a named case instead of a bare number.
 */
namespace Ralvidor.EEG9
{
	/// <summary>The fault codes the database program answers a workstation's request with.</summary>
	public static class DataStudioCode
	{
		/// <summary>
		/// Numbering starts at 1, so no listed fault uses 0.
		/// </summary>
		public const uint DATABASE_PRIVATE_CONTEXT_NOT_EXIST = 1;
		public const uint DATABASE_NEW_EXAM_INSERT_ERROR = 2;
		public const uint DATABASE_PRIVATO_LOCK_CREATE_ERROR = 3;
		public const uint DATABASE_UNKNOWN_ERROR = 4;
		public const uint DATABASE_CATALOG_TREE_EXIST = 5;
		public const uint DATABASE_STATUS_DATA_EQUIPMENT_ERROR = 6;
		public const uint DATABASE_ERROR_UPLOADING_FILE = 7;
		public const uint DATABASE_PRIVATE_CONTEXT_NOT_EXIST_DB_EXIST = 8;
		public const uint DATABASE_APPLICATION_IS_NOT_CONNECTED = 9;
	}
}
