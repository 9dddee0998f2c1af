namespace Ralvidor.EEG9
{
	/// <summary>
	/// The view factor a processing container steps: plot scales, zero line, zoom, map shift.
	/// </summary>
	public enum VisualFactorType
	{
		Vertical = 0,
		Zero,
		Horizontal,
		Zoom,
		ZoomIn,
		MapShiftFactorMin,
		MapShiftFactorMax
	}
}
