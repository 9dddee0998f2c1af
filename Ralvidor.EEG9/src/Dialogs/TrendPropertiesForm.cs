using System;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9.Dialogs
{
	/// <summary>
	/// The properties of one trend slot: its kind's parameters in a property grid. OK and Apply
	/// hand the change to the caller's callback, which rebuilds the trends.
	/// </summary>
	internal class TrendPropertiesForm : Form
	{
		private readonly PropertyGrid grid = new PropertyGrid();
		private Action applyCallBack;

		public TrendPropertiesForm()
		{
			Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Button apply = new Button() { Text = "Apply", Dock = DockStyle.Bottom };
			ok.Click += (s, e) => Apply();
			apply.Click += (s, e) => Apply();
			grid.Dock = DockStyle.Fill;
			Controls.Add(grid);
			Controls.Add(apply);
			Controls.Add(ok);
			AcceptButton = ok;
			StartPosition = FormStartPosition.CenterParent;
			Size = new Size(400, 500);
		}

		/// <summary>False where the link names no trend with parameters.</summary>
		public bool Setup(DashboardConfigParameters Pars, ITrendLink tlink, Action ApplyCallBack)
		{
			if (tlink == null || tlink.Layout == null || tlink.Layout.KindPars == null)
				return false;
			applyCallBack = ApplyCallBack;
			Text = tlink.Layout.GetSlotTitle();
			grid.SelectedObject = tlink.Layout.KindPars;
			return true;
		}

		private void Apply()
		{
			if (applyCallBack != null)
				applyCallBack();
		}
	}
}
