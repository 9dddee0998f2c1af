namespace Ralvidor.EEG9.Controls
{
	/// <summary>The picture effects a media-transition presenter offers; the value is stored as PictureEffectID.</summary>
	public enum VideoDistortionMode
	{
		None = 0,
		Fade,
		Compress,
		Noise,
		Wave,
		Sine,
		Pixelise,
		Puzzle
	}
}
