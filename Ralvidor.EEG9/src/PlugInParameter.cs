namespace Ralvidor.EEG9
{
	/// <summary>
	/// One placeholder of a plug-in's command line: its type, its upper-case text ("%EDF"), the
	/// extension of the file made for it, and whether it stands for a file name.
	/// </summary>
	public class PlugInParameter
	{
		public PlugInParameter(PlugInParameterType ParamType, string ParamTypeSubst, string FileExtension = "", bool IsFileName = false)
		{
			this.ParamType = ParamType;
			this.ParamTypeSubst = ParamTypeSubst;
			this.FileExtension = FileExtension;
			this.IsFileName = IsFileName;
		}

		public PlugInParameterType ParamType { get; private set; }

		public string ParamTypeSubst { get; private set; }

		public string FileExtension { get; private set; }

		public bool IsFileName { get; private set; }
	}
}
