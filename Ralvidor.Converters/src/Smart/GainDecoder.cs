using System;
using System.Text;
using Ralvidor.Essentials.Smart;


namespace Ralvidor.Converters.Smart
{
    /// <summary>
    /// Объект предназначен для декодирования коэффициентов усиления.
    /// Предназначен в первую очередь для 32-х канальных Smart-регистраторов, т.к. коэффициенты в пакете передаются в 11-ти битах.
    /// 
    /// Если согласно спецификации раскодировать 22 значащих бита 3-х пакетов, получается 22 трехбитных коэффициентов, и дополнительно,
    /// еще 1 коэффициент frI = 2 бита.
    /// В настоящее время, чаще всего 2-битные коэффициенты не используются.
    /// 
    /// Значит, во время выбора мастер-коэффициентов мы можем наблюдать пакеты с коэффициентами, равными нулю, которые перепишутся при декодировании.
    /// </summary>
    internal class GainDecoder
    {        
        private readonly bool DebugMessages = false;
        protected int BlocksCount;
        protected int ValuesCount;

        private UInt32[] gainsActive;
        protected uint [] gainsTemp;
        private float[] gaincorrection;

        private Byte[] GainValuesMaster;
        private bool GainMasterAssigned;

        public GainDecoder()
        {
            // The base layout spans 4 packet slots and 32 gain codes; the 64-channel subclass
            // overrides both before CreateArrays sizes the buffers.
            this.BlocksCount = 4;
            this.ValuesCount = 32;
        }

        private void ClearGainTemp()
        {
            for (int i = 0; i < this.gainsTemp.Length; i++)
            {
                // All-ones marks a slot as not yet received; AllAssigned treats only this value as
                // missing, so a packet carrying exactly 0xFFFFFFFF is never counted as arrived.
                this.gainsTemp[i] = 0xFFFFFFFF;
            }
        }

        public Byte [] MasterGains
        {
            get
            {
                return GainValuesMaster;
            }
        }

        /// <summary>
        /// Создает массивы индексов усиления регистраторов Smart
        /// </summary>
        public void CreateArrays()
        {

            bool debug = this.DebugMessages;
            int arraySize = BlocksCount;

            // CreateArrays must run after the constructor and before CheckGains or
            // ApplyCorrection, since every buffer is null until then.
            this.gainsTemp = new UInt32[arraySize];
            this.ClearGainTemp();

            this.gainsActive = new UInt32[arraySize];
            this.GainValuesMaster = new Byte[this.ValuesCount];
            this.gaincorrection = new float[this.ValuesCount];
            this.GainMasterAssigned = false;
        }

        protected virtual bool AllAssigned()
        {
            // Only slots 0 to 2 are checked; slot 3 is never written by the 32-channel packet
            // mapping and would otherwise stay all-ones forever.
            for (int i = 0; i < 3; i++)
			{
                if (this.gainsTemp[i] == 0xFFFFFFFF)
                    return false;
			}
            return true;
        }


        /// <summary>
        /// Функция обработки ответа на запрос коэффициентов усиления. Выявляет в потоке пакет, 
        /// содержащий ответ о коэффициентах усиления, сравнивает с существующим, и корректирует.
        /// </summary>
        /// <param name="PacketIndex"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        public bool CheckGains(int PacketIndex, UInt32 v)
        {
            bool retValue = false;
            // Any packet index outside the mapped range gives -1, and writing at -1 throws, so
            // callers must pass only gain packets.
            this.gainsTemp[this.PacketIndexToByteIndex(PacketIndex)] = v;
            
            // Цикл можно было бы закончить тем, что достигается индекс последнего ожидаемого пакета.
            // Но некоторые устройства способны передавать больше пакетов,
            // поэтому мы вначале проверим, что все необходимые пакеты присутствуют, а затем,
            // что действует последний из них - чтобы у регистратора было больше времени, чтобы закончить этот ответ.

            if (!AllAssigned())
                return retValue;
            if (!this.IsLastSection(PacketIndex))
                return retValue;

            // An unchanged set leaves the existing correction factors in place and skips
            // recomputation.
            if (this.GainsMatch())
                return retValue;

            bool debug = DebugMessages;
            Byte[] probedMasterGains;
            if (debug)
            {
                probedMasterGains = this.DecodeGains(this.gainsTemp);
                ShowGains(this.gainsTemp, this.BlocksCount);
            }


            // сравниваем массивы коэффициентов усиления
            if (debug)
            {
                ShowGains(gainsTemp, 0);
                ShowGains(gainsActive, 0);
            }
            
            for (int i = 0; i < this.gainsTemp.Length; i++)
            {
                this.gainsActive[i] = this.gainsTemp[i];
            }
            // Clearing after the copy forces a full new set of packets before the next comparison.
            this.ClearGainTemp();

            if (debug)
            {
                ShowGains(gainsActive, 0);
            }

            probedMasterGains = this.DecodeGains(this.gainsActive);

            // The first complete decoded set becomes the reference; later sets are only corrected
            // against it, never replace it.
            if (!this.GainMasterAssigned)
            {
                this.AssignMasterGains(probedMasterGains);
                this.GainMasterAssigned = true;
                retValue = true;
            }

            

            debug = this.DebugMessages;
            // Вычисляем поправочные коэффициенты:
            for (int i = 0; i < this.GainValuesMaster.Length; i++)
            {
                this.gaincorrection[i] = 1.0f;
                // если обнаружено изменение - то вычисляем корректор коэффициентов
                if (probedMasterGains[i] != this.GainValuesMaster[i])
                {
                    float gFactor = (float)(SmartConst.GainCodeToFactor(this.GainValuesMaster[i]) / SmartConst.GainCodeToFactor(probedMasterGains[i]));
                    // The ratio is used as is; channels equal to the reference keep exactly 1.0.
                    this.gaincorrection[i] = gFactor;
                }
            }
            
            return retValue;
        }


