using Ralvidor.ObsaNor;

namespace Ralvidor.CommonData
{
	/// <summary>
	/// The names the external-event code uses for examination modes (SessionExaminationMode).
	/// It stands here, beside SessionExaminationMode, since CommonData's own part cannot see it.
	/// </summary>
	public static class ExamMode
	{
		public const SessionExaminationMode ApnoeTest = SessionExaminationMode.ApnoeTest;
		// a recording made on the device's memory card (the ambulant record mode)
		public const SessionExaminationMode MemoryCard = SessionExaminationMode.AmbulantRecordOn;
	}
}
