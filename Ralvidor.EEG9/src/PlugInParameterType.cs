namespace Ralvidor.EEG9
{
	/// <summary>
	/// What a "%NAME" placeholder of a plug-in's command line stands for. The low bits tell the
	/// kind of data file written for it (a session with visible data is then needed); each
	/// program's own file takes a higher bit beside its kind.
	/// </summary>
	[System.Flags]
	public enum PlugInParameterType : uint
	{
		UNKNOWN = 0,
		GARLARA = 0x1,
		DATED = 0x2,
		EDF = 0x4,
		BINARY = 0x8,
		TEXT = 0x10,
		CSV = 0x20,
		VARIABLE = 0x40,
		ROOT = 0x100,
		DATA = 0x200,
		GARLARAFileName = GARLARA,
		EDFFileName = EDF,
		BINARYFileName = BINARY,
		TEXTFileName = TEXT,
		CSVFileName = CSV,
		WINEEGFileName = 0x10000 | BINARY,
		WINHRVFileName = 0x20000 | TEXT,
		BRAINLOCFileName = 0x40000 | BINARY,
		SLORETAFileName = 0x80000 | TEXT,
		LORETAFileName = 0x100000 | BINARY,
	}
}
