using System.IO;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;

namespace TaldaNor.Win
{
	/// <summary>
	/// Asks for the folder a database moves to and whether the old files are deleted; OK puts both
	/// into the parameters.
	/// </summary>
	public class ChangeDbLocationDialog : Form
	{
		private readonly ChangeDbLocationParams parameters;
		private readonly TextBox pathBox = new TextBox { Dock = DockStyle.Top };
		private readonly CheckBox deleteOldFilesBox = new CheckBox { Dock = DockStyle.Top, Text = "Delete the old files" };

		internal ChangeDbLocationDialog(XafApplication application, ChangeDbLocationParams parameters)
		{
			this.parameters = parameters;
			Text = application.Title;
			Size = new System.Drawing.Size(450, 150);
			pathBox.Text = Path.GetDirectoryName(parameters.DatabaseInfo.FileName);
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(deleteOldFilesBox);
			Controls.Add(pathBox);
			Controls.Add(ok);
			AcceptButton = ok;
		}

		public string NewPath
		{
			get { return pathBox.Text; }
			set { pathBox.Text = value; }
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				// The database's file goes into the folder, which is not blank and may not hold another listed database's.
				string refusal = string.IsNullOrWhiteSpace(pathBox.Text) ? "Enter the database's folder."
					: DatabasesManagmentDialog.FolderRefusal(Path.Combine(pathBox.Text, Path.GetFileName(parameters.DatabaseInfo.FileName)), parameters.DatabaseInfo);
				if (refusal != null)
				{
					WinApplication.Messaging.Show(refusal, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
					return;
				}
				parameters.NewPath = pathBox.Text;
				parameters.DeleteOldFiles = deleteOldFilesBox.Checked;
			}
			base.OnFormClosing(e);
		}
	}
}
