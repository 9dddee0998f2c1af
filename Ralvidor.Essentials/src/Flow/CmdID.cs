/*
 * Command codes as uint: 0x00 to 0x09 form one numbered set and 32 to 40 a second set, whose stop
 * command is CMD_STOP_, separate from CMD_STOP.
 */
namespace Ralvidor.Essentials.Flow {
	public enum CmdID : uint {
		CMD_1298_WRITE_REG = 0x00,
		CMD_START = 0x01,
		CMD_STOP = 0x02,
		CMD_1299_WRITE_REG = 0x03,
		CMD_1299_2_WRITE_REG = 0x04,
		CMD_GET_VERSION = 0x05,
		CMD_READ_FLASH_TABLE = 0x06,
		CMD_WRITE_FLASH_TABLE = 0x07,
		CMD_SET_DATE_TIME = 0x08,
		CMD_GET_DATE_TIME = 0x09,
		CMD_STOP_ = 32,
		CMD_PLAY = 33,
		CMD_ID = 34,
		CMD_WRITE = 35,
		CMD_READ = 36,
		CMD_STIMUL = 37,
		CMD_LEDS = 38,
		CMD_REG_PACKET = 39,
		CMD_WATCHDOG = 40
	}

}
