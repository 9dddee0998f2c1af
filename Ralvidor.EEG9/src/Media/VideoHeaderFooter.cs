namespace Ralvidor.EEG9.Media
{
	/// <summary>
	/// A line of text drawn across the top or the bottom of each exported frame.
	/// </summary>
	public class VideoHeaderFooter
	{
		public string Text { get; set; }
	}
}
