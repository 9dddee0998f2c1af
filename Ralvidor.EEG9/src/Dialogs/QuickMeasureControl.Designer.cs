using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Managers;
using Ralvidor.Parameters;


namespace Ralvidor.EEG9.Dialogs 
{
	internal class QuickMeasureControl : UserControl
	{

        private QuickMeasureForm ParentMeasureForm = null; // Form for results
        private FeatureListControl flist = null; // The list of the feature
        private System.ComponentModel.IContainer components = null;

		#region CREATE/DESTROY

		//Constructors
		public QuickMeasureControl(QuickMeasureForm ParentMeasureForm)
		{
            this.ParentMeasureForm = ParentMeasureForm;
			InitializeComponent();

            BackColor = Color.Transparent;

            SetStyle(ControlStyles.Selectable, false);

            CreateContents();
		}

        public void TuneView()
        {
            if (flist != null)
            {
                flist.BackColor = Skin.GetPanelBackColor();

                flist.SetListItemTitle(0, Strings.MeasureDlg_AmpL_Text);
                flist.SetListItemTitle(1, Strings.MeasureDlg_AmpR_Text);
                flist.SetListItemTitle(2, Strings.MeasureDlg_AmpRL_Text);
                flist.SetListItemTitle(3, null); // blank title
                flist.SetListItemTitle(4, Strings.MeasureDlg_AmpMin_Text);
                flist.SetListItemTitle(5, Strings.MeasureDlg_AmpMax_Text);
                flist.SetListItemTitle(6, Strings.MeasureDlg_Amp_Text);
                flist.SetListItemTitle(7, null); // blank title
                flist.SetListItemTitle(8, Strings.MeasureDlg_Freq_Text);
            }
        }

        // ========================= Create feature panel and list ===========================
        private void CreateContents()
        {
            try
            {
                this.SuspendLayout();
                CreateFeatureList();
            }
            finally
            {
                this.ResumeLayout(true);
            }
        }
        #endregion

        #region Public Properties

        public FeatureListControl ListControl { get{return flist;} }

        #endregion

        // Row index of a measure in the feature list
        private int GetMeasureIDIndex(MeasureID msrID) {
            switch (msrID) {
            case MeasureID.Left: return 0;
            case MeasureID.Right: return 1;
            case MeasureID.LeftRight: return 2;
            case MeasureID.Min: return 4;
            case MeasureID.Max: return 5;
            case MeasureID.PeakToPeak: return 6;
            case MeasureID.F_WeightedMax: return 8;
            default: return -1;
            }
        }

        public void SetValue(MeasureID msrID, string Text)
        {
            if (flist != null)
            {
                int raw_index = GetMeasureIDIndex(msrID);

                if (raw_index != -1)
                {
                    flist.SetListItemValue(raw_index, Text);
                }
            }
        }

        //============================ Create a feature panel and list ===========================
        private void CreateFeatureList()
        {
            flist = new FeatureListControl();
            flist.BaseFontSize = 9;

            CommonProc.SetStyleSelectable(flist, false);

            flist.Margin = new Padding(28, 48, 0, 0);
            flist.Dock = DockStyle.Top;
            flist.Width = ClientSize.Width;
            Controls.Add(flist);

            int count = 9; // Number of rows

            var list=new System.Collections.Generic.List<FeatureListElementBase>();
            for (int ind = 0; ind < count; ind++)
            {
                var flb = new FeatureListElementBase
                {
                    Align=FeatureListAlign.LeftTabbed
                };
                flb.SetTitle(ind.ToString());
                flb.SetValue("");
                list.Add(flb);
            }

            flist.SetList(list, false);
		}

        // Destroy the list of the feature
        public void Destroy()
        {
            if (flist != null)
            {
                flist.Destroy();
            }
        }

        public void RenderFeatureList()
        {
            if (flist != null)
            {
                flist.Render();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(128, 255, 255);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "QuickMeasureControl";
            this.Size = new System.Drawing.Size(754, 568);
            this.ResumeLayout(false);
        }

        #endregion

	}
}
