/*
 * A modal dialog that collects a name, an email and details, then submits them. The constructor
 * stacks its rows in a two-column table through AddText and AddField, and the wording depends on
 * whether an exception was passed in. Send reads the three text boxes and the user feedback
 * settings, builds the issue and posts it with a timeout. On success it sets DialogResult, which
 * closes the form. On failure it shows a message and leaves the form open so the user can retry or
 * cancel.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Asks the user for a message to the support (after a failure: what was done when the
	/// exception came) and posts it, with the exception, as an issue to the feedback host that the
	/// system settings name.
	/// </summary>
	public class UserFeedbackDlg : Form
	{
		private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Null means plain feedback with no failure; otherwise its full text is appended to the
		/// description.
		/// </summary>
		private readonly Exception exception;
		private TextBox textBoxName;
		private TextBox textBoxEmail;
		private TextBox textBoxDetails;

		public UserFeedbackDlg() : this(null)
		{
		}

		public UserFeedbackDlg(Exception ex)
		{
			exception = ex;
			bool problem = ex != null;

			Text = Strings.FeedbackDlg_Caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(480, 420);

			TableLayoutPanel table = new TableLayoutPanel();
			table.Dock = DockStyle.Fill;
			table.Padding = new Padding(10);
			// The first column autosizes to the field captions; the second takes the remaining
			// width.
			table.ColumnCount = 2;
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			Controls.Add(table);

			if (problem)
			{
				Label header = AddText(table, Strings.FeedbackDlg_LabelHeaderProblem_Text);
				header.Font = new Font(Font, FontStyle.Bold);
			}
			AddText(table, problem ? Strings.FeedbackDlg_LabelFirstProblem_Text : Strings.FeedbackDlg_LabelFirstText_Text);
			AddText(table, problem ? Strings.FeedbackDlg_LabelSecondProblem_Text : Strings.FeedbackDlg_LabelSecondText_Text);
			textBoxName = AddField(table, Strings.FeedbackDlg_LabelName_Text);
			textBoxEmail = AddField(table, Strings.FeedbackDlg_LabelEmail_Text);
			AddText(table, Strings.FeedbackDlg_LabelDetails_Text);
			textBoxDetails = new TextBox();
			textBoxDetails.Multiline = true;
			textBoxDetails.ScrollBars = ScrollBars.Vertical;
			textBoxDetails.Dock = DockStyle.Fill;
			table.Controls.Add(textBoxDetails);
			table.SetColumnSpan(textBoxDetails, 2);
			table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			AddText(table, problem ? Strings.FeedbackDlg_LabelQuestionProblem_Text : Strings.FeedbackDlg_LabelQuestionText_Text);

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			// Right-to-left flow puts the first added button, Don't Send, at the far right.
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Dock = DockStyle.Fill;
			buttons.AutoSize = true;
			Button buttonDontSend = new Button();
			buttonDontSend.Text = Strings.FeedbackDlg_ButtonFeedbackDontSend_Text;
			buttonDontSend.AutoSize = true;
			// Cancel closes the dialog without sending anything.
			buttonDontSend.DialogResult = DialogResult.Cancel;
			Button buttonSend = new Button();
			buttonSend.Text = Strings.FeedbackDlg_ButtonFeedbackSend_Text;
			buttonSend.AutoSize = true;
			// The Send button has no DialogResult of its own, so the dialog stays open until Send
			// succeeds.
			buttonSend.Click += delegate { Send(); };
			buttons.Controls.Add(buttonDontSend);
			buttons.Controls.Add(buttonSend);
			table.Controls.Add(buttons);
			table.SetColumnSpan(buttons, 2);

			AcceptButton = buttonSend;
			CancelButton = buttonDontSend;
		}

		private static Label AddText(TableLayoutPanel table, string text)
		{
			Label label = new Label();
			label.Text = text;
			label.AutoSize = true;
			// A height of 0 with a width of 450 lets the autosized label wrap at 450 pixels and
			// grow downward.
			label.MaximumSize = new Size(450, 0);
			label.Margin = new Padding(3, 6, 3, 3);
			table.Controls.Add(label);
			table.SetColumnSpan(label, 2);
			return label;
		}

		/// <summary>
		/// Adds a caption and a text box that fill the two columns of one row.
		/// </summary>
		private static TextBox AddField(TableLayoutPanel table, string caption)
		{
			Label label = new Label();
			label.Text = caption;
			label.AutoSize = true;
			label.Anchor = AnchorStyles.Left;
			TextBox box = new TextBox();
			box.Dock = DockStyle.Fill;
			table.Controls.Add(label);
			table.Controls.Add(box);
			return box;
		}

		/// <summary>
		/// Posts the message as an issue of the feedback project; closes the dialog once the host
		/// took it, else tells why and stays open.
		/// </summary>
		private void Send()
		{
			UserFeedbackParameters pars = Config.Data.SysPar.UserFeedbackPars;

			Issue issue = new Issue();
			issue.project_id = pars.ProjectId;
			issue.tracker_id = (trackers)pars.TrackerId;
			// A negative id leaves the issue unassigned.
			if (pars.AssignedToId >= 0)
				issue.assigned_to_id = pars.AssignedToId.ToString();
			// An empty subject in the settings falls back to the dialog caption.
			issue.subject = string.IsNullOrEmpty(pars.Subject) ? Text : pars.Subject;
			// The description holds the name line, the email line, a blank line and then the
			// details.
			issue.description = textBoxName.Text + Environment.NewLine + textBoxEmail.Text + Environment.NewLine + Environment.NewLine + textBoxDetails.Text;
			if (exception != null)
				issue.description += Environment.NewLine + Environment.NewLine + exception.ToString();

			Issue result;
			Cursor = Cursors.WaitCursor;
			try
			{
				// The token source cancels the request after pars.Timeout and is disposed once the
				// call returns.
				using (CancellationTokenSource cancellation = new CancellationTokenSource(pars.Timeout))
					result = new User_FeedbackManager(pars.Host, pars.Key).CreateIssue(issue, cancellation.Token);
			}
			catch (Exception ex)
			{
				// Any failure, a timeout included, is logged and reported, and the dialog stays
				// open.
				logger.Error(ex, "Feedback not sent");
				MessageBox.Show(this, Strings.FeedbackDlg_ConnectionError, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			finally
			{
				Cursor = Cursors.Default;
			}

			// A null result means the host answered but did not create the issue.
			if (result == null)
			{
				MessageBox.Show(this, Strings.FeedbackDlg_Message_PostIssueError, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// The new issue's id is saved in the settings before the dialog closes with OK.
			pars.IssueId = result.id;
			DialogResult = DialogResult.OK;
		}
	}
}
