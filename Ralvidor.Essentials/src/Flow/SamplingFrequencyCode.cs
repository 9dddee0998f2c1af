/*
 * Byte-sized sampling rate codes; each step up in code halves the rate, from 16 kHz at 0x00 to 250
 * Hz at 0x06.
 */
namespace Ralvidor.Essentials.Flow
{
    public enum SamplingFrequencyCode : byte
    {
        ADS1299_16KHZ = 0x00,
        ADS1299_8KHZ = 0x01,
        ADS1299_4KHZ = 0x02,
        ADS1299_2KHZ = 0x03,
        ADS1299_1KHZ = 0x04,
        ADS1299_500HZ = 0x05,
        ADS1299_250HZ = 0x06
    }
}
