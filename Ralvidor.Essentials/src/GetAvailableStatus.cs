using System;


namespace Ralvidor.Essentials {
	/// <summary>
	/// Результат выполнения процедуры обнаружения
	/// </summary>
	public enum GetAvailableStatus { OK = 0, NoDataPoll = 1, NoDataRead = 2, Fail = 3, ReadFail = 4, AdapterFail = 5, Exceed = 6, Exception = 7 };

}
