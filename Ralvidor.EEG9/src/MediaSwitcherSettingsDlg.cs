/*
 * Concrete media-switcher settings dialog built on PresenterSettingsDlg. Its Localize and
 * ResizeControls overrides only forward to the base, so all controls, layout, localization and
 * parameter handling come from the base class.
 */
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Dialogs;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
    public class MediaSwitcherSettingsDlg : PresenterSettingsDlg
    {
        /// <summary>
        /// The implicit call to the base's parameterless constructor builds the base controls
        /// first, so tableLayoutPanelMain already exists here; no switcher controls are created on
        /// this path.
        /// </summary>
        internal MediaSwitcherSettingsDlg()
        {
            InitializeComponent();
            BackColor = Skin.GetPanelBackColor();
            tableLayoutPanelMain.BackColor = Color.Transparent;
        }

        /// <summary>
        /// The base constructor stores the flags and creates the switcher controls;
        /// ShowRestSettingsDialog uses this form with Rest as the type.
        /// </summary>
        internal MediaSwitcherSettingsDlg(BioFeedbackPresenterType PType, BioFeedbackPresenterType MasterPType, Boolean PrimaryEnabled, Boolean SecondaryEnabled)
            : base(PType, MasterPType, PrimaryEnabled, SecondaryEnabled) { }

        protected override void Localize()
        {
            base.Localize();
        }

        protected override void ResizeControls()
        {
            base.ResizeControls();
        }
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
    }
}
