using System;


namespace Ralvidor.Essentials {
	/// <summary>
	/// Интерфейс общего подхода совместного и раздельного использования объекта базы данных XML
	/// </summary>
	public interface IHardwareResource {
		/// <summary>
		/// GetDeviceUIDName and IsSupported take a contact UID, with a name type and a data type
		/// selecting the variant.
		/// </summary>
		Int32 GetBioMode();
		String GetDeviceUIDName(UID uid, UIDNameType NameType);
		Boolean IsSupported(UID uid, InputDataType DataType);
		EmitterDescriptionFactory GetEmitterFactory();
	}

}
