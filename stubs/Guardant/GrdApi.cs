// Stand-in for the Guardant dongle API: no dongle is attached, so no key is ever found, login and transform fail.
using System.Threading;

namespace Guardant
{
	public static class GrdApi
	{
		private static long LastHandle;

		public static GrdE GrdStartup(GrdFMR remoteMode)
		{
			return GrdE.OK;
		}

		public static GrdE GrdCleanup()
		{
			return GrdE.OK;
		}

		public static Handle GrdCreateHandle(GrdCHM mode)
		{
			return new Handle(Interlocked.Increment(ref LastHandle));
		}

		public static GrdE GrdCloseHandle(Handle handle)
		{
			return GrdE.OK;
		}

		public static GrdE GrdSetAccessCodes(Handle handle, uint publicCode, uint readCode, uint writeCode, uint masterCode)
		{
			return GrdE.OK;
		}

		public static GrdE GrdSetFindMode(Handle handle, GrdFMR remoteMode, GrdFM flags, uint prog, uint id, uint sn, uint ver, uint mask, GrdDT type, GrdFMM models, GrdFMI interfaces)
		{
			return GrdE.OK;
		}

		/// <summary>
		/// Always NotFound with a zero id, even with a dongle attached, unlike the Guardant API,
		/// which searches attached keys.
		/// </summary>
		public static GrdE GrdFind(Handle handle, GrdF mode, out uint id, out FindInfo findInfo)
		{
			id = 0;
			findInfo = new FindInfo();
			return GrdE.NotFound;
		}

		public static GrdE GrdLogin(Handle handle, GrdLM mode)
		{
			return GrdE.NotFound;
		}

		public static GrdE GrdLogout(Handle handle)
		{
			return GrdE.OK;
		}

		/// <summary>
		/// Never transforms data.
		/// </summary>
		public static GrdE GrdTransformEx(Handle handle, uint algorithm, int dataLength, byte[] data, uint method, int ivLength, byte[] iv)
		{
			return GrdE.NotFound;
		}
	}
}
