using System;
using System.Collections.Generic;

namespace Ralvidor.Essentials.Smart
{
	/// <summary> 
	/// Класс, реализующий битовый массив со специфическими методами для работы с данными идентификаторами
    /// и методами расчета позиций.
	/// </summary>
	public class ReferentBitArray : ElectrodeBitArray, ICloneable
	{
		#region Constructors
		/// <summary>
		/// Конструктор битового массива, выделяющего память для заданного количества битов.
		/// </summary>
		public ReferentBitArray() { }
		/// <summary>
		/// Инициализирующий конструктор для битового массива.
		/// </summary>
		/// <param name="bitslow">Биты в маске для первых 32 каналов.</param>
		/// <param name="bitshigh">Биты в маске для вторых 32 каналов.</param>
		public ReferentBitArray(uint bitslow, uint bitshigh) : base(bitslow, bitshigh) { }
        /// <summary>
        /// Инициализирующий конструктор для битового массива.
        /// </summary>
        /// <param name="bits">Биты в маске для первых 32 каналов.</param>
        public ReferentBitArray(uint bits, bool Mode24BitEnabled) : base(bits, Mode24BitEnabled) { }

		/// <summary>
		/// Инициализирующий конструктор для битового массива.
		/// </summary>
		/// <param name="uidList">Каналы, которые необходимо включить в битовую маску.</param>
		public ReferentBitArray(UID[] uidList, int Version)
		{
            // Bit positions for each channel depend on Version, so the same UIDs can yield
            // different bytes.
            rbytes=GetBytesForChannels(uidList, Version);
        }

		/// <summary>
		/// Инициализирующий конструктор для битового массива.
		/// </summary>
		/// <param name="uid">Каналы, которые необходимо включить в битовую маску.</param>
		public ReferentBitArray(UID uid, int Version)
		{
            rbytes = GetBytesForChannels(new UID[] { uid }, Version);
        }

		/// <summary>
		/// Инициализирующий конструктор для битового массива.
		/// </summary>
		/// <param name="_bytes">Массив байтов, на основе которого требуется собрать битовую маску.</param>
		public ReferentBitArray(byte[] _bytes)
		{
            // A null or empty input leaves rbytes null rather than holding an empty array.
            rbytes = null;
            if (_bytes != null)
            {
                if (_bytes.Length != 0)
                {
                    rbytes = new byte[_bytes.Length];
                    // The input is copied, so later changes to the caller's array do not alter the
                    // mask.
                    for (int i = 0; i < _bytes.Length;i++ ) rbytes[i] = _bytes[i];
                }
            }
        }
		#endregion

        /// <summary>
        /// Преобразование битовой маски в список UID.
        /// </summary>
        /// <returns></returns>
        public List<UID> GetUIDS(int Version)
        {
            // Version must match the one used to build the mask, or the channel positions are read
            // differently.
            List<UID> list = ElectrodeBitArray.GetChannelsForBytes(rbytes, Version);
            return list;
        }
    }
}
