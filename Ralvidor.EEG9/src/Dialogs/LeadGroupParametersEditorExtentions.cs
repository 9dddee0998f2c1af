using Ralvidor.CommonData.Composite;
using Ralvidor.EEG9.Properties;

namespace Ralvidor.EEG9.Dialogs
{
	/// <summary>
	///	Вспомогательные методы для окна редактирования параметров группы отведений.
	/// </summary>
	public static class LeadGroupParametersEditorExtentions
	{
		/// <summary>
		///		Возвращает строку, содержащую имя группы, отформатированное таким образом, чтобы служебный идентификатор
		/// группы показывался только в случае, если включен тестовый режим.
		///		<para/>
		///		Предполагается, что строки будут использоваться в сообщениях об ошибках, поэтому применяется форматирование
		/// для выделения кавычками (<i>параметр Quoted</i>) - это как для текущей, так и для английской локализации
		/// интерфейса "eeg9". Если нужно форматирование без кавычек, то необходимо указать параметр Quoted как
		/// <b>false</b>.
		/// </summary>
		/// <param name="group"> Экземпляр группы отведений, для которой необходимо вернуть строку имени. </param>
		/// <param name="Quoted">
		///		<b>true</b>, чтобы возвращаемое имя содержало кавычки; <b>false</b> в противном случае.
		/// </param>
		public static string GetDisplayName(this ElectrodeGroup group, bool Quoted)
		{
            // The ID is written as eight upper-case hex digits, zero-padded, so 255 shows as
            // "000000FF"; the bracketed ID appears only in test mode and never in user-facing text
            // otherwise. With Quoted false and test mode off, BaseName is returned unchanged.
            if (Program.TestModeEnabled)
                if (Quoted) return string.Format("\"{0}\" [{1}]", group.BaseName, group.ID.ToString("X8")); else return string.Format("{0} [{1}]", group.BaseName, group.ID.ToString("X8"));
            else
                if (Quoted) return string.Format("\"{0}\"", group.BaseName); else return group.BaseName;
		}
	}
}
