/*
 * Shows an update prompt with a header, a main line and a read-only description box that the
 * caller fills. Download closes the dialog as OK and Remind Later as Cancel. The constructor
 * localizes the captions, then scales and skins the form, then sizes the buttons to the final
 * captions.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
    public partial class AppUpdateDlgEx : Form
    {
        private bool PageScaled;

        public AppUpdateDlgEx()
        {
            InitializeComponent();

            // Captions must be set before ResizeControls so the button widths are measured on the
            // localized text.
            Localize();
            TuneView();
            ResizeControls();
        }

        public void Setup( string mainText, string description )
        {
			labelMainText.Text = mainText;
			textBoxDescription.Text = description;
			buttonCancel.Select();
		}

		/// <summary>
		/// Returns false instead of throwing when the file cannot be loaded as RTF; the plain-text
		/// loader below works the same way.
		/// </summary>
		public bool LoadRtfDescription( string fileName )
		{
			bool result = false;
			try 
			{
				textBoxDescription.LoadFile( fileName, RichTextBoxStreamType.RichText );
				result = true;
			} 
			catch ( Exception ) 
			{
				result = false;
			}
			return result;
		}
		
		public bool LoadTxtDescription( string fileName )
		{
			bool result = false;
			try
			{
				textBoxDescription.LoadFile( fileName, RichTextBoxStreamType.PlainText );
				result = true;
			}
			catch ( Exception )
			{
				result = false;
			}
			return result;
		}

		private void Localize()
		{
			Text = "EEGStudio";

			labelHeader.Text = Strings.Update_UpdateIsAvailable;
			buttonDownload.Text = Strings.Update_buttonDownload_Text;
			buttonCancel.Text = Strings.Update_buttonRemindLater_Text;
		}

		private void TuneView()
		{
			// The flag limits DPI scaling to once per instance, even if TuneView runs again.
			if ( PageScaled == false )
			{
				SizingAndSpacing.ScaleFormDpi( this );
				PageScaled = true;
			}
			BackColor = Skin.GetPanelBackColor();
		}

		private void ResizeControls()
		{
			using ( Graphics g = CreateGraphics() )
			{
				SizingAndSpacing.SetButtonWidth( buttonDownload, g );
				SizingAndSpacing.SetButtonWidth( buttonCancel, g );
			}
		}
    }
}
