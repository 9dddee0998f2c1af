using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Ralvidor.Essentials.Smart
{
    /// <summary>
    /// Protocol constants and version helpers shared by the amplifier code. Positions are byte
    /// offsets from the start delimiter.
    /// </summary>
    public static class SmartConst
    {
        // константы протокола

        /// <summary>
        /// признак начала пакета формата Smart
        /// </summary>
        public const Byte START_DELIMITER = 0xA5;

        /// <summary>
        /// признак конца пакета формата Smart
        /// </summary>
        public const Byte END_DELIMITER = 0x5A;

        //  признак начала сервисных данных (импеданс или события)
        public const Byte SERVICE_DATA_MARKER = 0xA5;

        // размеры полей DWORD и WORD в структурах пакетов
        public const Int32 DwordSize = 4;
        public const Int32 WordSize = 2;

        // размер заголовка пакета формата Smart
        public const Int32 PacketHeaderLength = 4;

        // смещения фиксированных полей в пакете формата Smart
        public const Int32 PacketTypePosition = PacketHeaderLength - 3;
        public const Int32 PacketDataTypePosition = PacketHeaderLength - 2;
        public const Int32 PacketStatusPosition = PacketHeaderLength - 1;
        public const Int32 PacketCheckSumPosition = PacketHeaderLength - 0;
        public const Int32 DataPosition = PacketHeaderLength + 1;

        // допустимый размер пакета формата Smart (число данных без учета заголовка и конечного признака)
        public const Int32 CONTENTS_LENGTH_MIN = 5;
		public const Int32 CONTENTS_LENGTH_MAX = 200;

        // базовые части имен Bluetooth-устройств
        public const string _RalvidorBT122DeviceBaseID = "MITSARBT";
        private const string _SmartDRYDeviceBaseID = "SMARTDRY";
        private const string _SmartBCIDeviceBaseID = "SMARTBCI";
        private const string _SmartBFB_DeviceBaseID = "SMARTBFB";
        private const string _RalvidorBFB_DeviceBaseID = "MITSARBFB";
        private const string _MindTrainer_DeviceBaseID = "MINDTRAINER";
        public const string _BririroBTDeviceBaseID = "BRIRIRO";
        public const string _SmartSilabsDeviceBaseID = "SBCI";
        public const string _BFBSilabsDeviceBaseID = "MBFB";
        private const string _RalvidorBTDeviceBaseID = "RALVIDOR";

        /// <summary>
        /// величина одного отсчета для индекса усиления
        /// </summary>
        public static float GetStandardUnitsPerSample(int GainIndex)
        {
            float quant = 1.864f;
            switch (GainIndex)
            {
                case 1:
                    return 1f / (quant * 1f);
                case 2:
                    return 1f / (quant * 2f);
                case 3:
                    return 1f / (quant * 4f);
                case 4:
                    return 1f / (quant * 6f);
                case 5:
                    return 1f / (quant * 8f);
                case 7:
                    return 1f / (quant * 24f);
                default:
                    return 1f / (quant * 12f);
            }
        }

        /// <summary>
        /// коэффициент усиления для индекса усиления
        /// </summary>
        public static float GainCodeToFactor(int Index)
        {
            switch (Index)
            {
                case 1:
                    return 1f;
                case 2:
                    return 2f;
                case 3:
                    return 4f;
                case 4:
                    return 6f;
                case 5:
                    return 8f;
                case 7:
                    return 24f;
                default:
                    return 12f;
            }
        }

        /// <summary>
        /// Code 0 and code 3 return fixed values and ignore spread. Any other code quarters the
        /// input, so 8e6 gives 2e6.
        /// </summary>
        public static double GetCorrectedSpread(int Code, double spread)
        {
            switch (Code)
            {
                case 0:
                    return 2.4e+06;
                case 3:
                    return 700000d;
            }
            return spread / 4d;
        }

        /// <summary>
        /// пакет содержит сигналы
        /// </summary>
        public static bool IsSignalPacket(this SmartConst.PacketType packettype)
        {
            if ((byte)packettype < (byte)PacketType.PACK_SIGNALS)
                return false;
            switch (packettype)
            {
                case PacketType.PACK_EVENT:
                case PacketType.PACK_RESERVED:
                case PacketType.PACK_IMPEDANCES_24:
                case PacketType.PACK_IMPEDANCES_32:
                case PacketType.PACK_IMPEDANCES_64:
                case PacketType.PACK_NONE:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// режим протокола по имени Bluetooth-устройства
        /// </summary>
        public static ProtocolMode GetProtocolModeForCommonSmartDevice(ProtocolClassID ProtocolID, string BTDeviceName)
        {
            List<string> baseIDs = new List<string>();
            if (ProtocolID == ProtocolClassID.SMART_LOWLEVEL_BT122)
            {
                baseIDs.Add(_RalvidorBT122DeviceBaseID);
            }
            else
            {
                baseIDs.Add(_BFBSilabsDeviceBaseID);
                baseIDs.Add(_SmartBCIDeviceBaseID);
                baseIDs.Add(_SmartSilabsDeviceBaseID);
                baseIDs.Add(_BririroBTDeviceBaseID);
                baseIDs.Add(_MindTrainer_DeviceBaseID);
                baseIDs.Add(_SmartBFB_DeviceBaseID);
                baseIDs.Add(_RalvidorBFB_DeviceBaseID);
                baseIDs.Add(_RalvidorBTDeviceBaseID);
                baseIDs.Add(_SmartDRYDeviceBaseID);
            }

            // Spaces are stripped so that a name such as "SMART BCI" still matches "SMARTBCI".
            // ToUpper uses the current culture.
            string name = BTDeviceName.Replace(" ", "").ToUpper();
            string foundID = null;
            foreach (string id in baseIDs)
            {
                if (name.Contains(id))
                {
                    foundID = id;
                    break;
                }
            }

            ProtocolMode mode = ProtocolMode.Undefined;
            if (foundID == _SmartBCIDeviceBaseID || foundID == _SmartSilabsDeviceBaseID || foundID == _SmartDRYDeviceBaseID)
            {
                mode = ProtocolMode.SmartOriginal;
            }
            else if (foundID == _MindTrainer_DeviceBaseID || foundID == _RalvidorBFB_DeviceBaseID || foundID == _SmartBFB_DeviceBaseID || foundID == _BFBSilabsDeviceBaseID)
            {
                mode = ProtocolMode.SmartBFB;
            }
            else if (foundID == _BririroBTDeviceBaseID || foundID == _RalvidorBT122DeviceBaseID)
            {
                mode = ProtocolMode.Smart201;
            }
            else if (foundID == _RalvidorBTDeviceBaseID)
            {
                // A RALVIDOR name is only accepted as Smart201 outside the Silabs protocol. Under
                // Silabs it stays Undefined.
                if (ProtocolID == ProtocolClassID.SMART_LOWLEVEL_SILABS)
                    mode = ProtocolMode.Undefined;
                else
                    mode = ProtocolMode.Smart201;
            }
            return mode;
        }

        /// <summary>
        /// Each mode maps to a version that GetProtocolModeForVersion sends back to the same mode:
        /// 93 gives SmartOriginal, 94 gives Smart201 and 97 gives SmartBFB. Undefined gives 0.
        /// </summary>
        public static int GetCommonVersionForProtocolMode(ProtocolMode protocolMode)
        {
            switch (protocolMode)
            {
                case ProtocolMode.SmartOriginal:
                    return 93;
                case ProtocolMode.Smart201:
                    return 94;
                case ProtocolMode.SmartBFB:
                    return 97;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Any version not listed, including 0, is treated as SmartOriginal.
        /// </summary>
        public static ProtocolMode GetProtocolModeForVersion(int version)
        {
            switch (version)
            {
                case 80:
                case 84:
                case 85:
                case 94:
                case 95:
                case 99:
                    return ProtocolMode.Smart201;
                case 97:
                case 120:
                case 121:
                case 122:
                    return ProtocolMode.SmartBFB;
                default:
                    return ProtocolMode.SmartOriginal;
            }
        }

        /// <summary>
        /// Only version 97 runs in bio mode. The same version is the only one with indexed
        /// referents.
        /// </summary>
        public static bool IsSmartInBioMode(int version)
        {
            return version == 97;
        }

        public static bool AreSmartReferentsIndexed(int version)
        {
            return version == 97;
        }

        /// <summary>
        /// This list is separate from GetProtocolModeForVersion. For example, 94 maps to Smart201
        /// there but is not a Smart version here.
        /// </summary>
        public static bool IsSmartVersion(int version)
        {
            switch (version)
            {
                case 92:
                case 93:
                case 96:
                case 97:
                case 98:
                case 100:
                case 120:
                case 121:
                case 122:
                    return true;
                default:
                    return false;
            }
        }



        /// <summary>
        /// Команды управления электроэнцефалографом
        /// </summary>
		public enum DeviceCommand : byte
		{
			CMD_NOP                         = 0x00,   // пустая команда 0

			CMD_START_SIGNALS               = 0x83,   // с остановкой записи
			CMD_START_TEST_                 = 0x84,   // с остановкой записи
			CMD_SET_SHORTS_OLD              = 0x85,   // команда замкнуть измерительные входы
			CMD_STOP                        = 0x86,   // команда прекращения передачи данных
			CMD_SET_REFERENTS               = 0x87,   // задание опорного потенциала
			CMD_START_RECORD                = 0x8A,    // с остановкой выдачи
			CMD_STOP_RECORD                 = 0x8B,    // остановка записи
			CMD_SEND_INFO                   = 0x8C,    // зпрос информации о примере и ревизии прибора
			CMD_SEND_IDS                    = 0x8D,    // запрос информации об устройствах подключенных к прибору
			CMD_NEW_IMPEDANCES_ENA          = 0x90,   // включить режим расширенного контроля импеданса
			CMD_NEW_IMPEDANCES_DIS          = 0x91,  // выключить режим расширенного контроля импеданса
			CMD_SEND_INFO_EXT               = 0x92,        // запрос расширенной информации о gain
			CMD_ACCELEROMETER_ENA           = 0x93,    // включить передачу данных акселерометра
			CMD_ACCELEROMETER_DIS           = 0x94,    // выключить передачу данных акселерометра
			CMD_STANDBY_TIMEOUT             = 0x9A,    // запись времени выключения прибора при отсутствии сигнала
			CMD_SET_ADS_GAIN                = 0x9B,    // установка усиления для ads1194
			CMD_GET_QUANTS_PER_UV           = 0x9C,    // получение коэффицентов пересчета
			CMD_GET_ADS_GAINS               = 0x9D,    // получение установленного усиления ADS1194
			CMD_NUMBER_OF_CHANNELS          = 0x9E,    // получить количество каналов
			CMD_GET_HI_RES_CHANNELS         = 0x9F,    // получить список каналов с высоким разрешением
			CMD_START_TEST_1                = 0xA3,                   
			CMD_GET_DISK_INFO               = 0xA5,
			CMD_START_RECORD_HI_RES         = 0xA6,    // (старт записи с правильной нумерацией) с остановкой выдачи
			CMD_START_RECORD_EX_HI_RES      = 0xA7,    // (старт записи с правильной нумерацией) с остановкой выдачи
			CMD_START_SIGNALS_500           = 0xA8,   // с остановкой записи
			CMD_SET_ALL_ADS_GAINS           = 0xAA,
			CMD_SEND_IDS_EX                 = 0xAC,
			CMD_SET_SHORTS_NEW              = 0xAE,   // команда замкнуть измерительные входы
			CMD_BATTERY_INFO                = 0xAF,
			CMD_FTDI_CONNECT                = 0xB1,         // говорим, что прибор подключен, не надо стучаться в порт FTDI и проверять его подключен ли
			CMD_FTDI_DISCONNECT             = 0xB2,         // говорим, что прибор отключился, можно не стучаться в порт FTDI и не проверять его подключен ли. Нужно вызывать перед его отключением
			CMD_STIMUL                      = 0xB3,
			CMD_START_SIGNALS_32            = 0xB4,   // с остановкой записи
			CMD_FIRMWARE_UPDATE             = 0xB5,         // переключение в режим обновление прошивки
			CMD_FIRMWARE_LENGTH             = 0xB6,         // запись длины прошивки
			CMD_FIRMWARE_RESET              = 0xB7,         // перезагрузка
			CMD_BT_DEINIT                   = 0xB8,         // выключение блютуза при выходе из программы
			CMD_IMP_THRESHOLD               = 0xB9,        // установка величины порога для импеданса
			CMD_START_SIGNALS_32x8          = 0xBA,		    //32 канала, каждый передается 8 раз
			CMD_SET_HI_RES_BAUDRATE         = 0xBB,        // установка битрейта для режимов с высоким разрешением
			CMD_START_TEST_HR_              = 0xBC,   // с остановкой записи
			CMD_START_TEST_HR_1             = 0xBD,   // с остановкой записи
			CMD_SET_INTERFACE_93            = 0xC0,
			CMD_SEND_DEVICE                 = 0xC1,  // послать информацию о поддерживаемых  процессе и устрйстве
			CMD_SEND_STATE                  = 0xC2,   // послать событие со состоянием (PACK_EVENT + EVENT_STATE)
			CMD_STIMULS_START               = 0xC3,    // стимулятор в режим СТАРТ.
			CMD_STIMULS_STOP                = 0xC4,    // стимулятор в режим СТОП
			CMD_SINGLE_STIMUL               = 0xC5,    // раздражитель одиночный (1 посылка)
			CMD_STIMUL_PARAMS               = 0xC6,    // раздражитель A: задать параметры
			CMD_STIMUL_PARAM                = 0xC7,    // раздражитель A: увеличить один параметр
			CMD_DOUBLE_STIMUL               = 0xC8,    // раздражитель B двойной (2 посылки)
			CMD_SET_HEADER                  = 0xC9,    // запись заголовка
			CMD_APPEND_HEADER               = 0xCA,    // дозапись заголовка
			CMD_CANCEL_HEADER               = 0xCB,    // отменить запись заголовка
			CMD_START_RECORD_EX             = 0xCC,         // с остановкой выдачи
			CMD_START_RECORD_500            = 0xCD,
			CMD_START_RECORD_EX_500         = 0xCE,
			CMD_SEND_INFO_32                = 0xD0,    // Запрос расширенной информации версий ПО
			CMD_SEND_INFO_2                 = 0xD1,    // Запрос информации от загрузчика
			CMD_SEND_FIRMWARE_VERSIONS      = 0xD2,    // Запрос версий ПО
			CMD_BFB_HI_RES_ON               = 0xD3,    // включить режим BFB с высоким разрешением
			CMD_BFB_HI_RES_OFF              = 0xD4,    // выключить режим BFB с высоким разрешением
			CMD_SEND_INFO_64                = 0xD5,    // Запрос расширенной информации  по 64 каналам версий ПО
			CMD_GET_WIFI_PARAMS             = 0xD8,    // отправить информацию о параметрах WiFi
			CMD_SET_WIFI_PARAMS             = 0xD9,    // установить информацию о параметрах WiFi
			CMD_CONNECT_WIFI                = 0xDA,    // подключиться к указанней сети
			CMD_DISCONNECT_WIFI             = 0xDB,    // отключиться от WiFi
			CMD_SET_SYMMETRIC_MODE          = 0xde,    // расширенный симметричный режим
            CMD_START_SIGNALS_1000          = 0xE0,    // команда передачи сигналов в режиме высокого разрешения: 1000Hz  (ENAB_1000)
            CMD_START_TEST_1000_            = 0xE1,    // команда передачи сигналов в режиме высокого разрешения: 1000Hz, 32 канала  (ENAB_1000)
			CMD_START_TEST__1_1000          = 0xE2,    // команда передачи сигналов в режиме высокого разрешения: 1000Hz, 32 канала  (ENAB_1000)
			CMD_SET_COMPRESS_MODE_250       = 0xE4,    // установка рёжима компрессии 250 Гц
			CMD_SET_COMPRESS_MODE_500       = 0xE7,    // установка рёжима компрессии 500 Гц
			CMD_SET_COMPRESS_MODE_STANDARD  = 0xE8     // установка рёжима компрессии 125 Гц
		}; // DeviceCommand

        /// <summary>
        /// Типы информационных пакетов
        /// </summary>
		public enum PacketType : byte
		{
			PACK_UNKNOWN				= 0x00,		// неизвестный пакет
			PACK_COMMAND				= 0x01,		// Команда
			PACK_CONFIRM				= 0x02,		// Подтверждение
			PACK_INFO					= 0x03,		// Пакет с информацией от прибора
			PACK_SIGNALS				= 0x04,		// 11-битовый пакет с сигналами, 12 каналов
			PACK_IMPEDANCES_24			= 0x05,		// Пакет с импедансами, 24 бит
			PACK_EVENT					= 0x07,		// Пакет с событием
			PACK_SIGNALSBTEX			= 0x08,		// пакет с сигналами, 32 канала
			PACK_RESERVED				= 0x09,		// Зарезервированный пакет
			[XmlIgnore] SignalGain300UV				= PACK_SIGNALS_24,
			PACK_SIGNALS_24				= 0x0A,		// 11-битовый пакет с сигналами, 24 канала
			PACK_SIGNALS_32				= 0x0B,		// 11-битовый пакет с сигналами, 32 канала
			PACK_SIGNALS_8				= 0x0C,		
			PACK_SIGNALS_16				= 0x0D,		
			PACK_SIGNALS_2				= 0x0E,
			PACK_IMPEDANCES_32			= 0x10,		// Пакет с импедансами, 32 бит
			PACK_SIGNALS_64				= 0x11,		// 11-битовый пакет с сигналами, 64 канала
			PACK_IMPEDANCES_64			= 0x12,	    // Пакет с импедансами, 64 бит
			PACK_SIGNALS_8x8			= 0x13,		// пакет из 8 каналов передаваемый 8 раз
			PACK_SIGNALS_64x8			= 0x14,		// пакет из 64 каналов, передавется 8 раз
			PACK_SIGNALS_32x8			= 0x15,		// пакет из 32 каналов, передвавется 8 раз
			PACK_SIGNALS_24x2			= 0x16,		// 11-битовый пакет с сигналами, 24 канала, передается 2 раза для Bluetooth	
			PACK_SIGNALS_32x2			= 0x17,		// 11-битовый пакет с сигналами, 32 канала, передается 2 раза для Bluetooth
			PACK_SIGNALS_32x4			= 0x18,		// 11-битовый пакет с сигналами, 32 канала, передается 4 раза для Bluetooth
			PACK_SIGNALS_4				= 0x19,
			PACK_SIGNALS_8b				= 0x1A,
			PACK_SIGNALS_6				= 0x1B,
			PACK_SIGNALS_64PACKED		= 0x1D,		// пакет сжатый по BFB
			PACK_SIGNALS_64x2PACKED		= 0x1E,		// пакет с 2 отсчетами сжатых по BFB
			PACK_SIGNALS_64x2			= 0x1F,		// пакет с 2 отсчетами по 64 канала
			PACK_NONE					= 0xFF,

			// names of the recording importer: the signal packets by gain and rate
			SignalHiGain16UV			= PACK_SIGNALS,
			SignalHiGain16UV_48			= PACK_SIGNALS_2,
			SignalGain150UV				= PACK_SIGNALS_32,
			SignalOptimized64			= PACK_SIGNALS_64,
			SignalOptimized64_24		= PACK_SIGNALS_64x2,
			SignalOptimized64_12		= PACK_SIGNALS_64x8,
			SignalGain150UV_48			= PACK_SIGNALS_32x2,
			SignalChannels8				= PACK_SIGNALS_8,
			SignalGain300UV_48			= PACK_SIGNALS_24x2,
			SignalChannels16			= PACK_SIGNALS_16
		}; // PacketType


        /// <summary>
        /// Типы данных информационных пакетов
        /// </summary>
		public enum InfoType : byte
		{
			INFO_TYPE_INFO		= 0x00,	// Пакет с информацией о четности, частоте и пр.
			INFO_TYPE_IDS		= 0x01,	// Пакет с информацией об устройствах
			INFO_TYPE_INFO_EXT	= 0x02,	// Пакет с расширенной информацией об усилении и опорах
			INFO_TYPE_FILE_NAME	= 0x03,	// Пакет с информацией о имени записываемого файла
			INFO_TYPE_FILE_HEADER	= 0x04,	// Пакет с информацией о заголовке записываемого файла
			INFO_TYPE_NUMBER	= 0x05,	// Пакет с информацией о версии аппаратной части
			INFO_TYPE_DEVICE	= 0x06,	// пакет с информацией о поддерживаемых процессе и устройстве
			INFO_TYPE_STATE		= 0x07,	// пакет с информацией о состоянии
			INFO_TYPE_INFO_32	= 0x08,	// Пакет с информацией от основного процессора
			INFO_TYPE_INFO_2	= 0x09,	// Пакет с информацией от процессора USB/Bluetooth
			INFO_TYPE_VERSIONS	= 0x0A,	// Пакет со всеми версиями аппаратной части
			INFO_TYPE_ADS_GAINS	= 0x0B,	// Пакет с установленными gain ADS
			INFO_TYPE_QUANTS_PER_UV	= 0x0C,	// Пакет с коэффицентами пересчета
			INFO_TYPE_QCHANNELS		= 0x0D,	// Пакет с количеством каналов для разных режимов
			INFO_TYPE_INFO_64		= 0x0F,	// Пакет с информацией от основного процессора в 64-канальных проектах
			INFO_TYPE_HI_RES_CHANNELS = 0x10,
			INFO_TYPE_INFO_DISK = 17,	// запрос информации о свободном месте 
			INFO_TYPE_IDS_EX = 18,	// Пакет с информацией об устройствах c футерами
			INFO_TYPE_CONSOLE_LINES   = 20,
			INFO_TYPE_INFO_16			= 0x16,      // 16-канальная плата
			INFO_TYPE_INFO_BATTERY		= 0x18,      // информация об уровне заряда батарей
			INFO_TYPE_UNDEFINED			= 0xFF

	   }; // InfoType


        /// <summary>
        /// Типы данных событий
        /// </summary>
		public enum EventType : byte
		{
			EVENT_STATE					= 0x00,	// ответ на запрос состояния
			EVENT_RECORD_STOP			= 0x01,	// остановка записи 
			EVENT_INFO					= 0x02,	// событие с информацией	
			EVENT_STIM_STATE_CHANGED	= 0x03, // смена состояния стимуляции
			EVENT_INFO_2				= 0x04,	// событие с информацией	
			EVENT_DRY_ELECTRODES_STATE_CHANGED	= 0x05, // событие о состоянии элетрода	
			EVENT_INFO_16				= 0x07,  // 16-битное событие с информацией
			EVENT_BT_NAME				= 0x0A,
			EVENT_UNDEFINED				= 0xFF
	   }; // EventType


        /// <summary>
        /// Коды подтверждения 
        /// </summary>
		public enum ConfirmStatus : byte
		{
			OK					= 0x00,		// прием команды успешен
			UNKNOWN				= 0x01,		// прием команды завершился неизвестной ошибкой
			IGNORE				= 0x02,		// прием команды игнорирован
			END_OF_FILES		= 0x03,		// передача данных файловой сисемы завершена
			FILE_NOT_FOUND		= 0x04,		// файл данных или индекса не найден
			DISK_FULL			= 0x05,		// диск полон
			TIMEOUT				= 0x06,		// тайм-аут
			BUSY				= 0x07,		// устройство занято
			HEADER_OVERFLOW		= 0x08,		// превышение буфера для записи заголовка
			INVALID_DATA		= 0x09,		// некорректные переданные данные
			BLOCK_RECEIVED		= 0x0A,		// блок данных принят
			BLOCK_PROGRAMMED	= 0x0B,		// блок данных записан в память
			FIRMWARE_UPDATED	= 0x0C,		// обновление прошивки успешно завершено
			FIRMWARE_RESETED	= 0x0D,		// устройство перезагружено
			PENDING				= 0x7F,		
			ERROR				= 0xFF

		}; // ConfirmStatus



    } // End of Class: SmartConst




} // End of Enclosure: 
