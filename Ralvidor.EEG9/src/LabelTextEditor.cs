using System.Drawing;
using System.Windows.Forms;

using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The field a mark's text is edited in, shown in a popup at the mark: Enter gives the mark
	/// the text and closes the popup, Escape closes it and leaves the mark as it was.
	/// </summary>
	internal class LabelTextEditor : UserControl
	{
		private readonly DocumentForm owner;
		private readonly Popup popup;
		private readonly Session session;
		private readonly GraphicOccurrence occurrence;
		private readonly System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox();

		public LabelTextEditor(DocumentForm Owner, Popup popup, Session session, GraphicOccurrence occurrence)
		{
			owner = Owner;
			this.popup = popup;
			this.session = session;
			this.occurrence = occurrence;

			textBox.Text = occurrence.Text ?? "";
			textBox.Dock = DockStyle.Fill;
			textBox.KeyDown += TextBox_KeyDown;
			Controls.Add(textBox);
			Size = new Size(SizingAndSpacing.ScaledPixels(200), textBox.PreferredHeight);
		}

		public void SetFocus()
		{
			textBox.Focus();
			textBox.SelectAll();
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				e.SuppressKeyPress = true;
				if (textBox.Text != occurrence.Text)
				{
					occurrence.Text = textBox.Text;
					occurrence.Name = textBox.Text;
					owner.DoDepositoryStateChanged(DepositoryChangeState.OccurrenceChangedName, occurrence.GlobalType, occurrence, 0);
				}
				popup.Hide();
			}
			else if (e.KeyCode == Keys.Escape)
			{
				e.SuppressKeyPress = true;
				popup.Hide();
			}
		}
	}
}
