/*
 * Lists device vendors as byte codes, with several alias names per vendor; zero is Unknown.
 */
using System.Xml.Serialization;

namespace Ralvidor.Essentials {
	/// <summary>
	/// Backed by a byte; Windows is 99.
	/// </summary>
	public enum VendorID : byte {
		// names other parts use
		[XmlIgnore] ANY = Unknown,
		/// <summary>
		/// XmlIgnore keeps these aliases of Unknown out of XML serialization.
		/// </summary>
		[XmlIgnore] None = Unknown,
		[XmlIgnore] RALVIDOR_UNKNOWN = Unknown,
		[XmlIgnore] Undefined = Unknown,
 Unknown = 0, Ralvidor = 1, BrainMaster = 2, MKS = 3, Goodwin = 4,		BrainmasterUSA = BrainMaster,
 Elratro = 5, Farmed = 6, Shimmer = 7, Calibri = 8, RalvidorRD = 9, Windows = 99,
		ElratroMedical = Elratro,
		RALVIDOR = Ralvidor,
		/// <summary>
		/// Brainquiet 100 lies above Windows 99, while the codes from CC_BIOSENSE on fill 10 to 25,
		/// below Windows.
		/// </summary>
		Brainquiet = 100,
		RalvidorEU = Brainquiet,
		RalvidorEu = Brainquiet,
		RalvidorMedica = Ralvidor,
		RalvidorMks = MKS,
		Ralvidor_Any = Ralvidor,
		VendorID_Ralvidor = Ralvidor,
		CC_BIOSENSE = 10,
		CONTEC = 11,
		DEMO = 12,
		DSP_MODULE = 13,
		EmbeddedAnts = 14,
		GenericMSR = 15,
		HOME_MAC_EEG = 16,
		MCS = 17,
		Microsoft = 18,
		ORG324 = 19,
		PARADAYM = 20,
		Ralvidor_EEG34_102_0438 = 21,
		Ralvidor_EEG36_132_0409 = 22,
		SEMA = 23,
		STARLAB = 24,
		VCP_DEVICE = 25,
	};

}
