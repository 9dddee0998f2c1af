/*
 * Shows a borderless splash form, centered on screen, holding one centered text label. Start
 * creates and shows it, SetDisplayText changes the label and Stop closes it. Application.DoEvents
 * after showing and after each text change lets the form paint while the calling thread stays
 * busy.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.ExpressApp.Win;

namespace TaldaNor.Win {
	/// <summary>
	/// The splash window shown while the program connects, creates or updates the database.
	/// </summary>
	public class Splasher : ISplash {
		private Form form;
		private Label label;

		public bool IsStarted {
			get { return form != null; }
		}

		public void Start() {
			label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
			form = new Form {
				FormBorderStyle = FormBorderStyle.None,
				StartPosition = FormStartPosition.CenterScreen,
				Size = new Size(400, 120),
				ShowInTaskbar = false
			};
			form.Controls.Add(label);
			form.Show();
			Application.DoEvents();
		}

		public void Stop() {
			if (form != null) {
				form.Close();
				form = null;
			}
		}

		public void SetDisplayText(string displayText) {
			if (label != null) {
				label.Text = displayText;
				Application.DoEvents();
			}
		}
	}
}
