/*
 * Keeps the library of trend descriptions and supplies a generated service description for any
 * trend kind the library does not hold. A lookup by kind scans the loaded items first. On a miss,
 * the kind's base type is mapped to a short service ID, and GenerateServiceItem builds a new
 * description from that ID with a fixed display name, kind and thumbnail. The generated item is
 * returned without being added to the item list, so each miss builds a fresh object. PostRescan
 * re-sorts the items only when the library has a path and is enabled.
 */
namespace Ralvidor.Parameters
{
	using System;
	using Ralvidor.CommonData;

	using LibraryCfgCmd = Ralvidor.CommonData.LibraryCommandID;

	public class TrendDescriptionLibrary :
		LibraryBase<TrendDescription>
	{
        /// <summary>
        /// Sets the library version to 100 and tags the library with the Trend command ID.
        /// </summary>
        public TrendDescriptionLibrary()
        {
            Version = 100;
            CommandID = LibraryCfgCmd.Trend;
        }

        /// <summary>
        /// Service IDs: they serve as switch keys in GetServiceID and GenerateServiceItem, and as
        /// the initial name and compact file name of generated items.
        /// </summary>
        public const string AMPCHASER = "ampchaser";
        public const string BODYPOS = "body";
        public const string SLEEPSTAGES = "sleepstages";
        public const string HR = "hr";
        public const string SAT = "sat";
        public const string PULSE = "pulse";
        public const string CHASER = "chaser";
        public const string BIOFEEDBACK = "biofeedback";			// Биологическая обратная связь
        public const string BIOFEEDBACKTOTAL = "biofeedbacktotal";			// Биологическая обратная связь
        public const string RANDOM = "random";			// Random generator
        public const string IMPEDANCE = "impedance";
        public const string DC0 = "dc";
        public const string BAT = "battery";
        public const string SHREDDER = "shredder";
        public const string ENVELOPE = "envelope";		// ENV (0) - огибающая
        public const string SLICER0 = "slicer0";		// SLI (0) - срез
        public const string FFT0 = "fft0";		// DSA (0) - спектр мощности
        public const string BAND0 = "band0";		// суммарная мощность в частотном диапазоне
        public const string HBAND0 = "hystoband0";
        public const string EXPR0 = "expr0";
        public const string AEEG0 = "aeeg0";
        public const string SPIKES = "spikes";
        public const string DATAEVENTS = "dataevents";

		/// <summary>
		/// Получить описание тренда по типу; если в библиотеке его нет - сгенерировать служебное
		/// </summary>
		/// <param name="Kind">Тип тренда</param>
		public TrendDescription GetTrendDescription(TrendKind Kind)
		{
			// Returns the first loaded item whose kind matches by TheSameAs, so with duplicate
			// kinds the earliest in the list wins.
			foreach (var td in this.itemlist) 
			{
				if (td.Kind.TheSameAs(Kind))
					return td;
			}

			// GetServiceID returns null for base types it does not list. GenerateServiceItem then
			// matches no case and returns an item whose service ID, name and compact file name are
			// null and whose kind is left as constructed.
			string serviceID = GetServiceID(Kind);
			TrendDescription res = GenerateServiceItem(serviceID);

			return res;
		}

        private string GetServiceID(TrendKind Kind)
        {
            // Only Kind.BaseType is consulted, so the mapping ignores every other part of the
            // kind.
            var t = Kind.BaseType;
            switch (t)
            {
                case TrendBaseDataType.AmpChaser: return AMPCHASER;
                case TrendBaseDataType.BodyPos: return BODYPOS;
                case TrendBaseDataType.SleepStages: return SLEEPSTAGES;
                case TrendBaseDataType.HR: return HR;
                case TrendBaseDataType.Spikes: return SPIKES;
                case TrendBaseDataType.DataEvents: return DATAEVENTS;
                case TrendBaseDataType.SAT: return SAT;
                case TrendBaseDataType.PULSE: return PULSE;
                case TrendBaseDataType.CHASER: return CHASER;
                case TrendBaseDataType.BIOFEEDBACK: return BIOFEEDBACK;
                case TrendBaseDataType.BIOFEEDBACKTOTAL: return BIOFEEDBACKTOTAL;
                case TrendBaseDataType.RANDOM: return RANDOM;
                case TrendBaseDataType.IMPEDANCE: return IMPEDANCE;
                case TrendBaseDataType.DC: return DC0;
                case TrendBaseDataType.BAT: return BAT;
                case TrendBaseDataType.SHREDDER: return SHREDDER;
                case TrendBaseDataType.ENVELOPE: return ENVELOPE;
                case TrendBaseDataType.SLICER: return SLICER0;
                // OVERLAP_CROSSMAP and SPECTRA share the "fft0" ID, and the item generated from
                // that ID has kind SPECTRA. A miss for an overlap cross-map kind therefore comes
                // back with a spectra description.
                case TrendBaseDataType.OVERLAP_CROSSMAP: return FFT0;
                case TrendBaseDataType.SPECTRA: return FFT0;
                case TrendBaseDataType.BAND: return BAND0;
                case TrendBaseDataType.HFO: return HBAND0;
                case TrendBaseDataType.EXPR: return EXPR0;
                case TrendBaseDataType.AEEG: return AEEG0;
                default:
                    break;
            }
            return null;
        }

        // Сгенерировать сервисный элемент по служебному имени
        public override TrendDescription GenerateServiceItem(string ServiceID)
        {
            // The ID fills the service ID, name and compact file name up front. Each case below
            // then replaces the name with its display label; HR reuses its own ID as the name.
            var item = new TrendDescription();

            item.Parameters.ServiceID = ServiceID;
            item.Parameters.Name = ServiceID;
            item.Parameters.CompactFileName = ServiceID;
            // SlotTitle stays null for every generated item.
            item.SlotTitle = null;

            // Kind and thumbnail are set only inside the cases, so an unknown ID, including null,
            // leaves both as constructed. Several IDs share a thumbnail; for example, the two
            // biofeedback IDs and impedance use the same one.
            switch (ServiceID)
            {
                case AMPCHASER:
                    {
                        item.Kind = TrendBaseDataType.AmpChaser;
                        item.Parameters.Name = "AMPCH";
                        item.Parameters.Thumbnail = "Trend_11_32";
                        break;
                    }
                case BODYPOS:
                    {
                        item.Kind = TrendBaseDataType.BodyPos;
                        item.Parameters.Name = "BP";
                        item.Parameters.Thumbnail = "Trend_11_32";
                        break;
                    }
                case DATAEVENTS:
                    {
                        item.Kind = TrendBaseDataType.DataEvents;
                        item.Parameters.Name = "dataevents0";
                        item.Parameters.Thumbnail = "Trend_07_32";
                        break;
                    }
                case SLEEPSTAGES:
                    {
                        item.Kind = TrendBaseDataType.SleepStages;
                        item.Parameters.Name = "SleepStages0";
                        item.Parameters.Thumbnail = "Trend_17_32";
                        break;
                    }
                case HR:
                    {
                        item.Kind = TrendBaseDataType.HR;
                        item.Parameters.Name = HR;
                        item.Parameters.Thumbnail = "Trend_01_32";
                        break;
                    }
                case SPIKES:
                    {
                        item.Kind = TrendBaseDataType.Spikes;
                        item.Parameters.Name = "spikes0";
                        item.Parameters.Thumbnail = "Trend_07_32";
                        break;
                    }
                case SAT:
                    {
                        item.Kind = TrendBaseDataType.SAT;
                        item.Parameters.Name = "SAT (0)";
                        item.Parameters.Thumbnail = "Trend_15_32";
                        break;
                    }
                case PULSE:
                    {
                        item.Kind = TrendBaseDataType.PULSE;
                        item.Parameters.Name = "PULSE (0)";
                        item.Parameters.Thumbnail = "Trend_16_32";
                        break;
                    }
                case CHASER:
                    {
                        item.Kind = TrendBaseDataType.CHASER;
                        item.Parameters.Name = "CHASER";
                        item.Parameters.Thumbnail = "Trend_00_32";
                        break;
                    }
                case BIOFEEDBACKTOTAL:
                    {
                        item.Kind = TrendBaseDataType.BIOFEEDBACKTOTAL;
                        item.Parameters.Name = "BioFBTotal";
                        item.Parameters.Thumbnail = "Trend_20_32";
                        break;
                    }
                case BIOFEEDBACK:
                    {
                        item.Kind = TrendBaseDataType.BIOFEEDBACK;
                        item.Parameters.Name = "BioFB";
                        item.Parameters.Thumbnail = "Trend_20_32";
                        break;
                    }
                case IMPEDANCE:
                    {
                        item.Kind = TrendBaseDataType.IMPEDANCE;
                        item.Parameters.Name = "IMP (0)";
                        item.Parameters.Thumbnail = "Trend_20_32";
                        break;
                    }
                case DC0:
                    {
                        item.Kind = TrendBaseDataType.DC;
                        item.Parameters.Name = "DC (0)";
                        item.Parameters.Thumbnail = "Trend_18_32";
                        break;
                    }
                case BAT:
                    {
                        item.Kind = TrendBaseDataType.BAT;
                        item.Parameters.Name = "BAT (0)";
                        item.Parameters.Thumbnail = "Trend_18_32";
                        break;
                    }
				case RANDOM:
					{
						item.Kind = TrendBaseDataType.RANDOM;
						item.Parameters.Name = "RND (0)";
						item.Parameters.Thumbnail = "Trend_18_32";
						break;
					}
                case SHREDDER:
                    {
                        item.Kind = TrendBaseDataType.SHREDDER;
                        item.Parameters.Name = "SHR (0)";
                        item.Parameters.Thumbnail = "Trend_19_32";
                        break;
                    }
                case ENVELOPE:
                    {
                        item.Kind = TrendBaseDataType.ENVELOPE;
                        item.Parameters.Name = "ENV (0)";
                        item.Parameters.Thumbnail = "Trend_10_32";
                        break;
                    }
                case SLICER0:
                    {
                        item.Kind = TrendBaseDataType.SLICER;
                        item.Parameters.Name = "SLI (0)";
                        item.Parameters.Thumbnail = "Trend_08_32";
                        break;
                    }
                case FFT0:
                    {
                        item.Kind = TrendBaseDataType.SPECTRA;
                        item.Parameters.Name = "DSA (0)";
                        item.Parameters.Thumbnail = "Trend_14_32";
                        break;
                    }
                case BAND0:
                    {
                        item.Kind = TrendBaseDataType.BAND;
                        item.Parameters.Name = "BAND (0)";
                        item.Parameters.Thumbnail = "Trend_03_32";
                        break;
                    }
                case HBAND0:
                    {
                        item.Kind = TrendBaseDataType.HFO;
                        item.Parameters.Name = "HBAND (0)";
                        item.Parameters.Thumbnail = "Trend_03_32";
                        break;
                    }
                case EXPR0:
                    {
                        item.Kind = TrendBaseDataType.EXPR;
                        item.Parameters.Name = "EXPR (0)";
                        item.Parameters.Thumbnail = "Trend_03_32";
                        break;
                    }
                case AEEG0:
                    {
                        item.Kind = TrendBaseDataType.AEEG;
                        item.Parameters.Name = "AEEG (0)";
                        item.Parameters.Thumbnail = "Trend_13_32";
                        break;
                    }
            }
            return item;
        }

        /// <summary>
        /// Returns false without sorting when the library has no base path or is disabled;
        /// otherwise it sorts the items in the requested mode and returns true.
        /// </summary>
        public override bool PostRescan(LibrarySortMode SortMode)
        {
            if (String.IsNullOrEmpty(BaseLibraryPath))
                return false;

            // если библиотека отключена - ничего не делаем
            if (!Enabled)
                return false;

            SortItems(true, SortMode);
            return true;
        }
    }
}
