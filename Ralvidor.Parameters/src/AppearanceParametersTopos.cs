/*
 * Adds text and frame colors to the graphics appearance parameters for Topos views. SetDefaults
 * fills in fonts, then sets colors by switching on ProcType and, for Coherence and Correlation, on
 * ViewMode. Those two values reach the base class through the two-argument constructor. Clone
 * relies on base.Clone for the inherited state and then replaces the two colors declared here.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

using Ralvidor.Essentials;
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
	/// <summary>
	/// The XML type name is fixed to "AppearTopos", so it does not follow the class name.
	/// </summary>
	[XmlType(TypeName = "AppearTopos")]
	public class AppearanceParametersTopos : AppearanceParametersGraphics
	{
		#region Data members

        /// <summary>
        /// Both colors start non-null because Clone calls Clone on each of them without a null
        /// check.
        /// </summary>
        public ColorStorage TextColor = new ColorStorage(0xFF000000);

        public ColorStorage FrameColor = new ColorStorage(0xFF808080);

		#endregion

		/// <summary>
		/// A public parameterless constructor is required by XmlSerializer; it passes no ProcType
		/// or ViewMode to the base.
		/// </summary>
		public AppearanceParametersTopos()
		{
		}

		/// <summary>
		/// SetDefaults later chooses its colors from the ProcType and ViewMode passed to the base
		/// here.
		/// </summary>
		public AppearanceParametersTopos(ProcessingType ProcType, GlobalProcessingViewMode ViewMode) : base(ProcType, ViewMode) { }

		public override void SetDefaults()
		{
			// The three fonts are set the same way for every processing type, and only Correlation
			// then changes BigFontSize.
			this.ScaleFontName = "Segoe UI";
			this.ScaleFontSize = 8;
			this.TitleFontName = "Segoe UI";
			this.TitleFontSize = 10;
			this.BigFontName = "Segoe UI";
			this.BigFontSize = 12;

			// There is no default branch, so a ProcType not listed keeps the fonts set above but
			// keeps all of its previous colors.
			switch (this.ProcType)
			{
				case ProcessingType.Spectrum:
					this.BackColor = new ColorStorage(0xFFFFFFFF);
					this.TextColor = new ColorStorage(0xFF404040);
					this.TitleBackColor = new ColorStorage(0xFFBFA0A0);
					this.TitleTextColor = new ColorStorage(0xFF000000);
					this.SubTitleTextColor = new ColorStorage(0xFF606060);
					this.FrameColor = new ColorStorage(0xFF808080);
					break;

				case ProcessingType.Coherence:
					this.BackColor = new ColorStorage(uint.MaxValue);
					this.TextColor = new ColorStorage(4282400832u);
					// In Coherence and in Correlation, the two view-mode branches differ only in
					// DescriptionTextColor. No other case sets DescriptionTextColor, so it keeps
					// its previous value there.
					if (ViewMode == GlobalProcessingViewMode.TemporalPeriod)
					{
						this.TitleBackColor = new ColorStorage(4290756512u);
						this.TitleTextColor = new ColorStorage(4278190080u);
						this.SubTitleTextColor = new ColorStorage(4284506208u);
						this.DescriptionTextColor = new ColorStorage(4284506208u);
						this.FrameColor = new ColorStorage(4286611584u);
					}
					else
					{
						this.TitleBackColor = new ColorStorage(4290756512u);
						this.TitleTextColor = new ColorStorage(4278190080u);
						this.SubTitleTextColor = new ColorStorage(4284506208u);
						this.DescriptionTextColor = new ColorStorage(4278190080u);
						this.FrameColor = new ColorStorage(4286611584u);
					}
					break;

				case ProcessingType.Correlation:
					// BigFontName is set to the same value as above; only the size changes, from
					// 12 to 10.
					this.BigFontName = "Segoe UI";
					this.BigFontSize = 10;
					this.BackColor = new ColorStorage(uint.MaxValue);
					this.TextColor = new ColorStorage(4282400832u);
					if (ViewMode == GlobalProcessingViewMode.TemporalPeriod)
					{
						this.TitleBackColor = new ColorStorage(4290748607u);
						this.TitleTextColor = new ColorStorage(4278190080u);
						this.SubTitleTextColor = new ColorStorage(4284506208u);
						this.DescriptionTextColor = new ColorStorage(4284506208u);
						this.FrameColor = new ColorStorage(4286611584u);
					}
					else
					{
						this.TitleBackColor = new ColorStorage(4290748607u);
						this.TitleTextColor = new ColorStorage(4278190080u);
						this.SubTitleTextColor = new ColorStorage(4284506208u);
						this.DescriptionTextColor = new ColorStorage(4278190080u);
						this.FrameColor = new ColorStorage(4286611584u);
					}
					break;

				case ProcessingType.Indices:
					this.BackColor = new ColorStorage(uint.MaxValue);
					this.TextColor = new ColorStorage(4282400832u);
					this.TitleBackColor = new ColorStorage(4288724896u);
					this.TitleTextColor = new ColorStorage(4278190080u);
					this.SubTitleTextColor = new ColorStorage(4284506208u);
					this.FrameColor = new ColorStorage(4286611584u);
					break;

				case ProcessingType.Mapping:
					this.BackColor = new ColorStorage(uint.MaxValue);
					this.TextColor = new ColorStorage(4282400832u);
					this.TitleBackColor = new ColorStorage(4290748607u);
					this.TitleTextColor = new ColorStorage(4278190080u);
					this.SubTitleTextColor = new ColorStorage(4284506208u);
					this.FrameColor = new ColorStorage(4286611584u);
					break;

				case ProcessingType.Measurement:
					this.BackColor = new ColorStorage(uint.MaxValue);
					this.TextColor = new ColorStorage(4282400832u);
					this.TitleBackColor = new ColorStorage(4288724927u);
					this.TitleTextColor = new ColorStorage(4278190080u);
					this.SubTitleTextColor = new ColorStorage(4284506208u);
					this.FrameColor = new ColorStorage(0xFF808080);
					break;

				// Uses exactly the same colors as Measurement.
				case ProcessingType.InstantMeasuresMaps:
					this.BackColor = new ColorStorage(uint.MaxValue);
					this.TextColor = new ColorStorage(4282400832u);
					this.TitleBackColor = new ColorStorage(4288724927u);
					this.TitleTextColor = new ColorStorage(4278190080u);
					this.SubTitleTextColor = new ColorStorage(4284506208u);
					this.FrameColor = new ColorStorage(0xFF808080);
					break;
			}
		}

		/// <summary>
		/// This body is empty and does not call base.Validate, so validating this type checks
		/// nothing.
		/// </summary>
		public override void Validate()
		{

		}

		public override object Clone()
		{
			// If base.Clone returns anything other than this type, the as-cast gives null and the
			// next line throws NullReferenceException.
			AppearanceParametersTopos clone = base.Clone() as AppearanceParametersTopos;

			// Both color fields are set from ColorStorage.Clone; a null color here throws.
			clone.TextColor = (ColorStorage) TextColor.Clone();
			clone.FrameColor = (ColorStorage) FrameColor.Clone();

			return (clone);
		}
	}
}
