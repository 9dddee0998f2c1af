using System.Drawing;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The last frame extracted from the EEG view, handed out again while the view has not moved.
	/// It keeps its own copy, and gives out copies, so callers may dispose what they get.
	/// </summary>
	public static class BitmapCache
	{
		private static Bitmap cached;

		public static Bitmap GetBitmap()
		{
			return cached == null ? null : (Bitmap)cached.Clone();
		}

		public static void SetBitmap(Bitmap bitmap)
		{
			Clear();
			if (bitmap != null)
				cached = (Bitmap)bitmap.Clone();
		}

		public static void Clear()
		{
			if (cached != null)
				cached.Dispose();
			cached = null;
		}
	}
}