        /// <summary>
        /// Раскодирует блок данных 11-битных усилений в массив индексов усиления.
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        protected virtual byte[] DecodeGains(UInt32[] g)
        {

            Byte[] relative = new Byte[this.ValuesCount];
            uint u = 0;
            u = g[0];

            for (int i = 0; i < 11; i++)
            {
                int k = i * 3;
                uint mask = 7u << k;
                // Packet 0 holds codes 0 to 10 at 3 bits each from bit 0; code 10 gets only bits
                // 30 and 31 here.
                relative[i] = (byte)((u & mask) >> k);
            }

            u = g[1];
            // Bit 0 of packet 1 is the third bit of code 10, so codes 11 to 21 start at bit 1.
            relative[10] |= (Byte)((u & 1) << 2);
            for (int i = 0; i < 11; i++)
            {
                int k = i * 3 + 1;
                uint mask = 7u << k;
                relative[i + 11] = (byte)((u & mask) >> k);
            }
            int count = 10;
            u = g[2];
            // Bits 0 and 1 of packet 2 complete code 21 as its upper two bits; the remaining 10
            // codes start at bit 2, filling codes 22 to 31.
            relative[21] |= (Byte)((u & 3) << 1);
            for (int i = 0; i < count; i++)
            {
                int k = i * 3 + 2;
                uint mask = 7u << k;
                relative[i + 22] |= (byte)((u & mask) >> k);
            }
            return relative;
           
        }

        public int ApplyCorrection(int value, int Index)
        {
            // Factors of 1.0 and 0 both leave the sample unscaled; 0 occurs for channels never
            // computed yet.
            if ((this.gaincorrection[Index] != 1.0f) && (this.gaincorrection[Index] != 0))
            {
                value = (int)(value * this.gaincorrection[Index]);
            }
            // The result is always shifted right by 8, so a raw 0x1200 returns 0x12 whether or not
            // it was corrected.
            return (value >> 8);
        }

        

        private void AssignMasterGains(byte[] newGainValuesMaster)
        {
            bool debug = DebugMessages;
            // The reference array is resized to the decoded length, which sets how many channels
            // get correction factors.
            this.GainValuesMaster = new Byte[newGainValuesMaster.Length];
            for (int i = 0; i < newGainValuesMaster.Length; i++)
            {
                byte b = newGainValuesMaster[i];
                // Codes outside 1 to 7, including the zero codes of unused fields, are stored as 6
                // so the reference always has a valid factor lookup.
                if ((b < 1) || (b > 7))
                    b = 6;
                this.GainValuesMaster[i] = b;
            }
        }



        /// <summary>
        /// Сравнивает два слова коэффициентов усиления
        /// </summary>
        /// <returns></returns>
        private bool GainsMatch()
        {
            for (int i = 0; i < this.gainsTemp.Length; i++)
            {
                if (gainsTemp[i] != gainsActive[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Получает номер байта коэффициентов усиления по индексу пакета запроса
        /// Предполагается, что для регистраторов с 32-мя коэффициэнтами усиления индексы пакетов с 5 по 7
        /// содержат фрагменты коэффициентов усиления.
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        protected virtual int PacketIndexToByteIndex(int Index)
        {
            // Packets 5, 6 and 7 fill slots 0, 1 and 2 in order.
            switch (Index)
            {
                case 5:
                    return 0;
                case 6:
                    return 1;
                case 7:
                    return 2;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Предполагается, что в современной версии протокола с использованием общих кодов,
        /// последний пакет в последовательности для 32-битного регистратора, это пакет с индексом 7.
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        protected virtual bool IsLastSection(int Index)
        {
            // Evaluation happens only when packet 7 arrives, so extra trailing packets are stored
            // but do not trigger a comparison.
            return Index == 7;
        }






        private void ShowGains(uint[] b, int Count = 0)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (Count == 0)
                Count = b.Length;

            for (int i = 0; i < Count; i++)
            {
                stringBuilder.AppendFormat("{0} ", b[i].ToString("X8"));
                
            }
        }

        private void ShowGainValues(Byte[] b)
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (var item in b)
            {
                stringBuilder.AppendFormat("{0} ", item.ToString("X2"));

            }
        }


    }
}
