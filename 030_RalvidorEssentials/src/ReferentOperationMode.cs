using System;


namespace Ralvidor.Essentials {
	/// <summary>
	/// Режим работы с опорным контактом
	/// </summary>
	public enum ReferentOperationMode : UInt32 {
		/// <summary>
		/// Общий провод подключается к Ref контакту
		/// </summary>
		Joined = 0x00000000,
		/// <summary>
		/// Отсоединен совсем
		/// </summary>
		Separated = 0x10000000,
		/// <summary>
		/// Подключен к общему проводу прибора
		/// </summary>
		Grounded = 0x20000000,
		/// <summary>
		/// Подключен к опорному контакту (+)
		/// </summary>
		RefElectrode = 0x00100000,
		/// <summary>
		/// Подключен к одному из ухомочковых контактов 
		/// </summary>
		A1Electrode = 0x00110000,
		/// <summary>
		/// Подключен к одному из ухомочковых контактов 
		/// </summary>
		A2Electrode = 0x00120000,
		/// <summary>
		/// Контакты соединены между собой, а на широковолновый выход подан сигнал с сопротивлением равном сопротивлению соединения на остальных каналах
		/// </summary>
		LinkedElectrodes = 0x00150000,
		/// <summary>
		/// Extends the linked electrode group after LinkedElectrodes 0x150000.
		/// </summary>
		LinkedElectrodesEx = 0x00160000,
		LinkedCH2CH4 = 0x00170000,		
		/// <summary>
		/// Опорный воздействующий контакт. Полное название CUSTOM_REF_ELECTRODE
		/// </summary>
		RefAuxElectrode = 0x00200000,
		/// <summary>
		/// Нестандартный контакт 
		/// </summary>
		CustomElectrode = 0x01000000,
		/// <summary>
		/// Each custom value is CustomElectrode 0x01000000 plus a UID in the low bits, for example
		/// 0x01000000 + CZ 0x89 = 0x01000089.
		/// </summary>
		CustomElectrode_Cz = 0x01000089,
		CustomElectrode_BIO1 = 0x010001f5,
		CustomElectrode_BIO2 = 0x010001f6,
		CustomElectrode_BIO3 = 0x010001f7,
		CustomElectrode_BIO4 = 0x010001f8,
		CustomElectrode_BIO5 = 0x010001f9,
		/// <summary>
		/// BIO1N 0x28b plus the CustomElectrode bit gives 0x0100028b.
		/// </summary>
		CustomElectrode_BIO1N = 0x0100028b,
		CustomElectrode_BIO2N = 0x0100028c,
		/// <summary>
        /// Переменная UID
        /// </summary>
		CustomElectrodeUID_Mask = 0x000ffff,
		/// <summary>
		/// Automatic uses the top bit alone; the values from 0xfffa0000 up are reserved states that
		/// all match ProcessingModeMask.
		/// </summary>
		Automatic = 0x80000000,
		Invalid = 0xfffa0000,
		Unregular = 0xfffb0000,
		Unused = 0xfffc0000,
		Undetermined = 0xfffd0000,
		Unassigned = 0xfffe0000,
		ProcessingModeMask = 0xffff0000	
	};

}
