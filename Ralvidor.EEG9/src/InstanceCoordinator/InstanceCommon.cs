/*
 * Holds string constants for four modules (entire, input, processing, view): an identifier for
 * each, and a second string named as that module's registry key. They are const values, so any
 * change is compiled into every caller.
 */
namespace Ralvidor.EEG9.InstanceCoordinator
{
	public class InstanceCommon
	{
		public const string MODULE_ENTIRE_ID = "EEG_STUDIO_ENTIRE";

		public const string MODULE_INPUT_ID = "EEG_STUDIO_INPUT";

		public const string MODULE_PROC_ID = "EEG_STUDIO_PROC";

		public const string MODULE_VIEW_ID = "EEG_STUDIO_VIEW";

		public const string MODULE_ENTIRE_RegistryKey = "EegStudioEntirePath";

		public const string MODULE_PROC_RegistryKey = "EegStudioProcPath";

		public const string MODULE_INPUT_RegistryKey = "EegStudioInputPath";

		public const string MODULE_VIEW_RegistryKey = "EegStudioViewPath";
	}
}
