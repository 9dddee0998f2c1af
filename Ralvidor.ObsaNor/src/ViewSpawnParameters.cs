using Ralvidor.Essentials;
using System.Xml.Serialization;
using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor
{
	/// <summary>
	/// Represents extra parameters required when spawning a view.
	/// </summary>
	public class ViewSpawnParameters
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Ralvidor.ObsaNor.ViewSpawnParameters"/> class.
		/// </summary>
		public ViewSpawnParameters() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="Ralvidor.ObsaNor.ViewSpawnParameters"/> class.
		/// </summary>
		/// <param name="SpacialMode">Spacial mode.</param>
		public ViewSpawnParameters(SpacialFilterMode SpacialMode) { this.SpacialMode = SpacialMode; }

		/// <summary>
		/// Spatial mode to be worked with.
		/// </summary>
		[XmlIgnore]
		public SpacialFilterMode SpacialMode;

		/// <summary>
		/// View to be used to override normal one (additional).
		/// </summary>
		[XmlIgnore]
		public ViewComposite ViewOverride;
	}
}
