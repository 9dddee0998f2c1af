/*
 * Video frame that owns its Bitmap and disposes it when the frame is disposed.
 */
using System;
using System.Drawing;
using MediaLibraryContracts;

namespace MediaLibrary
{
    /// <summary>
    /// Видеокадр.
    /// </summary>
    public class __VideoFrame : __AVFrame
    {
        public Bitmap Bitmap { get; set; }

        public Boolean Flag { get; set; }

        protected override void Dispose(bool disposing)
        {           
            // Runs only on an explicit Dispose; setting Bitmap to null makes a second Dispose do
            // nothing.
            if (disposing && Bitmap != null)
            {
                Bitmap.Dispose();
                Bitmap = null;
            }
        }
    }
}
