using System;
using Ralvidor.Essentials.Smart;

namespace Ralvidor.Converters.Smart
{
    /// <summary>
    /// Для 64 каналов дела обстоят немного стандартнее - предполагаются 64 индекса усиления.
    /// См. спецификацию. Можно найти в документе Протоколы обмена с устройствами 24.07.2017.doc
    /// </summary>
    class GainDecoder64 : GainDecoder
    {
        
        public GainDecoder64()
            : base()
        {
            // Set before CreateArrays runs so buffers hold 8 packet slots and 64 gain codes.
            this.BlocksCount = 8;
            this.ValuesCount = 64;
        }


        protected override bool AllAssigned()
        {
            // All eight slots must hold a received word before a set is evaluated.
            for (int i = 0; i < 8; i++)
            {
                if (this.gainsTemp[i] == 0xFFFFFFFF)
                    return false;
            }
            return true;
        }

        protected override byte[] DecodeGains(uint[] g)
        {
            Byte[] relative = new Byte[64];
            for (int j = 0; j < 8; j++)
            {
                int d = j * 8;
                for (int i = 0; i < 8; i++)
                {
                    // Each 32-bit word carries eight 4-bit codes from the low bits up, so word j
                    // fills channels j*8 to j*8+7.
                    int k = i * 4;
                    uint mask = 0xFu << k;
                    relative[d + i] |= (byte)((g[j] & mask) >> k);
                }
            }
            for (int j = 0; j < relative.Length; j++)
			{
                // Zero codes become 6 here as well, matching the reference fallback so an empty
                // field reads as unchanged.
                if (relative[j] == 0)
                    relative[j] = 6;
			}
            return relative;
        }


        /// <summary>
        /// Получает номер байта коэффициентов усиления по индексу пакета запроса
        /// Предполагается, что для регистраторов с 64-мя коэффициэнтами усиления индексы пакетов с 7 по 14
        /// содержат фрагменты коэффициентов усиления.
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        protected override int PacketIndexToByteIndex(int Index)
        {
            switch (Index)
            {
                // Packets 7 to 14 map in order to slots 0 to 7; any other index gives -1.
                case 0x07:
                    return 0;
                case 0x08:
                    return 1;
                case 0x09:
                    return 2;
                case 0x0A:
                    return 3;
                case 0x0B:
                    return 4;
                case 0x0C:
                    return 5;
                case 0x0D:
                    return 6;
                case 0x0E:
                    return 7;

                default:
                    return -1;
            }
        }

        /// <summary>
        /// Предполагается, что в современной версии протокола с использованием общих кодов,
        /// последний пакет в последовательности для 64-канального регистратора, это пакет с индексом 14.
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        protected override bool IsLastSection(int Index)
        {
            // Only packet 14 triggers evaluation of the 64-channel set.
            return Index == 0x0E;
        }

    }
}
