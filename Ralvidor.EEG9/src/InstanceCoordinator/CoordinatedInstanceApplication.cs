/*
 * Passes a file path to another running module with a check-and-activate action code, and returns
 * the boolean result of that call.
 */
using System.Windows.Forms;
using Ralvidor.EEG9.Managers;
using Ralvidor.Essentials;

namespace Ralvidor.EEG9.InstanceCoordinator
{
	public static class CoordinatedInstanceApplication
	{
		public static MainInvisibleForm MainForm;

		public static bool ActivateInOtherInstance(string _FullPathFileName)
		{
			return QuadInstanceApplication.ExecuteActionForOtherModule(_FullPathFileName, ModuleActionCode.CheckAndActivateFile);
		}
	}
}
