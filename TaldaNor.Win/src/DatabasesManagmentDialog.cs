using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Win;
using TaldaNor.Configuration;

namespace TaldaNor.Win {
	/// <summary>
	/// Chooses the database to work with from the list of databases, or adds a new one by name and
	/// file (offered after the name). OK makes the chosen one active and the program's database file.
	/// </summary>
	public class DatabasesManagmentDialog : Form {
		private readonly WindowsFormsApplication application;
		private readonly ListBox databasesList = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Name" };
		private readonly TextBox nameBox = new TextBox { Dock = DockStyle.Top };
		private readonly TextBox fileBox = new TextBox { Dock = DockStyle.Top };

		public DatabasesManagmentDialog(WindowsFormsApplication application) {
			this.application = application;
			Text = "Databases";
			Size = new System.Drawing.Size(500, 350);
			// A database keeps its files in the FileData folder beside its file: each name is offered
			// a file of its own in a folder of its own.
			nameBox.TextChanged += (s, e) => fileBox.Text = Path.Combine(Config.ConfigDirectory, "Databases", nameBox.Text.Trim(), nameBox.Text.Trim() + ".mdb");
			nameBox.Text = "TaldaNor";
			Button add = new Button { Text = "Add", Dock = DockStyle.Top };
			add.Click += (s, e) => AddDatabase(nameBox.Text, fileBox.Text);
			Button properties = new Button { Text = "Properties" };
			properties.Click += (s, e) => ShowProperties();
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			buttons.Controls.Add(properties);
			Controls.Add(databasesList);
			Controls.Add(add);
			Controls.Add(fileBox);
			Controls.Add(nameBox);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
			foreach (DatabasesListItem item in Config.Data.DatabasesList.Databases) {
				databasesList.Items.Add(item);
			}
			databasesList.SelectedItem = Config.Data.DatabasesList.Databases.FirstOrDefault(d => d.IsActive);
		}

		/// <summary>
		/// Adds a database to the list and selects it; the file is created when the program connects.
		/// A blank name, a listed name, a blank file and a file in a listed database's folder (whose
		/// FileData it would share) are refused with a message: null.
		/// </summary>
		public DatabasesListItem AddDatabase(string name, string fileName) {
			string refusal = string.IsNullOrWhiteSpace(name) ? "Enter the database's name."
				: Config.Data.DatabasesList.Databases.Any(d => string.Equals(d.Name, name.Trim(), StringComparison.OrdinalIgnoreCase)) ? "A database named \"" + name.Trim() + "\" is listed already."
				: string.IsNullOrWhiteSpace(fileName) ? "Enter the database's file."
				: FolderRefusal(fileName, null);
			if (refusal != null) {
				WinApplication.Messaging.Show(refusal, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			}
			DatabasesListItem item = new DatabasesListItem { Name = name.Trim(), FileName = Path.GetFullPath(fileName) };
			Config.Data.DatabasesList.Databases.Add(item);
			databasesList.Items.Add(item);
			databasesList.SelectedItem = item;
			return item;
		}

		/// <summary>
		/// The refusal of a file in the folder of a listed database other than the given one (whose
		/// FileData it would share); null for a folder of its own.
		/// </summary>
		internal static string FolderRefusal(string fileName, DatabasesListItem database) {
			string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
			DatabasesListItem other = Config.Data.DatabasesList.Databases.FirstOrDefault(d => d != database && string.Equals(Path.GetDirectoryName(Path.GetFullPath(d.FileName)), folder, StringComparison.OrdinalIgnoreCase));
			return other != null ? "The folder " + folder + " holds the database \"" + other.Name + "\" and its files: choose a folder of its own." : null;
		}

		/// <summary>
		/// Shows the properties of the selected database.
		/// </summary>
		public void ShowProperties() {
			DatabasesListItem selected = databasesList.SelectedItem as DatabasesListItem;
			if (selected != null) {
				using (DatabasePropertiesDialog dialog = new DatabasePropertiesDialog(selected, application)) {
					dialog.ShowDialog(this);
				}
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e) {
			DatabasesListItem selected = databasesList.SelectedItem as DatabasesListItem;
			if (DialogResult == DialogResult.OK) {
				if (selected == null) {
					e.Cancel = true;
					return;
				}
				foreach (DatabasesListItem item in Config.Data.DatabasesList.Databases) {
					item.IsActive = item == selected;
				}
				Config.Data.AppSettings.DatabaseFile = selected.FileName;
				Config.Data.Save();
			}
			base.OnFormClosing(e);
		}
	}
}
