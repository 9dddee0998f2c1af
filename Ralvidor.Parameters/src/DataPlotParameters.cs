/*
 * Holds the serializable display and input settings for a data plot, and builds the two colour
 * styles it can use: an on-screen standard style and a print style. Validate repairs a loaded
 * instance in two ways. It replaces a missing or wrong-length mouse-wheel inversion array, and it
 * replaces Style with the standard style when Style is missing or reported invalid, then has Style
 * check its fonts. The print style copies its fonts from the current Style, so Style must be set,
 * normally by Validate, before CreatePrintDataPlotStyle or CreatePrintDataPlotParameters is
 * called. Clone gives the copy its own Style object.
 */
namespace Ralvidor.Parameters
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Ralvidor.CommonData;

	/// <summary>
	/// Public fields are read and written by XmlSerializer, and the attributes fix the XML names.
	/// Renaming a field that has an attribute keeps saved files readable. Renaming one without an
	/// attribute changes its XML name, so a stored value is then no longer read back into it.
	/// </summary>
	public class DataPlotParameters : IParametersBase, ICloneable
	{
		public MouseRightModeAction MouseRightMode;
		/// <summary>
		/// Field initializers are the values kept when an element is absent from a loaded file,
		/// because the serializer constructs the object first and only overwrites what it finds.
		/// </summary>
		public MouseLeftModeAction MouseLeftMode = MouseLeftModeAction.SelectRange;

		/// <summary>
		/// The stored attribute name differs from the field name; the attribute name is what
		/// existing settings files contain.
		/// </summary>
		[XmlAttribute(AttributeName = "WheelPrimary")]
		public MouseWheelModeAction PrimaryMouseWheelMode;
		[XmlAttribute(AttributeName = "WheelSecondary")]
		public MouseWheelModeAction SecondaryMouseWheelMode = MouseWheelModeAction.Scroll;

		/// <summary>
		/// MouseWheelInverted is expected to hold this many entries; Validate checks and allocates
		/// using the literal 4, which is the same value.
		/// </summary>
		public const int MouseWheelModeCount = 4;
		/// <summary>
		/// Validate replaces a null or wrong-length array from a loaded file with a fresh all-zero
		/// array of four.
		/// </summary>
		public int[] MouseWheelInverted;
		[XmlAttribute(AttributeName = "Line_AA")]
		public bool LineAntialiasing;
		public bool PolylineEnclosure;

		/// <summary>
		/// Colour and font set for each plot element; Validate rebuilds it with
		/// CreateStandardDataPlotStyle when it is null or ValidateElements reports a problem.
		/// </summary>
		public DataPlotStyle Style;
		public bool DoubleLineWidth;
		public bool StaticScaleLines;

		public int TrendControlMode;
		public bool UseRightMouseButton;

		public double MonitorStretchX = 17d;
		public double MonitorStretchY = 17d;
		public bool MonitorLockXY = true;
		public int SpeedAlignMode = 2;
		/// <summary>
		/// The element names given here, not the field names, are what stored files contain.
		/// </summary>
		[XmlElement(ElementName = "AccelerationEnabled")]
		public bool AcceleratedRendererEnabled = true;
		[XmlElement(ElementName = "Render_Std")]
		public RendererType PrefferedNonAcceleratedRendererType = RendererType.Auto_NonAccelerated;
		[XmlElement(ElementName = "RenderAccel")]
		public RendererType PrefferedAcceleratedRendererType = RendererType.Auto_AcceleratedGDI;

		public bool VerticaSynchronization = true;
		public bool InstantRender = true;

		public int InputScrollMode = 1;
		public int FadeFactor = 46;
		public bool PolylineOptimization = true;
		public bool PolarityMinusUp = true;

		public int RulerMode = (int)RulerType.Seconds;
		public int MonitoringWarning = 1;

		/// <summary>
		/// Builds a new style from scratch, with one entry per element type. Each entry has a fixed
		/// colour, a pixel-size constant or 0, and an antialiasing flag; the style then gets
		/// default fonts from itself. No field of this instance is read or changed.
		/// </summary>
		public DataPlotStyle CreateStandardDataPlotStyle()
		{
			DataPlotStyle Styles = new DataPlotStyle();
			Styles.Element = new List<DataPlotElementStyle>();
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Back, 0xFFE9FAFE, 0, 1));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.TopArea, 0xFFFFCCCC, DataPlotElementStyle.PixelSize_TopArea, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.BottomArea, 0xFFFFEDEE, DataPlotElementStyle.PixelSize_BottomArea, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.LabelDefaultBack, 0xFFFFFFFF, 0, DataPlotElementStyle.AntialiasingDisabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.LabelDefaultText, 0xFF000000, 0, DataPlotElementStyle.AntialiasingDisabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.TimeGrid, 0xFFABABAC, DataPlotElementStyle.PixelSize_TimeGrid, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.GainLines, 0xFFBBBBEE, 0, DataPlotElementStyle.AntialiasingDisabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.ZeroLines, 0xFFDFDFEF, DataPlotElementStyle.PixelSize_ZeroLines, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Seconds, 0xFF0A1010, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.WaveHighlight, 0xFF0000FF, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.DataEeg, 0xFF160000, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.DataPoly, 0xFF160000, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Active, 0xFF000000, 0, DataPlotElementStyle.AntialiasingDisabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Drag, 0xFF000000, 0, DataPlotElementStyle.AntialiasingDisabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Overlay, 0xFF64BB04, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.StimFlash, 0xFFDD0000, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.StimAudio, 0xFFDD0000, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Rec, 0xFF7777FF, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Epoch, 0xFF008000, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Artifact, 0xFF000050, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Marker, 0xFFF88017, DataPlotElementStyle.PixelSize_Marker, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.WaterMark, 0xFF8888FF, DataPlotElementStyle.PixelSize_MarkEpochTop, DataPlotElementStyle.AntialiasingEnabled));

			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.MediaTrack1, 0xFFFF0033, DataPlotElementStyle.PixelSize_MediaTracks, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.MediaTrack2, 0xFFEE0077, DataPlotElementStyle.PixelSize_MediaTracks, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.AudioTrack, 0xFF7F007F, DataPlotElementStyle.PixelSize_AudioTrack, DataPlotElementStyle.AntialiasingDisabled));

			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Spikes, 0xFFFF0022, DataPlotElementStyle.PixelSize_Spike, DataPlotElementStyle.AntialiasingEnabled));

			// Colors
			for (int i = 0; i < 8; i++)
			{
				// There are eight user-event slots: the first four get fixed colours and the rest
				// take the value computed in the default branch.
				uint col = 0;
				// Colour slots are reached by offset from UserEvent1, so the eight UserEventN
				// members must stay consecutive in DataPlotElementType.
				DataPlotElementType et = (DataPlotElementType)((int)DataPlotElementType.UserEvent1 + i);
				switch (i)
				{
					case 0:
						col = 0xFF0010FF;
						break;
					case 1:
						col = 0xFF007F00;
						break;
					case 2:
						col = 0xFF3A3AC5;
						break;
					case 3:
						col = 0xFF24651B;
						break;
					default:
						// Builds the value from i: i*32 goes in bits 16 to 23, 16 in bits 8 to 15,
						// 255 - i*32 in bits 0 to 7, and the top byte is forced to 0xFF.
						// Multiplication binds before the shift. For i = 4, 128<<16 | 16<<8 | 127
						// gives 0xFF80107F; for i = 7 it gives 0xFFE0101F.
						col = (uint)((i * 32 << 16) | (16 << 8) | (255 - (i * 32))) | 0xFF000000;
						break;
				}
				Styles.Element.Add(new DataPlotElementStyle(et, col, 0, DataPlotElementStyle.AntialiasingEnabled));
			}

			// Event colors
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.EventVideo, 0xFF8F07B1, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.EventAudio, 0xFFBFBF46, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.EventSync, 0xFF215498, 0, DataPlotElementStyle.AntialiasingEnabled));

			// Fonts come from the new style's own defaults, unlike the print style, which copies
			// the current fonts.
			Styles.Element_Font = Styles.CreateDefaultFonts();
			return Styles;
		}
		/// <summary>
		/// Builds a style with the same element types as the standard style, but with fixed greys,
		/// black and white.
		/// </summary>
		public DataPlotStyle CreatePrintDataPlotStyle()
		{
			DataPlotStyle Styles = new DataPlotStyle();
			Styles.Element = new List<DataPlotElementStyle>();
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Back, 0xFFFFFFFF, 0, DataPlotElementStyle.AntialiasingEnabled));

			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.TopArea, 0xFFDDDDDD, DataPlotElementStyle.PixelSize_TopArea, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.BottomArea, 0xFFDDDDDD, DataPlotElementStyle.PixelSize_BottomArea, DataPlotElementStyle.AntialiasingEnabled));

			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.LabelDefaultBack, 0xFFFFFFFF, 0, DataPlotElementStyle.AntialiasingDisabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.LabelDefaultText, 0xFF000000, 0, DataPlotElementStyle.AntialiasingDisabled));

			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.TimeGrid, 0xFFAAAAAA, DataPlotElementStyle.PixelSize_TimeGrid, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.GainLines, 0xFFAAAAAA, 0, DataPlotElementStyle.AntialiasingDisabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.ZeroLines, 0xFFAAAAAA, DataPlotElementStyle.PixelSize_ZeroLines, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Seconds, 0xFF000000, 0, DataPlotElementStyle.AntialiasingEnabled));

			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.WaveHighlight, 0xFF000000, 0, DataPlotElementStyle.AntialiasingEnabled));

			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.DataEeg, 0xFF000000, 0, DataPlotElementStyle.AntialiasingDisabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.DataPoly, 0xFF000000, 0, DataPlotElementStyle.AntialiasingDisabled));

			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Active, 0xFF000000, 0, DataPlotElementStyle.AntialiasingDisabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Drag, 0xFF000000, 0, DataPlotElementStyle.AntialiasingDisabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Overlay, 0xFF888888, 0, DataPlotElementStyle.AntialiasingDisabled));

			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.StimFlash, 0xFF000000, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.StimAudio, 0xFF000000, 0, DataPlotElementStyle.AntialiasingEnabled));

			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Rec, 0xFFFFFFFF, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Epoch, 0xFFDDDDDD, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Artifact, 0u, 0, DataPlotElementStyle.AntialiasingEnabled));

			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Marker, 0xFF000000, DataPlotElementStyle.PixelSize_Marker, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.WaterMark, 0xFFCCCCCC, DataPlotElementStyle.PixelSize_MarkEpochTop, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.MediaTrack1, 0xFF999999, DataPlotElementStyle.PixelSize_MediaTracks, DataPlotElementStyle.AntialiasingDisabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.MediaTrack2, 0xFF999999, DataPlotElementStyle.PixelSize_MediaTracks, DataPlotElementStyle.AntialiasingDisabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.AudioTrack, 0xFF888888, DataPlotElementStyle.PixelSize_AudioTrack, DataPlotElementStyle.AntialiasingDisabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.Spikes, 0xFF222222, DataPlotElementStyle.PixelSize_Spike, DataPlotElementStyle.AntialiasingEnabled));

			// Colors
			for (int i = 0; i < 8; i++)
			{
				// Every user-event slot gets the same value, unlike the standard style's per-slot
				// colours.
				uint col = 0xFF000000;
				DataPlotElementType et = (DataPlotElementType)((int)DataPlotElementType.UserEvent1 + i);
				Styles.Element.Add(new DataPlotElementStyle(et, col, 0, DataPlotElementStyle.AntialiasingEnabled));
			}

			// Event colors
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.EventVideo, 0xFF000000, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.EventAudio, 0xFF000000, 0, DataPlotElementStyle.AntialiasingEnabled));
			Styles.Element.Add(new DataPlotElementStyle(DataPlotElementType.EventSync, 0xFF000000, 0, DataPlotElementStyle.AntialiasingEnabled));

			// Fonts are copied from the current Style rather than created as defaults, so this
			// throws NullReferenceException when Style is null.
			Styles.Element_Font = this.Style.CloneFonts();
			return Styles;
		}
		void IParametersBase.Validate(bool ForceReset)
		{
			bool Reset = false;
			if (MouseWheelInverted == null)
			{
				Reset = true;
			}
			else if (MouseWheelInverted.Length != 4)
			{
				Reset = true;
			}
			// The new array is all zeros from allocation; the explicit assignments below touch
			// only the first three indexes.
			if (Reset)
			{
				MouseWheelInverted = new int[4];
				MouseWheelInverted[0] = 0;
				MouseWheelInverted[1] = 0;
				MouseWheelInverted[2] = 0;
			}
			Reset = false;
			if (Style == null)
			{
				Reset = true;
			}
			// ValidateElements is called only when Style exists. A true result makes the whole
			// style get rebuilt, discarding any custom colours it held.
			if (!Reset)
			{
				if (Style.ValidateElements())
				{
					Reset = true;
				}
			}
			if (Reset)
			{
				Style = CreateStandardDataPlotStyle();
			}
			// This runs on either the loaded or the freshly built style, so Style is non-null from
			// here on.
			Style.ValidateFonts();
		}

		/// <summary>
		/// Returns a fresh instance with every field at its initializer except Style, which is the
		/// print style. The new instance's MouseWheelInverted stays null until Validate runs on it.
		/// </summary>
		public DataPlotParameters CreatePrintDataPlotParameters()
		{
			return new DataPlotParameters()
			{
				Style = this.CreatePrintDataPlotStyle()
			};
		}

		public object Clone()
		{
			// MemberwiseClone copies every field. Value fields become independent, but the
			// MouseWheelInverted array is the same object in both, so changing an element in one
			// shows in the other.
			DataPlotParameters ret = (DataPlotParameters)this.MemberwiseClone();
			if (Style != null)
			{
				// Style is replaced by its own clone, so style edits on the copy do not reach the
				// original.
				ret.Style = (DataPlotStyle)Style.Clone();
			}
			else
			{
				ret.Style = null;
			}
			return ret;
		}
	}
}
