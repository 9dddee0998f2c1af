// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;

namespace Elegant.Ui
{
    /// <summary>A tab control: a row of tabs, the selected page shown below.</summary>
    public class TabControl : TabStrip<TabPage>
    {
        public PageCollection<TabPage> TabPages { get { return Pages; } }
        public bool EqualTabHeight { get; set; }
        public bool EqualTabWidth { get; set; }

        public TabPage SelectedTabPage
        {
            get { return Current; }
            set { Current = value; }
        }

        protected override void OnCurrentChanged(EventArgs e)
        {
        }
    }
}
