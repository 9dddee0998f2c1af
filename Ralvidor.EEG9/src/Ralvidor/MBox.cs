/*
 * Shows a modal message box made of a main instruction with icon, an optional device description,
 * additional text, up to three command links, commit buttons and a details section that can be
 * opened and closed. The static Show and ShowSplitted methods build the form. ShowSplitted
 * overloads first split one string with CommonProc.SplitMBoxString and convert MessageBoxButtons
 * to MBoxButtons. The box is shown modally and then disposed. While the dialog is open, the static
 * field m holds it, so CancelButtonClick and Conсeal can act on it from other code. A clicked
 * command link leaves its action text in the static ResultAction, which callers read after Show
 * returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.EEG9.Properties;
using Ralvidor.EEG9;
using Strings = Ralvidor.EEG9.Strings;

namespace Ralvidor
{
	public partial class MBox : Form
	{
		/// <summary>
		/// Set true by the constructor and by Load, and false by FormClosed. CancelButtonClick and
		/// Conсeal act only while it is true and m is not null.
		/// </summary>
		public static bool IsShown { get; set; }
		/// <summary>
		/// Static, so it holds the Notification flag of the most recently constructed box.
		/// </summary>
		public static bool IsNotification { get; private set; }
		/// <summary>
		/// True while the details panel is open. Clicking labelShowDetails toggles it, and it
		/// selects which arrow images are used.
		/// </summary>
		private bool focused;
		/// <summary>
		/// The constructor and ShowSplitted reset this to an empty string. b_Click then sets it to
		/// the clicked link's ActionText, which may be null.
		/// </summary>
		public static string ResultAction = null;
		private Font smallFont;
		private Font largeFont;
		private Font mainInstructionFont;
		/// <summary>
		/// Used as the window title whenever a null caption is passed to the constructor.
		/// </summary>
		private static string defaultCaption = Strings.DocumentForm_Caption;
		

		public static string DefaultCaption
		{
			get { return defaultCaption; }
			// A null value is ignored, so the previous caption stays.
			set
			{
				if (value != null)
					defaultCaption = value;
			}
		}

		/// <summary>
		/// Opens or closes the details and changes the form height by the details panel height, so
		/// the other panels keep their size. AdjustLabelHeight must run before the Height line,
		/// because it sets the panel height that is added or taken away.
		/// </summary>
		private void labelShowDetails_MouseClick(object sender, EventArgs e)
		{
			focused = !focused;
			panelShowDetails.Visible = focused;
			labelShowDetails.Text = focused ? Strings.MessageBox_HideDetails : Strings.MessageBox_ShowDetails;
			labelShowDetails.DefaultSmallImage = imList.Images[0];
			AdjustLabelHeight(labelDetailsText);
			Height += focused ? panelShowDetails.Height : -panelShowDetails.Height;
		}

		private void labelShowDetails_MouseEnter(object sender, EventArgs e)
		{
			// The constructor names the images: 0 to 2 are the up arrow (plain, color, pressed)
			// and 3 to 5 the down arrow. Hovering picks 1 when open and 4 when closed.
			labelShowDetails.DefaultSmallImage = imList.Images[focused ? 1 : 4];
		}

		private void labelShowDetails_MouseLeave(object sender, EventArgs e)
		{
			// When the pointer leaves, the plain arrow comes back: 0 when open, 3 when closed.
			labelShowDetails.DefaultSmallImage = imList.Images[focused ? 0 : 3];
		}

		private void labelShowDetails_MouseDown(object sender, MouseEventArgs e)
		{
			// While the button is pressed, the pressed arrow shows: 2 when open, 5 when closed.
			labelShowDetails.DefaultSmallImage = imList.Images[focused ? 2 : 5];
		}

		private void labelShowDetails_MouseUp(object sender, EventArgs e)
		{
			labelShowDetails.DefaultSmallImage = imList.Images[focused ? 1 : 4];
		}

		/// <summary>
		/// The constructor hooks every command link to this handler. It saves the link's ActionText
		/// in ResultAction so the caller can read it after the dialog returns.
		/// </summary>
		private void b_Click(object sender, EventArgs e)
		{
			var btn = sender as WideButton;
			ResultAction = btn.ActionText;
		}

		private void pnlMainInstruction_Paint(object sender, PaintEventArgs e)
		{
		}

		/// <summary>
		/// Sets the label's parent height from its wrapped text. The string is measured at the
		/// label's client width inside a 5000-high area, then ScaledPixels(8) is added, plus the
		/// label's top offset twice so the margin above and below is equal. Example: a measured
		/// height of 35.6 becomes 35; if ScaledPixels(8) is 8, that gives 43; with the label at Y=6
		/// the parent becomes 55.
		/// </summary>
		private void AdjustLabelHeight(Elegant.Ui.Label label)
		{
			string text = label.Text;
			if (!string.IsNullOrWhiteSpace(label.Text))
			{
				var font = label.Font;
				var layoutArea = new SizeF(label.ClientSize.Width, 5000f);
				using (var graphics = Graphics.FromHwnd(label.Handle))
				{
					var textSize = graphics.MeasureString(text, font, layoutArea);
					int height = (int)textSize.Height + SizingAndSpacing.ScaledPixels(8);
					label.AutoSize = false;
					label.Parent.Height = height + label.Location.Y * 2;
				}
			}
			else
			{
				label.Text = " ";
				label.Height = SizingAndSpacing.ScaledPixels(1);
				label.Parent.Height = label.Height + label.Location.Y * 2;
			}
		}

		/// <summary>
		/// Replaced by main_text when that is given, and used as the exception message in
		/// labelFeedback_MouseClick.
		/// </summary>
		private string mainInstruction = "Main Instruction Text";
		private Color mainInstructionColor = Color.FromArgb(0, 51, 153);

		/// <summary>
		/// Unscaled left offset shared by the main label and the additional-text label.
		/// </summary>
		private const int MainTestOffset = 58;

		/// <summary>
		/// Private: only Show and ShowSplitted create instances. Each entry of command_links is a
		/// [main text, description] pair. Entries whose first element is null are skipped, and
		/// commandActions is matched to links by the same index.
		/// </summary>
		private MBox(string caption, Icon icon, string main_text, string deviceDescription_text, string additional_text, string details_text,
						  string[][] command_links, string[] commandActions, MBoxButtons mbuttons, MBoxFlags Flags)
		{
			IsShown = true;
			InitializeComponent();
			// The designer gives these controls fixed back colors with theming turned off. These
			// lines turn theming back on.
			panelMainInstruction.UseVisualThemeForBackground = true;
			labelMainText.UseVisualThemeForBackground = true;
			panelAdditionalText.UseVisualThemeForBackground = true;
			labelAdditionalText.UseVisualThemeForBackground = true;
			labelDeviceDescription.UseVisualThemeForBackground = true;
			panelDeviceDescription.UseVisualThemeForBackground = true;
			labelDetailsText.UseVisualThemeForBackground = true;
			flowLayoutPanelCommandLinks.BackColor = Color.Transparent;

			// Scales the form for DPI before any size below is read or set.
			SizingAndSpacing.ScaleFormDpi(this);
			ResultAction = "";
			smallFont = labelAdditionalText.Font;
			mainInstructionFont = labelMainText.Font;
			largeFont = labelMainText.Font;

			bool additionalText = !string.IsNullOrEmpty(additional_text);

			// The commit and details panels get the skin panel color darkened by 5%. For example,
			// (200,220,240) becomes (190,209,228), since the int casts cut off the fractions.
			const float coeff = 0.95f;
			var color = flowLayoutPanelBack.BackColor = Skin.GetPanelBackColor();
			panelShowDetails.BackColor = panelCommitButtons.BackColor = Color.FromArgb((int)(color.R * coeff), (int)(color.G * coeff), (int)(color.B * coeff));
			TopLevel = true;
			labelShowDetails.Text = Strings.MessageBox_ShowDetails;
			panelAdditionalText.Padding = new Padding(0, 0, 7, 0);
			this.Text = caption != null ? caption : defaultCaption;
			if (icon != null)
				picIcon.Image = icon.ToBitmap();

			bool showCommandLinks = false;
			int buttonsHeight = 0;
			WideButton focusedCommandButton = null;

			// Each inner array needs at least one element, because [0] is read before the length
			// checks. Index keeps the original i even when earlier entries were skipped.
			if (command_links != null)
			{
				for (var i = 0; i < command_links.Length; i++)
				{
					if (command_links[i][0] != null)
					{
						var commandLinkButton = new WideButton();
						commandLinkButton.FlatStyle = Elegant.Ui.FlatStyle.System;
						commandLinkButton.Name = "button1" + i;
						commandLinkButton.SmallFont = smallFont;
						commandLinkButton.LargeFont = largeFont;
						commandLinkButton.Margin = new Padding(SizingAndSpacing.ScaledPixels(48), SizingAndSpacing.ScaledPixels(4), SizingAndSpacing.ScaledPixels(0), SizingAndSpacing.ScaledPixels(4));

						commandLinkButton.Index = i;
						commandLinkButton.MainText = command_links[i].Length > 0 ? command_links[i][0] : "";
						commandLinkButton.DescriptionText = command_links[i].Length > 1 ? command_links[i][1] : "";
						commandLinkButton.ActionText = null;
						if (commandActions != null)
						{
							commandLinkButton.ActionText = (commandActions.Length > i ? commandActions[i] : null);
							// A link with one of these actions clicks itself after an interval of
							// 5000 and takes the first focus. If several links match, the last one
							// wins.
							if (commandLinkButton.ActionText == "#RESTARTCAPTURE" || commandLinkButton.ActionText == "#RESTARTINPUT")
							{
								commandLinkButton.SetAutoClickInterval(5000);
								focusedCommandButton = commandLinkButton;
							}
						}
						commandLinkButton.DialogResult = DialogResult.OK;
						commandLinkButton.UpdateButtonSize(Width, command_links[i]);
						commandLinkButton.Click += new EventHandler(b_Click);
						flowLayoutPanelCommandLinks.Controls.Add(commandLinkButton);
						buttonsHeight += commandLinkButton.Height;
						showCommandLinks = true;
					}
				}
				// Made visible even if every entry was skipped and no link was added.
				flowLayoutPanelCommandLinks.Visible = true;

				buttonCancel.DialogResult = DialogResult.Cancel;
			}

			// Focus order: the self-clicking link first, then Cancel when FocusOnCancel is set,
			// otherwise the form's default.
			if (focusedCommandButton != null)
				ActiveControl = focusedCommandButton;
			else if ((Flags & MBoxFlags.FocusOnCancel) > 0)
				ActiveControl = buttonCancel;


			IsNotification = (Flags & MBoxFlags.Notification) > 0;

			// Loads the image list again from the form's resources and names its seven images.
			// Image 3 (down, plain) is the first image shown, since the details start closed.
			var _resources = new ComponentResourceManager(typeof (MBox));

			imList = new ImageList();
			imList.ImageStream = ((ImageListStreamer) (_resources.GetObject("imList.ImageStream")));
			imList.TransparentColor = Color.Fuchsia;
			imList.Images.SetKeyName(0, "arrow_up_bw.bmp");
			imList.Images.SetKeyName(1, "arrow_up_color.bmp");
			imList.Images.SetKeyName(2, "arrow_up_color_pressed.bmp");
			imList.Images.SetKeyName(3, "arrow_down_bw.bmp");
			imList.Images.SetKeyName(4, "arrow_down_color.bmp");
			imList.Images.SetKeyName(5, "arrow_down_color_pressed.bmp");
			imList.Images.SetKeyName(6, "green_arrow.bmp");
			labelShowDetails.DefaultSmallImage = imList.Images[3];
			if (main_text != null)
			{
				mainInstruction = main_text;
				labelMainText.Text = mainInstruction;
				labelMainText.Location = new Point(SizingAndSpacing.ScaledPixels(MainTestOffset), SizingAndSpacing.ScaledPixels(4));
			}

			// The panel height is the auto-sized label height plus 14, but at least
			// ScaledPixels(60). Example: with a 25-high label and a minimum of 60, 39 is too
			// small, so the panel is 60 and the label is fixed at 46.
			labelMainText.AutoSize = true;
			int height = labelMainText.Height + 14;
			int minHeight = SizingAndSpacing.ScaledPixels(60);
			if (height < minHeight)
			{
				labelMainText.AutoSize = false;
				height = minHeight;
				panelMainInstruction.Height = height;
				labelMainText.Height = panelMainInstruction.Height - 14;
			}
			else
			{
				panelMainInstruction.Height = height;
			}

			// With links present, additional text gets a gap of 14 below it; without links, 28.
			// With neither, a "-" placeholder keeps the panel as a spacer; with links but no text,
			// the panel is hidden.
			panelAdditionalText.Visible = additionalText;
			if (additionalText)
			{
				labelAdditionalText.Text = additional_text;
				labelAdditionalText.Location = new Point(SizingAndSpacing.ScaledPixels(MainTestOffset), SizingAndSpacing.ScaledPixels(0));
				labelAdditionalText.AutoSize = true;
				if (!showCommandLinks)
					panelAdditionalText.Height = labelAdditionalText.Height + 2 * 14;
				else
					panelAdditionalText.Height = labelAdditionalText.Height + 14;
			}
			else
			{
				if (!showCommandLinks)
				{
					labelAdditionalText.Text = "-";
					labelAdditionalText.Location = new Point(SizingAndSpacing.ScaledPixels(MainTestOffset), SizingAndSpacing.ScaledPixels(0));
					labelAdditionalText.AutoSize = true;
					panelAdditionalText.Height = labelAdditionalText.Height + 14;

				}
				else
				{
					panelAdditionalText.Visible = false;
				}
			}

			bool deviceDescriptionFlag = !string.IsNullOrEmpty(deviceDescription_text);
			if (deviceDescriptionFlag)
			{
				labelDeviceDescription.Text = deviceDescription_text;
			}
			// Runs even when the text is empty, which turns the label into a single space with the
			// smallest parent height.
			AdjustLabelHeight(labelDeviceDescription);
			panelDeviceDescription.Visible = deviceDescriptionFlag;

			bool detailsFlag = !string.IsNullOrEmpty(details_text);
			if (detailsFlag)
				labelDetailsText.Text = details_text;
			AdjustLabelHeight(labelDetailsText);
			// With no details, the toggle label is hidden, so the details panel cannot be opened.
			labelShowDetails.Visible = detailsFlag;

			// buttonNo serves as OK or Yes in the two-button layouts, and buttonCancel serves as
			// Close, Cancel, No or Quit. Only YesNoCancel shows all three buttons. Since
			// buttonCancel is the form's CancelButton, Esc in YesNo returns No.
			switch (mbuttons)
			{
				case MBoxButtons.OK:
					buttonYes.Visible = false;
					buttonNo.Visible = false;
					buttonCancel.Text = CommonStrings.Common_Close;
					buttonCancel.DialogResult = DialogResult.Cancel;
					break;

				case MBoxButtons.Cancel:
					buttonYes.Visible = false;
					buttonNo.Visible = false;
					buttonCancel.Text = CommonStrings.Common_Cancel;
					buttonCancel.DialogResult = DialogResult.Cancel;
					break;

				case MBoxButtons.OKCancel:
					buttonYes.Visible = false;
					buttonNo.Text = CommonStrings.Common_OK;
					buttonNo.DialogResult = DialogResult.OK;            //  OK (вместо yes)
					buttonCancel.Text = CommonStrings.Common_Cancel;
					buttonCancel.DialogResult = DialogResult.Cancel;
					break;

				case MBoxButtons.YesNo:
					buttonYes.Visible = false;
					buttonNo.Text = CommonStrings.Common_Yes;
					buttonNo.DialogResult = DialogResult.Yes;           //  YES (вместо OK)
					buttonCancel.Text = CommonStrings.Common_No;
					buttonCancel.DialogResult = DialogResult.No;
					break;

				case MBoxButtons.YesNoCancel:
					buttonYes.Text = CommonStrings.Common_Yes;
					buttonYes.DialogResult = DialogResult.Yes;
					buttonNo.Text = CommonStrings.Common_No;
					buttonNo.DialogResult = DialogResult.No;
					buttonCancel.Text = CommonStrings.Common_Cancel;
					buttonCancel.DialogResult = DialogResult.Cancel;
					break;

				case MBoxButtons.Quit:
					buttonYes.Visible = false;
					buttonNo.Visible = false;
					buttonCancel.Text = CommonStrings.Common_Quit;
					buttonCancel.DialogResult = DialogResult.Cancel;
					break;
			}

			Refresh();
		}

		/// <summary>
		/// AbortRetryIgnore maps to OK and RetryCancel to OKCancel. Any value not listed also
		/// becomes OK.
		/// </summary>
		private static MBoxButtons MessageBoxButtonsToMBoxButtons(MessageBoxButtons buttons)
		{
			switch (buttons)
			{
				case MessageBoxButtons.OK:
				case MessageBoxButtons.AbortRetryIgnore:
					return MBoxButtons.OK;
				
				case MessageBoxButtons.OKCancel:
				case MessageBoxButtons.RetryCancel:
					return MBoxButtons.OKCancel;
				
				case MessageBoxButtons.YesNoCancel:
					return MBoxButtons.YesNoCancel;

				case MessageBoxButtons.YesNo:
					return MBoxButtons.YesNo;

				default:
					return MBoxButtons.OK;
			}
		}

		public static DialogResult ShowSplitted(string text, Icon icon)
		{
			var mbS = CommonProc.SplitMBoxString(text);
			var mbuts = MessageBoxButtonsToMBoxButtons(MessageBoxButtons.OK);
			return ShowSplitted(mbS, icon, mbuts, MBoxFlags.FocusOnCancel);
		}

		public static DialogResult ShowSplitted(string text, Icon icon, MessageBoxButtons buts, MBoxFlags Flags = MBoxFlags.FocusOnCancel)
		{
			CommonProc.MBoxStrings mbS = CommonProc.SplitMBoxString(text);
			MBoxButtons mbuts = MessageBoxButtonsToMBoxButtons(buts);
			return ShowSplitted(mbS, icon, mbuts, Flags);
		}

		public static DialogResult ShowSplitted(CommonProc.MBoxStrings mbS, Icon icon, MessageBoxButtons buts, MBoxFlags Flags = MBoxFlags.FocusOnCancel)
		{
			MBoxButtons mbuts = MessageBoxButtonsToMBoxButtons(buts);
			return ShowSplitted(mbS, icon, mbuts, Flags);
		}

		/// <summary>
		/// mbS.Commands is read as three entries, each with at least three strings: link text,
		/// description and action. The count of non-empty link texts sets how many leading entries
		/// become links, and a count of zero means no links.
		/// </summary>
		public static DialogResult ShowSplitted(CommonProc.MBoxStrings mbS, Icon icon=null, MBoxButtons mbuts = MBoxButtons.OK, MBoxFlags Flags = MBoxFlags.FocusOnCancel)
		{
			int linksNumber = 0;		//	Кол-во command links
			string[][] commandLinks;
			string[] commandActions = new string[3];
			for (int i = 0; i < 3; i++)
			{
				if (mbS.Commands[i][0] != "")
					linksNumber++;
				commandActions[i] = "";
			}

			ResultAction = "";


			switch (linksNumber)
			{
				case 1:
					commandLinks = new string[1][];
					commandLinks[0] = new string[2] { mbS.Commands[0][0], mbS.Commands[0][1] };
					commandActions[0] = mbS.Commands[0][2];
					break;
				case 2:
					commandLinks = new string[2][];
					commandLinks[0] = new string[2] { mbS.Commands[0][0], mbS.Commands[0][1] };
					commandLinks[1] = new string[2] { mbS.Commands[1][0], mbS.Commands[1][1] };
					commandActions[0] = mbS.Commands[0][2];
					commandActions[1] = mbS.Commands[1][2];
					commandActions[2] = "";
					break;
				case 3:
					commandLinks = new string[3][];
					commandLinks[0] = new string[2] { mbS.Commands[0][0], mbS.Commands[0][1] };
					commandLinks[1] = new string[2] { mbS.Commands[1][0], mbS.Commands[1][1] };
					commandLinks[2] = new string[2] { mbS.Commands[2][0], mbS.Commands[2][1] };
					commandActions[0] = mbS.Commands[0][2];
					commandActions[1] = mbS.Commands[1][2];
					commandActions[2] = mbS.Commands[2][2];
					break;
				default:
					commandLinks = null;
					break;
			}

			if (mbS.DetailsStr == "")
				mbS.DetailsStr = null;

			var box = new MBox(mbS.Caption, icon,  mbS.MainStr, mbS.DeviceDescriptionStr, mbS.AdditionalStr, mbS.DetailsStr, commandLinks, commandActions, mbuts, Flags);
			// Stored in m so CancelButtonClick and Conсeal can reach the box while ShowDialog
			// blocks.
			m = box;

            Form activeForm = null;
            // When the application has an active form, the box is owned by it and centered on it.
            // Otherwise it has no owner and is centered on the screen.
            activeForm = Program.GetApplicationActiveForm(false, false);
            var showResult = DialogResult.OK;
            if (activeForm != null)
            {
                m.StartPosition = FormStartPosition.CenterParent;
                showResult = m.ShowDialog(activeForm);
            }
            else
            {
                m.StartPosition = FormStartPosition.CenterScreen;
                showResult = m.ShowDialog();
            }

			box.Dispose();
			// m is cleared only if it still points to this box. Conсeal may already have cleared
			// it, or another box may have replaced it.
			if (m == box)
				m = null;
			return showResult;
		}

		public static DialogResult Show(string text, string additional_text, Icon icon)
		{
			return Show(text, additional_text, icon, MessageBoxButtons.OK);
		}

		/// <summary>
		/// Uses the default caption and has no links, details or device description. It is shown
		/// without an owner.
		/// </summary>
		public static DialogResult Show(string text, string additional_text, Icon icon, MessageBoxButtons buts)
		{
			var mbuts = MessageBoxButtonsToMBoxButtons(buts);
			var box = new MBox(null, icon, text, null, additional_text, null, null, null, mbuts, MBoxFlags.FocusOnCancel);
			m = box;
			var result = box.ShowDialog();
			box.Dispose();
			if (m == box)
				m = null;
			return result;
		}

		/// <summary>
		/// Clicks the form's CancelButton, so the dialog returns whatever result buttonCancel has
		/// for the current layout, such as Cancel or No.
		/// </summary>
		public static void CancelButtonClick()
		{
			if (IsShown && m != null)
			{
				m.CancelButton.PerformClick();
			}
		}

		/// <summary>
		/// Closes and disposes the current box from outside and clears m. The ShowDialog call that
		/// is waiting then returns and disposes the box itself.
		/// </summary>
		public static void Conсeal()
		{
			if (IsShown && m != null)
			{
				m.Close();
				m.Dispose();
				m = null;
			}
		}

		/// <summary>
		/// Brings the form forward each time it is activated, in addition to TopMost.
		/// </summary>
		private void MBox_Activated(object sender, EventArgs e)
		{
			this.BringToFront();
			this.UpdateZOrder();
		}

		private static MBox m = null;

		private void labelFeedback_MouseClick(object sender, MouseEventArgs e)
		{
			Visible = false;
			new UserFeedbackDlg(new Exception(mainInstruction)).ShowDialog();
			Close();
		}

		private void MBox_FormClosed(object sender, FormClosedEventArgs e)
		{
			IsShown = false;
		}

		private void MBox_Load(object sender, EventArgs e)
		{
			IsShown = true;
		}
	}
}
