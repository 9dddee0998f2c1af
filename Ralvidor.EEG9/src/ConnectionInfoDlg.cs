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
			// OK closes the dialog only with an address the callers can connect to; else it tells why.
			FormClosing += delegate (object sender, FormClosingEventArgs e)
			{
				if (DialogResult != DialogResult.OK)
					return;
				labelError.Text = GetHostError();
				e.Cancel = labelError.Text.Length > 0;
			};
		}

		/// <summary>Why the address entered is no camera address (an http or https address), or an empty text.</summary>
		private string GetHostError()
		{
			Uri uri;
			if (!Uri.TryCreate(HostText, UriKind.Absolute, out uri) || uri.Host.Length == 0)
				return Strings.ConnectionInfoDlg_InvalidUriFormat_Error;
			if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
				return Strings.ConnectionInfoDlg_InvalidUriSchema_Error;
			return "";
		}

		private string HostText
		{
			get
			{
				string host = textBoxHost.Text.Trim();
				return host.Contains("://") ? host : "http://" + host;
			}
		}

		private void AddRow(string caption, TextBox box, int y)
		{
			Controls.Add(new Label { Text = caption, Location = new Point(10, y + 3), AutoSize = true });
			box.SetBounds(100, y, 250, 23);
			Controls.Add(box);
		}

		/// <summary>The address entered, which OK has checked; an address without a scheme is taken as http.</summary>
		public Uri Host
		{
			get { return new Uri(HostText); }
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
