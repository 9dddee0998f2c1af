/*
 * Prints a document window by handing it each page's Graphics. PrintDocument writes
 * printer-dependent page metrics into the supplied PrintParameters and then runs the standard
 * print job, which raises PrintPage once per page. OnPrintPage passes each page to the stored
 * window with a running page index and turns the window's answer into more-pages or cancel. Leash
 * must attach OnPrintPage before printing, or the window is never asked to draw. ReleaseWindow
 * drops the window reference afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Security.Permissions;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.Hardware;
using MBoxButtons = Ralvidor.MBoxButtons;


namespace Ralvidor.EEG9
{
    /// <summary>
    /// Printing subsystem
    ///	Printing is made as push of image in a printer. The image is produced by the document window.
    ///	A task of printing is made by a standard method from the class PrintDocument.
    /// </summary>
    internal class PrinterManager : PrintDocument
    {
        /// <summary>
        /// Zero-based index of the page being printed. It is reset at the start of each job and
        /// advanced after every page.
        /// </summary>
        public int PageNumber = 0;
        public int TotalPages = 0;
        private DocumentWindow window;

        public PrinterManager()
            : base()
        {

        }

        /// <summary>
        /// Attaching twice makes every page event call OnPrintPage twice, so each page would be
        /// drawn and counted twice.
        /// </summary>
        public void Leash()
        {
            this.PrintPage += new PrintPageEventHandler(this.OnPrintPage);
        }

        /// <summary>
        /// A fresh delegate still removes the attached one, because delegates with the same target
        /// and method compare equal.
        /// </summary>
        public void Unleash()
        {
            this.PrintPage -= new PrintPageEventHandler(this.OnPrintPage);
        }

        public void ReleaseWindow()
        {
            // After this, OnPrintPage must not run until PrintDocument stores a window again,
            // since it calls the window without a null check.
            window = null;
        }

		public bool PrintDocument(DocumentWindow window, PrintParameters PrintPar)
        {
            try
            {
                DocumentName = "EEG Document";
                PageNumber = 0;
                TotalPages = 0;
                this.window = window;

                // An unknown printer name leaves IsValid false. That is reported, and the job ends
                // before any page metrics are read.
                PrinterSettings.PrinterName = PrintPar.PrinterName;
                if (PrinterSettings.IsValid == false)
                {
					ErrorManager.ProcessError(EEG9ErrorCode.ERROR_INVALID_PRINTER_NAME);
                    return false;
                }

				// OrientationMode 0 selects landscape. In that case the X and Y margins and
				// resolutions below are swapped, so left, top and horizontal values follow the
				// rotated page. Bounds and hard margins are copied as PageSettings reports them,
				// in hundredths of an inch.
				DefaultPageSettings.Landscape = PrintPar.OrientationMode == 0;
                PrintPar.PageWidthInch = DefaultPageSettings.Bounds.Width;
                PrintPar.PageHeightInch = DefaultPageSettings.Bounds.Height;
                PrintPar.PageHardOffsetLeftInch = PrintPar.OrientationMode == 0 ? DefaultPageSettings.HardMarginY : DefaultPageSettings.HardMarginX;
                PrintPar.PageHardOffsetTopInch = PrintPar.OrientationMode == 0 ? DefaultPageSettings.HardMarginX : DefaultPageSettings.HardMarginY;
                PrintPar.PageResolutionX = PrintPar.OrientationMode == 0 ? DefaultPageSettings.PrinterResolution.Y : DefaultPageSettings.PrinterResolution.X;
                PrintPar.PageResolutionY = PrintPar.OrientationMode == 0 ? DefaultPageSettings.PrinterResolution.X : DefaultPageSettings.PrinterResolution.Y;

				// A non-positive resolution is treated as unknown and copied from the other axis.
				if (PrintPar.PageResolutionX <= 0)
				{
					PrintPar.PageResolutionX = PrintPar.PageResolutionY;
				}

				if (PrintPar.PageResolutionY <= 0)
				{
					PrintPar.PageResolutionY = PrintPar.PageResolutionX;
				}

				// If both axes are still unknown, the DPI of a measurement Graphics for these page
				// settings is used. If that also gives nothing positive, both axes fall back to
				// 300.
				if (PrintPar.PageResolutionY <= 0 || PrintPar.PageResolutionX <= 0)
				{
					Graphics wih = PrinterSettings.CreateMeasurementGraphics(DefaultPageSettings);
					PrintPar.PageResolutionX = wih.DpiX;
					PrintPar.PageResolutionY = wih.DpiY;
					wih.Dispose();

					if (PrintPar.PageResolutionY <= 0 || PrintPar.PageResolutionX <= 0)
					{
						PrintPar.PageResolutionY = 300.0d;
						PrintPar.PageResolutionX = 300.0d;
					}
				}

                // Print runs the whole job before returning, calling OnPrintPage for each page. An
                // exception from it or from page drawing is reported with its message and makes
                // the result false.
                Print();
            }
            catch (System.Exception ex)
            {
                ErrorManager.ProcessError(EEG9ErrorCode.ERROR_PRINTER_INVALID_SETTINGS, ex.Message, null, null, MBoxButtons.OK, ExtentionButtons.StandardMask, true);
                return false;
            }
            return true;
        }


        /// <summary>
        /// The window draws page PageNumber and its result decides whether another page follows or
        /// the job is cancelled.
        /// </summary>
        public void OnPrintPage(Object Sender, PrintPageEventArgs e)
        {
            PrintResult Result = window.PrintPage(e.Graphics, PageNumber);
            PageNumber++;
            e.HasMorePages = Result == PrintResult.MorePagesRequired; 
            e.Cancel = Result == PrintResult.Cancelled; 
        }
    }
}
