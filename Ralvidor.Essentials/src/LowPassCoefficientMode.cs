using System.Xml.Serialization;

namespace Ralvidor.Essentials {
	/// <summary>
	/// Типы низкочастотных фильтров
	/// </summary>
	public enum LowPassCoefficientMode {
		// names other parts use
		[XmlIgnore] None = BESSEL,
 BESSEL = 0, TCHEBYSHEV0_5 = 1, TCHEBYSHEV1 = 2, TCHEBYSHEV2 = 3, TCHEBYSHEV3 = 4,  BATTERWORD = 5,
	};

}
