/*
 * Code-behind for the ERP options user control. The designer half builds the display, scaling,
 * trial-count and communication controls and wires their events to the handler methods declared
 * here.
 */
using System;
using System.Windows.Forms;

using Elegant.Ui;

namespace Ralvidor.EEG9
{
    public partial class ERPOptionsPage : UserControl
    {
        

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first, because every designer-created control field stays
        /// null until it does.
        /// </summary>
        public ERPOptionsPage()
        {
            InitializeComponent();
        }
        #endregion

        private void ERPOptionsPage_Load(object sender, EventArgs e)
        {
            
        }

        private void parentControl_Resize(object sender, EventArgs e)
        {
        }

        private void ResizeControls()
        {
            
        }

        /// <summary>
        /// Raised for each gallery item, because the designer sets galleryDisplays to OwnerDraw
        /// mode.
        /// </summary>
        private void galleryDisplays_DrawItem(object sender, GalleryDrawItemEventArgs e)
        {
        }

        private void galleryDisplays_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
              
        }

        private void cbSeparatePcIPs_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cbSeparatePc_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        private void toggleBtnEditIP_PressedChanged(object sender, EventArgs e)
        {
        }

        private void btnCheckIP_Click(object sender, EventArgs e)
        {
        }

        private void tbIP_TextChanged(object sender, EventArgs e)
        {
        }

        private void _btnAutomaticSearch_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles clicks from both the Full Screen and Window radio buttons, which share the
        /// showMode group; Window starts checked.
        /// </summary>
        private void radioButton_Click(object sender, EventArgs e)
        {

        }
    }
}
