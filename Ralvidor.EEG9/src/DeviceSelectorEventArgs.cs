using System;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Protection;
using Ralvidor.GARLARAView;
using Ralvidor.Processing;
using Timer=System.Windows.Forms.Timer;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Arguments for a device-selection event. The fields are public and writable, so a handler can
	/// change them for the handlers after it.
	/// </summary>
	public class DeviceSelectedEventArgs : EventArgs
	{
		/// <summary>
		/// 	Действие пользователя
		/// </summary>
		public bool UserAction;

		/// <summary>
		/// 	Принудительное действие. Например выводит ошибку подключения устройства в случае автоматического подключения
		/// </summary>
		public bool ForcedAction;

		public CheckedStateChange StateChange;

		/// <summary>
		/// 	constructor
		///  
		/// </summary>
		public DeviceSelectedEventArgs(bool UserAction, bool ForcedAction, CheckedStateChange StateChange)
		{
			this.UserAction = UserAction;
			this.ForcedAction = ForcedAction;
			this.StateChange = StateChange;
		}
	}

	/// <summary>
	/// 	Аргументы событий команд выбора устройства
	/// </summary>
	public class DeviceSelectorCommandEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the single device-selector command that the event is reporting.
		/// </summary>
		public DeviceSelectorCommand Command;

		public DeviceSelectorCommandEventArgs(DeviceSelectorCommand Command)
		{
			this.Command = Command;
		}
	}
}
