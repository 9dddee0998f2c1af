/*
 * Sets up a LibraryBase of PairSet items and builds its three built-in service sets from the
 * string IDs declared below. Any other ID returns a PairSet holding only its constructor defaults.
 */
#region Using directives

using System;

using Ralvidor.Essentials;
using Ralvidor.CommonData;

#endregion

namespace Ralvidor.Parameters
{
	public class PairSetLibrary : LibraryBase <PairSet>
	{
		public const string PairSet_Empty = "empty";
		public const string PairSet_Std = "standard";
		public const string PairSet_Test = "test";

		/// <summary>
		/// base() runs first, so the version, default thumbnail name, command ID and order-file
		/// flag set here override the base constructor.
		/// </summary>
		public PairSetLibrary() :
			base()
		{
			this.Version = 100;
			this.DefaultThumbnailName = "Pairs_00";
			this.CommandID = (LibraryCommandID) 0xB000;
			this.OrderFileEnabled = true;
		}

		#region LibraryBase methods

		public override PairSet GenerateServiceItem(string ServiceID)
		{
			PairSet item = new PairSet();

			switch (ServiceID)
			{
				// Only this case sets ServiceID to the requested ID. Entries.Clear drops anything
				// the constructor added, so the set holds no pairs.
				case PairSet_Empty:
					item.Parameters.ServiceID = ServiceID;
					item.Parameters.Name = ServiceID;
					item.Entries.Clear();
					break;

				// ServiceID is left as constructed. Four pairs are added: the first two keep
				// Pair's constructor defaults, and the last two get names and a first and second
				// UID.
				case PairSet_Std:
					item.Parameters.Name = ServiceID;
					Pair pair1 = new Pair();
					item.Entries.Add(pair1);

					Pair pair2 = new Pair();
					item.Entries.Add(pair2);

					Pair pair3 = new Pair();
					pair3.Name = "fdafsdf";
					pair3.FirstUID = Ralvidor.Essentials.UID.ЗакрытьГлаза;
					pair3.SecondUID = Ralvidor.Essentials.UID.ОткрытьГлаза;
					item.Entries.Add(pair3);

					Pair pair4 = new Pair();
					pair4.Name = "fgsgsgs";
					pair4.FirstUID = Ralvidor.Essentials.UID.Начало;
					pair4.SecondUID = Ralvidor.Essentials.UID.Конец;
					item.Entries.Add(pair4);

					break;

				case PairSet_Test:
					// Unlike the other cases, both ServiceID and Name differ from the requested
					// ID, and they and the two pair names are non-ASCII text.
					item.Parameters.ServiceID = "КириллицаSERVICEID";
					item.Parameters.Name = "Кириллица АБСДИФДЖИ";

					Pair pair5 = new Pair();
					pair5.Name = "ДАДАДАДА";
					pair5.FirstUID = Ralvidor.Essentials.UID.ЗАЧЕТ;
					pair5.SecondUID = Ralvidor.Essentials.UID.ТестовыйСтимул_1;
					item.Entries.Add(pair5);

					Pair pair6 = new Pair();
					pair6.Name = "ТАТАТАТАТ";
					pair6.FirstUID = Ralvidor.Essentials.UID.ДЛИТЕЛЬНОСТЬЭПОХИ;
					pair6.SecondUID = Ralvidor.Essentials.UID.ТестовыйСтимул_Motion_1;
					item.Entries.Add(pair6);
					break;
			}

			return item;
		}

		#endregion
	}
}
