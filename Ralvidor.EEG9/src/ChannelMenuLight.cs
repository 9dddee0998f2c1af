/*
 * Builds a popup panel that hosts a lead group parameter editor and passes its edits through to
 * the caller. The constructor lays out the editor and sizes the control to fit it. Setup must run
 * next: it stores the session and lead group manager, localizes and resizes the editor, binds it
 * to a group, fills its filter and group lists, and refreshes its selectors and control states.
 * After that, the editor's ParameterChanged event drives OnParameterChanges. A change of group is
 * recorded and reported through EditFinishedCallBack.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Elegant.Ui;
using Ralvidor.CommonData.Composite;
using Ralvidor.EEG9.Properties;
using Ralvidor.Essentials.Filtering;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
    public class ChannelMenuLight : System.Windows.Forms.UserControl
    {
        Popup popup;
        Elegant.Ui.Panel panelMain;
        
        /// <summary>
        /// Holds null when no owner is given or when the owner is not a DocumentForm, because the
        /// value comes from an `as` cast.
        /// </summary>
        DocumentForm OwnerForm;
        LeadGroupParametersEditor paramEditor;

        Session session;
        LeadGroupManager LeadGroupMan;
        bool scaled = false;

        /// <summary>
        /// The group the editor is bound to. SetControlStatesInParamEditor sets it first, and
        /// OnParameterChanges replaces it when the user picks another group.
        /// </summary>
        int groupID;

        Elegant.Ui.Button buttonClose;
        Elegant.Ui.Panel panelHeader;

        public ChannelMenuLight(Popup popup, System.Windows.Forms.Form owner = null)
        {
            InitializeComponent();

            this.popup = popup;
            this.OwnerForm = owner as DocumentForm;
            
            // Layout of the control and the main panel stays suspended while the editor is built,
            // and the finally block resumes it even if building the editor throws.
            try
            {
                this.SuspendLayout();
                panelMain.SuspendLayout();

                this.Padding = new Padding(0);
                this.Margin = new Padding(0);

                panelMain.Padding = new Padding(14, 14, 14, 0);
                panelMain.Margin = new Padding(0);

                paramEditor = new LeadGroupParametersEditor();
                paramEditor.Dock = DockStyle.Top;
                // Sizes are given in unscaled pixels and converted by
                // SizingAndSpacing.ScaledPixels, so the gaps and the editor height follow the
                // display DPI.
                int padding = SizingAndSpacing.ScaledPixels(16);
                paramEditor.Padding = new Padding(0, padding, 0, 0);
                paramEditor.Margin = new Padding(0);
                paramEditor.Height = SizingAndSpacing.ScaledPixels(277);

                // The control is 14 scaled pixels taller than the editor, which leaves room above
                // the editor for the header strip.
                this.Height = this.paramEditor.Height + SizingAndSpacing.ScaledPixels(14);

                paramEditor.ParameterChanged += OnParameterChanges;
                panelMain.Controls.Add(paramEditor);
            }
            finally
            {
                panelMain.ResumeLayout();
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// The order matters: the session and manager fields are assigned before
        /// SetControlStatesInParamEditor passes LeadGroupMan to the editor, and the lists are
        /// filled before the selectors and states are refreshed from them.
        /// </summary>
        public void Setup(Session session, LeadGroupManager LeadGroupMan, ElectrodeGroupManager ElectrodeGroupMan, FilterContainer fcontainer, int GroupID, bool InteractivityEnabled, bool ParametersModifyEnabled, bool InvertEnabled)
        {
            this.session = session;
            this.LeadGroupMan = LeadGroupMan;

            TuneView();

            SetControlStatesInParamEditor(GroupID, InteractivityEnabled, ParametersModifyEnabled, InvertEnabled);

            paramEditor.PopulateFilters(fcontainer);
            paramEditor.PopulateGroups(ElectrodeGroupMan);

            UpdateSelectors();
            UpdateControlStates();

            this.Focus();
        }

        public void TuneView()
        {
            Localize();
            ResizeControls();
        }

        void Localize()
        {
            buttonClose.ScreenTip.Text = Strings.ChannelMenuDlg_ButtonClose_Tip;

            paramEditor.Localize();
        }

        void ResizeControls()
        {
            paramEditor.ResizeControls();
        }

        /// <summary>
        /// Shortens a string until it fits Length when measured with the given font. Each pass
        /// removes four characters and appends three dots, so the string loses one character per
        /// pass. For example, "ABCDEFGH" becomes "ABCD..." and then "ABC...". Strings shorter than
        /// four characters come back unchanged.
        /// </summary>
        string GetCutString(string Name, float Length, Graphics g, Font f)
        {
            string target= (string)Name.Clone();
            // если длина строки меньше 4х символов то делать нечего - выходим сразу
            if (target.Length < 4)
                return target;

            // The loop also stops once the text drops below four characters, so Substring never
            // gets a negative length, even if the result is still too wide.
            while (target.Length >= 4 && g.MeasureString(target, f).Width > Length)
            {
                // обрезать строку и добавить многоточие
                target = target.Substring(0, target.Length - 4) + "...";
            }
            return target;
        }

        void SetControlStatesInParamEditor(int GroupID, bool InteractivityEnabled, bool ParametersModifyEnabled, bool InvertEnabled)
        {
            groupID = GroupID;
            
            bool visible = true;

            // Binds the editor to the given group before the flags below are set on it.
            paramEditor.SetupControlStates(LeadGroupMan, groupID);
            paramEditor.ChannelDisplayed = visible;

            paramEditor.ParametersModifyEnabled = ParametersModifyEnabled;
            paramEditor.InteractivityEnabled = InteractivityEnabled;
            paramEditor.InvertEnabled = InvertEnabled;

            // по идее, FilterSelectEnabled управляет комбобоксом с группами, но по прежнему все фильтры
            // выставляются по команде "Применить ко всем группам, или в виде исключения - ко всем выделениям"
            paramEditor.FilterSelectEnabled = true;
            paramEditor.MasterGroupSelectEnabled = false;
        }

        void UpdateSelectors()
        {
            paramEditor.UpdateSelectors();
        }

        void UpdateControlStates()
        {
            paramEditor.UpdateControlStates();
        }

        /// <summary>
        /// Only hides the popup. The control itself is not disposed here.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            if (popup != null)
            {
                popup.Hide();
            }
        }

        /// <summary>
        /// Calls the subscriber, if one is attached, without passing any arguments.
        /// </summary>
        void FireApplyChanges()
        {
            if (EditFinishedCallBack != null)
            {
                EditFinishedCallBack();
            }
        }

        public int GetGroupID()
        {
            return groupID;
        }

        /// <summary>
        /// Only a group change alters this control's state. Gain, filter and invert changes are
        /// left to the editor. Every change, including unhandled types, ends with a refresh of the
        /// selectors and control states.
        /// </summary>
        public void OnParameterChanges(object sender, LeadGroupParameterChangedEventArgs Args)
        {
            switch (Args.ParamType)
            {
                case LeadGroupParameterType.GroupID:
                    // The new group is saved before it is pushed to the editor, so GetGroupID
                    // already returns it when the callback runs.
                    groupID = Args.GroupID;
                    paramEditor.SetGroup(groupID);
                    FireApplyChanges();
                    break;
                case LeadGroupParameterType.Gain:
                    break;
                case LeadGroupParameterType.LowFilter:
                    break;
                case LeadGroupParameterType.HighFilter:
                    break;
                case LeadGroupParameterType.NotchFilter:
                    break;
                case LeadGroupParameterType.Invert:
                    break;
                default:
                    break;
            }
            UpdateSelectors();
            UpdateControlStates();
        }

        /// <summary>
        /// Raised by FireApplyChanges, which in the shown code is called only after a change of
        /// group.
        /// </summary>
        public Action EditFinishedCallBack;

        #region Кодогенерация конструктора формы
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components=null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose call and only if
            // one was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelMain = new Elegant.Ui.Panel();
            this.buttonClose = new Elegant.Ui.Button();
            this.panelHeader = new Elegant.Ui.Panel();
            this.panelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.Color.Transparent;
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Margin = new System.Windows.Forms.Padding(4);
            this.panelMain.Name = "panelMain";
            this.panelMain.Padding = new System.Windows.Forms.Padding(8, 8, 8, 0);
            this.panelMain.Size = new System.Drawing.Size(380, 687);
            this.panelMain.TabIndex = 93;
            this.panelMain.Text = "panel1";
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonClose.Id = "e15273e3-bf79-48c0-9c95-18235304d03d";
            this.buttonClose.Location = new System.Drawing.Point(358, 1);
            this.buttonClose.Margin = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(19, 19);
            this.buttonClose.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.ButtonClose_7)});
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.buttonClose);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(380, 20);
            this.panelHeader.TabIndex = 94;
            // 
            // ChannelMenuLight
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(105F, 105F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.panelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "ChannelMenuLight";
            this.Size = new System.Drawing.Size(380, 687);
            this.panelHeader.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
