using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Turns a bitmap into the pixel bytes of an 8-bit RGB DICOM image.
	/// </summary>
	public static class BitmapToDicom
	{
		/// <summary>
		/// A 24-bit RGB copy of image, which the caller disposes.
		/// </summary>
		public static Bitmap GetValidImage(Bitmap image)
		{
			Bitmap copy = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
			using (Graphics g = Graphics.FromImage(copy))
				g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height));
			return copy;
		}

		/// <summary>
		/// The pixels of a 24-bit bitmap row by row, each as R, G, B, with no row padding.
		/// </summary>
		public static byte[] GetPixels(Bitmap image, out int height, out int width)
		{
			height = image.Height;
			width = image.Width;
			BitmapData data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			try
			{
				byte[] row = new byte[Math.Abs(data.Stride)];
				byte[] pixels = new byte[width * height * 3];
				for (int y = 0; y < height; y++)
				{
					Marshal.Copy(IntPtr.Add(data.Scan0, y * data.Stride), row, 0, row.Length);
					for (int x = 0; x < width; x++)
					{
						// GDI+ keeps each pixel as B, G, R.
						int i = (y * width + x) * 3;
						pixels[i] = row[x * 3 + 2];
						pixels[i + 1] = row[x * 3 + 1];
						pixels[i + 2] = row[x * 3];
					}
				}
				return pixels;
			}
			finally
			{
				image.UnlockBits(data);
			}
		}
	}
}
