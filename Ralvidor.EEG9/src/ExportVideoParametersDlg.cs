/*
 * Lets the user edit video export settings on a working copy, and copies the chosen values back to
 * the caller's object only if the dialog closes after the OK click. Setup must run before the form
 * is shown. It clones the parameters, attaches the two named muxing profiles to the radio buttons
 * and loads the checkbox states through UpdateButtons. The change handlers then write into the
 * clone. FormClosing calls SaveParameters, which copies the fields into the source object.
 */
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
  internal partial class ExportVideoParametersDlg : Form
  {

    /// <summary>
    /// Set only by the OK click, so closing through Cancel or the window frame leaves it false and
    /// nothing is saved.
    /// </summary>
    private bool Confirmed = false;
    /// <summary>
    /// The handlers edit this working copy; SourceParams, the caller's object, changes only in
    /// SaveParameters.
    /// </summary>
    private ExportTypeParametersVideo LocalParams;
    private ExportTypeParametersVideo SourceParams;
    /// <summary>
    /// True while UpdateButtons sets the checkboxes, so their CheckedChanged handlers ignore those
    /// programmatic changes.
    /// </summary>
    private bool UpdatingButtons;
    private Session session = null;

    internal ExportVideoParametersDlg()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Установка параметров на форму
    /// </summary>
    public void Setup(ExportTypeParametersVideo Params, Session session)
    {
      this.session = session;
      SourceParams = Params;
      LocalParams = Params.Clone() as ExportTypeParametersVideo;
      this.textEditHeader.Text = LocalParams.HeaderText;
      textEditHeader.MaxLength = 512;
      // Both buttons start disabled; SetupRadioButton re-enables a button only when its profile is
      // found and contains a video encoder.
      this.highVideoRadioButton.Enabled = false;
      this.lowVideoRadioButton.Enabled = false;

      // Profiles are matched by fixed ids; if one is missing, its button stays disabled with its
      // designer text.
      var p = LocalParams.MuxingProfiles.FirstOrDefault(x => x.Id == "default_high");
      if (p != null)
        SetupRadioButton(highVideoRadioButton, p);
      
      p = LocalParams.MuxingProfiles.FirstOrDefault(x => x.Id == "default_low");
      if (p != null)
        SetupRadioButton(lowVideoRadioButton, p);

      BackColor = Skin.GetPanelBackColor();
      Localize();
      UpdateButtons();
      // Resets the flag so that a later showing starts unconfirmed.
      Confirmed = false;
    }

    private void Localize()
    {
      Text = Strings.ExportWizard_VideoParametersDlg_Caption;
      encodingSeparator.Text = Strings.ExportWizard_VideoParametersDlg_EncodingSeparator_Text;
      groupMuxingProfile.Text = Strings.ExportWizard_VideoParametersDlg_MuxingProfileGroupBox_Text;
      additionalsSeparator.Text = Strings.ExportWizard_VideoParametersDlg_AdditionalsSeparator_Text;

      headerTextLabel.Text = Strings.ExportWizard_VideoParametersDlg_VideoHeaderLabel_Text;
      buttonAddPatInfo.Text = Strings.ExportWizard_VideoParametersDlg_AddPatInfoButton_Text;


      groupMuxingProfile.ScreenTip.Text = Strings.ExportWizard_VideoParametersDlg_groupProfile_Tip;
      textEditHeader.ScreenTip.Text = Strings.ExportWizard_VideoParametersDlg_editCaption_Tip;
      buttonAddPatInfo.ScreenTip.Text = Strings.ExportWizard_VideoParametersDlg_buttonAddPatData_Tip;
      // The same format string gets 1 or 2 as its argument to label the first and second video
      // checkboxes.
      excludeVideoCheckBox.Text = String.Format(Strings.ExportWizard_VideoParametersDlg_ExcludePatVideo_Text, 1);
      excludeVideo2CheckBox.Text = String.Format(Strings.ExportWizard_VideoParametersDlg_ExcludePatVideo_Text, 2);
      excludeVideoCheckBox.ScreenTip.Text = String.Format(Strings.ExportWizard_VideoParametersDlg_ExcludePatVideo_Tip,1);
      excludeVideo2CheckBox.ScreenTip.Text = String.Format(Strings.ExportWizard_VideoParametersDlg_ExcludePatVideo_Tip,2);
      buttonOK.Text = CommonStrings.Common_OK;
      buttonCancel.Text = CommonStrings.Common_Cancel;
    }

    private void UpdateButtons()
    {
      try
      {
        // The finally block clears the flag even if one of the assignments throws.
        UpdatingButtons = true;
        debugInfoCheckBox.Checked=LocalParams.DrawTimeInfo;
        showLogoCheckBox.Checked = LocalParams.ShowLogo;
        // The checkboxes mean "exclude", so they show the inverse of ShowVideo1 and ShowVideo2;
        // the handlers invert the value back.
        excludeVideoCheckBox.Checked = !LocalParams.ShowVideo1;
        excludeVideo2CheckBox.Checked = !LocalParams.ShowVideo2;
      }
      finally
      {
        UpdatingButtons = false;
      }
    }

    private void SetupRadioButton(Elegant.Ui.RadioButton rb, MuxingProfile profile)
    {
      var firstVideo = profile.EncoderList.OfType<VideoEncoderDescription>().FirstOrDefault();
      if (firstVideo != null)
      {
        rb.Tag = profile.Id;
        // The button is checked before the handler is attached, so this initial state does not run
        // radioButton_CheckedChanged.
        rb.Checked = profile.Id == LocalParams.ProfileId;
        rb.CheckedChanged += this.radioButton_CheckedChanged;
        var s = profile.Name;
        // With no profile name, the label is the id followed by the first video encoder's text in
        // parentheses.
        if (string.IsNullOrEmpty(s))
          s = profile.Id + " (" + firstVideo.ToString()+")";
        rb.Text = s;
        rb.Enabled = true;
      }
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      // The button's DialogResult closes the form after this handler, and FormClosing then sees
      // the flag set.
      Confirmed = true;
    }

    private void CompareWithDlg_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (Confirmed)
      {
        SaveParameters();
      }
    }

    private void SaveParameters()
    {
      // No handler tracks edits to the text box, so the header is read directly from the control.
      SourceParams.HeaderText = textEditHeader.Text;
      SourceParams.DrawTimeInfo = LocalParams.DrawTimeInfo;
      SourceParams.ProfileId = LocalParams.ProfileId;
      SourceParams.ShowLogo = LocalParams.ShowLogo;
      SourceParams.ShowVideo1 = LocalParams.ShowVideo1;
      SourceParams.ShowVideo2 = LocalParams.ShowVideo2;
    }

    private void checkBoxSound_CheckedChanged(object sender, EventArgs e)
    {
      if (UpdatingButtons)
        return;
      LocalParams.DrawTimeInfo = debugInfoCheckBox.Checked;
    }

    private void showLogoCheckBox_CheckedChanged(object sender,EventArgs e)
    {
      if (UpdatingButtons)
        return;
      LocalParams.ShowLogo = showLogoCheckBox.Checked;
    }

    /// <summary>
    /// This handler fires for both the button being unchecked and the one being checked; only the
    /// checked one writes its Tag id.
    /// </summary>
    private void radioButton_CheckedChanged(object sender, EventArgs e)
    {
      if (UpdatingButtons)
        return;
      var rb = (Elegant.Ui.RadioButton)sender;
      if (rb.Checked)
      {
        LocalParams.ProfileId = (String)rb.Tag;
      }
    }

    private void addPatInfoButton_Click(object sender, EventArgs e)
    {
      textEditHeader.Text = GetPatientInfoStr(session);
    }
    /// <summary>
    /// Builds a caption of the form "dd.MM.yyyy Name (age) [file name]".
    /// </summary>
    public string GetPatientInfoStr(Session session)
    {

     var res = "";
      var doc = session.ParentDoc;
      var pinfo = doc.GetPatientInformation(false,LocalParams.HidePrivateDataEnabled);

      string sName = pinfo.GetValue(PatInfoID.Patient_Name);
      if (string.IsNullOrWhiteSpace(sName))
        sName = CommonStrings.Pat_UnknownPatient;

      string sSession =""; //тема не включается в подпись к файлу
      var date = pinfo.GetExamDate_DateTime();
      // The date falls back from the exam date to the session start, then to the document file's
      // creation time.
      if (date==DateTime.MinValue) {
        if (session != null)
          date = session.Info.GetStartDateTime();
        if (date == DateTime.MinValue)
        {
          System.IO.FileInfo f = new System.IO.FileInfo(doc.DocumentFileName);
          if (f != null)
            date = f.CreationTime;
        }
      }
      string sDate = date.ToString("dd.MM.yyyy");

      string sAge = CommonStrings.Pat_UnknownAge;
      var age = pinfo != null ? pinfo.GetPatientAge(session) : null;
      // An age of 200 years or more is treated as invalid, which keeps the unknown-age text.
      if (age != null && age.Years < 200)
      {
        string yearWord = pinfo != null ? pinfo.GetValue(PatInfoIDEx.Exam_AgeYearsWord) : "";
        string monthWord = pinfo != null ? pinfo.GetValue(PatInfoIDEx.Exam_AgeMonthsWord) : "";
        sAge = age.ToAgeString(yearWord,monthWord);
      }
      if(!string.IsNullOrEmpty(sDate))
        res+=sDate;
      if(!string.IsNullOrEmpty(sName))
          res += " " + sName;
      // sSession is always empty here, so this branch never adds text.
      if(!string.IsNullOrEmpty(sSession))
          res += " " + sSession;
      if(!string.IsNullOrEmpty(sAge))
          res += " (" + sAge + ")";

      // Path.GetFileName keeps only the file name, so the document's folder is left out of the
      // caption.
      res += " ["+System.IO.Path.GetFileName(doc.DocumentFileName) +"]";

      return res;
    }

    private void excludeVideoCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      if (UpdatingButtons)
        return;
      var v = excludeVideoCheckBox.Checked;
      // A checked exclude box means the first video is hidden, so the stored flag is its inverse.
      LocalParams.ShowVideo1 = !v;
    }

    private void excludeVideo2CheckBox_CheckedChanged(object sender, EventArgs e)
    {
      if (UpdatingButtons)
        return;
      var v = excludeVideo2CheckBox.Checked;
      LocalParams.ShowVideo2 = !v;
    }
  }
}
