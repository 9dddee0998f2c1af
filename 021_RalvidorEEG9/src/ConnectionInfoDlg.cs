using System;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Asks for a network camera's address, user name and password, showing why the last try
	/// failed. The address can be fixed (a discovered device keeps the one the scan reported).
	/// </summary>
	public class ConnectionInfoDlg : Form
	{
		private readonly TextBox textBoxHost = new TextBox();
		private readonly TextBox textBoxUser = new TextBox();
		private readonly TextBox textBoxPassword = new TextBox { UseSystemPasswordChar = true };
		private readonly Label labelError = new Label { AutoSize = true, ForeColor = Color.Red };

		public readonly Button AcceptOperationButton = new Button { DialogResult = DialogResult.OK };
		private readonly Button buttonCancel = new Button { DialogResult = DialogResult.Cancel };

		public ConnectionInfoDlg(string Host, string User, string Password, bool HostReadOnly, string ErrorMessage)
		{
			Text = Application.ProductName;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = false;
			ClientSize = new Size(360, 170);

			textBoxHost.Text = Host;
			textBoxHost.ReadOnly = HostReadOnly;
			textBoxUser.Text = User;
			textBoxPassword.Text = Password;
			labelError.Text = ErrorMessage;
			buttonCancel.Text = CommonStrings.Common_Cancel;

			AddRow("Address:", textBoxHost, 10);
			AddRow("User:", textBoxUser, 40);
			AddRow("Password:", textBoxPassword, 70);
			labelError.Location = new Point(10, 100);
			AcceptOperationButton.Location = new Point(190, 135);
			buttonCancel.Location = new Point(275, 135);
			Controls.AddRange(new Control[] { labelError, AcceptOperationButton, buttonCancel });
			AcceptButton = AcceptOperationButton;
			CancelButton = buttonCancel;
		}

		private void AddRow(string caption, TextBox box, int y)
		{
			Controls.Add(new Label { Text = caption, Location = new Point(10, y + 3), AutoSize = true });
			box.SetBounds(100, y, 250, 23);
			Controls.Add(box);
		}

		/// <summary>The address entered; an address without a scheme is taken as http.</summary>
		public Uri Host
		{
			get
			{
				string host = textBoxHost.Text.Trim();
				return new Uri(host.Contains("://") ? host : "http://" + host);
			}
		}

		public string User
		{
			get { return textBoxUser.Text; }
		}

		public string Password
		{
			get { return textBoxPassword.Text; }
		}
	}
}
