using System;


namespace Ralvidor.Essentials {
	/// <summary>
	/// Результат выполнения процедуры обнаружения подключеных приборов на конкретном интерфейсе
	/// </summary>
	public enum LowLevelLibraryEnumerateResult { Unknown = 0, Ok = 1, InternalError = 2, NoDevices = 3, Exception = 4, NoService = 5, ServiceFail = 6 };

}
