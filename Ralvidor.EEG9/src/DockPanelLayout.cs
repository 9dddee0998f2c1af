using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using Ralvidor.Parameters;

using WeifenLuo.WinFormsUI.Docking;
using Win32API = Ralvidor.Win32API;
using System.Linq;

using Ralvidor.Essentials;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Describes layout of documents and panes in a dock panel.
	/// </summary>
	[XmlRoot(ElementName = "DockPanel")]
	public class DockPanelLayout
	{
		/// <summary>
		/// Version of serialized layout.
		/// </summary>
		public const string ConfigFileVersion = "2.0";

		/// <summary>
		/// Version string of serialized layout.
		/// </summary>
		[XmlAttribute]
		public string FormatVersion = ConfigFileVersion;

		/// <summary>
		/// Width of docking area on the left side of layout.
		/// </summary>
		[XmlAttribute]
		public double DockLeftPortion = 0.25;

		/// <summary>
		/// Width of docking area on the right side of layout.
		/// </summary>
		[XmlAttribute]
		public double DockRightPortion = 0.25;

		/// <summary>
		/// Height of docking area on the top of layout.
		/// </summary>
		[XmlAttribute]
		public double DockTopPortion = 0.25;

		/// <summary>
		/// Height of docking area on the bottom of layout.
		/// </summary>
		[XmlAttribute]
		public double DockBottomPortion = 0.25;

		/// <summary>
		/// Index into the dock panel's Panes list of the active document pane; -1 when there is
		/// none or when the layout was synced under Mono.
		/// </summary>
		[XmlAttribute("ActiveDocumentPane")]
		public int IndexActiveDocumentPane = -1;

		/// <summary>
		/// Index into the dock panel's Panes list of the active pane; stays -1 under Mono because
		/// Sync skips it there.
		/// </summary>
		[XmlAttribute("ActivePane")]
		public int IndexActivePane = -1;

		[XmlElement("DashLayout")]
		public DashboardLayout dashLayout;

		[XmlElement("DashEnvironment")]
		public DashboardConfigParametersBase dashEnvironment;

		/// <summary>
		/// Имя монитора в полноэкранном режиме первого видео-плеера.
		/// </summary>
		[XmlElement("FSVideo1")]
		public string FSVideo1MonitorName;

		/// <summary>
		/// Имя монитора в полноэкранном режиме второго видео-плеера.
		/// </summary>
		[XmlElement("FSVideo2")]
		public string FSVideo2MonitorName;

		/// <summary>
		/// Имя монитора в полноэкранном режиме окна для БОС-презентации.
		/// </summary>
		[XmlElement("FSBFB")]
		public string FSBioFeedbackMonitorName;

		/// <summary>
		/// Serialized content instance
		/// </summary>
		[XmlType("Content")]
		public class ContentLayout
		{
			/// <summary>
			/// Content string to call <see cref="DockContentHandler.GetPersistStringCallback"/> delegate.
			/// </summary>
			[XmlAttribute]
			public string PersistString = "";

			/// <summary>
			/// Position of this content in the dock panel's Contents list; PaneContent.RefID points
			/// at this value.
			/// </summary>
			[XmlAttribute]
			public int ID;

			/// <summary>
			/// Automatically hide portion attribute
			/// </summary>
			[XmlAttribute]
			public double AutoHidePortion;

			/// <summary>
			/// Hidden status
			/// </summary>
			[XmlAttribute]
			public bool IsHidden;

			/// <summary>
			/// Floating window status
			/// </summary>
			[XmlAttribute]
			public bool IsFloat;
		}
		/// <summary>
		/// Every content of the dock panel, in Contents order, so that each ID equals its list
		/// index.
		/// </summary>
		public List<ContentLayout> Contents = new List<ContentLayout>();


		/// <summary>
		/// Serialized pane instance
		/// </summary>
		[XmlType("Pane")]
		public class PaneLayout
		{
			/// <summary>
			/// Position of this pane in the dock panel's Panes list; nested panes refer to it
			/// through IndexPane and IndexPrevPane.
			/// </summary>
			[XmlAttribute]
			public int ID;

			/// <summary>
			/// Parent dock status
			/// </summary>
			[XmlAttribute]
			public DockState DockState;

			/// <summary>
			/// Not written to XML, and Sync never sets it, so after loading it is always -1.
			/// </summary>
			[XmlIgnore]
			public int ZOrderIndex = -1;

			/// <summary>
			/// Index of content which is active
			/// </summary>
			[XmlAttribute("ActiveContent")]
			public int IndexActiveContent = -1;

			/// <summary>
			/// The pane's contents in tab order; RefID links each entry back to ContentLayout.ID.
			/// </summary>
			public List<PaneContent> Contents = new List<PaneContent>();
		}
		/// <summary>
		/// Every pane of the dock panel, in Panes order, so that each ID equals its list index.
		/// </summary>
		public List<PaneLayout> Panes = new List<PaneLayout>();


		/// <summary>
		/// One tab in a pane: ID is its position within the pane and RefID is its index in the
		/// panel-wide Contents list.
		/// </summary>
		[XmlType("PaneContent")]
		public class PaneContent
		{
			[XmlAttribute]
			public int ID;

			[XmlAttribute]
			public int RefID;
		}


		/// <summary>
		/// One docking area of the panel and the panes nested in it.
		/// </summary>
		[XmlType("DockWindow")]
		public class DockWindowLayout
		{
			/// <summary>
			/// Sequence number from a counter in Sync, not a lookup into any list.
			/// </summary>
			[XmlAttribute]
			public int ID;

			[XmlAttribute]
			public DockState DockState;

			/// <summary>
			/// Index of the dock window among the dock panel's child controls, which records
			/// stacking order.
			/// </summary>
			[XmlAttribute]
			public int ZOrderIndex = -1;

			/// <summary>
			/// Kept in the window's nesting order, so each PrevPane entry names a pane that comes
			/// earlier.
			/// </summary>
			public List<NestedPane> NestedPanes = new List<NestedPane>();
		}
		/// <summary>
		/// Sync rebuilds this list from every DockWindow the dock panel has, whatever its state.
		/// </summary>
		public List<DockWindowLayout> DockWindows = new List<DockWindowLayout>();


		/// <summary>
		/// Where a pane sits inside its window: the pane it splits from, the side and the share of
		/// space it takes.
		/// </summary>
		[XmlType("NestedPane")]
		public class NestedPane
		{
			/// <summary>
			/// Position of the pane within its window's NestedPanes list.
			/// </summary>
			[XmlAttribute]
			public int ID;

			/// <summary>
			/// Owner nested pane ID
			/// </summary>
			[XmlAttribute("RefID")]
			public int IndexPane = -1;

			/// <summary>
			/// Index in Panes of the pane this one was split from; -1 when there is none, since
			/// IndexOf gives -1 for a missing or null pane.
			/// </summary>
			[XmlAttribute("PrevPane")]
			public int IndexPrevPane = -1;

			[XmlAttribute]
			public DockAlignment Alignment;

			[XmlAttribute]
			public double Proportion;
		}


		[XmlType("FloatWindow")]
		public class FloatWindowLayout
		{
			[XmlAttribute]
			public int ID;

			[XmlIgnore]
			public Rectangle Bounds = Rectangle.Empty;
			/// <summary>
			/// XML carries the rectangle as an invariant-culture string, so a layout saved under
			/// one locale still parses under another; a badly formed string throws on load.
			/// </summary>
			[XmlAttribute("Bounds")]
			public string _Bounds
			{
				get { return rectConverter.ConvertToInvariantString(Bounds); }
				set { Bounds = (Rectangle)rectConverter.ConvertFromInvariantString(value); }
			}
			/// <summary>
			/// Shared by every instance through the static field and used only for the
			/// invariant-string round trip.
			/// </summary>
			static System.Drawing.RectangleConverter rectConverter = new System.Drawing.RectangleConverter();

			/// <summary>
			/// Sync fills this with the window's index in FloatWindows, the same value as ID.
			/// </summary>
			[XmlAttribute]
			public int ZOrderIndex = -1;

			public List<NestedPane> NestedPanes = new List<NestedPane>();
		}
		/// <summary>
		/// One entry for each floating window, holding its screen bounds and nested panes.
		/// </summary>
		public List<FloatWindowLayout> FloatWindows = new List<FloatWindowLayout>();


		/// <summary>
		/// Parameterless constructor required by XmlSerializer; it leaves the field defaults in
		/// place.
		/// </summary>
		public DockPanelLayout()
		{
		}

		/// <summary>
		/// Create serialized object containing properties of the dock panel.
		/// </summary>
		public DockPanelLayout(DockPanel dockPanel)
		{
			Sync(dockPanel);
		}

		/// <summary>
		/// Write properties of the dock panel to the serialized object.
		/// </summary>
		/// <param name="dockPanel">The dock panel to synchronize with</param>
		public void Sync(DockPanel dockPanel)
		{
			DockLeftPortion = dockPanel.DockLeftPortion;
			DockRightPortion = dockPanel.DockRightPortion;
			DockTopPortion = dockPanel.DockTopPortion;
			DockBottomPortion = dockPanel.DockBottomPortion;

			// The active-pane lookups are skipped under Mono, so both indices keep their earlier
			// values, which are -1 on a fresh object.
			if (!Win32Helper.IsRunningOnMono)
			{
				IndexActiveDocumentPane = dockPanel.Panes.IndexOf(dockPanel.ActiveDocumentPane);

				IndexActivePane = dockPanel.Panes.IndexOf(dockPanel.ActivePane);
			}

			// Every list is rebuilt from scratch, so a repeated Sync never leaves stale entries
			// behind.
			Contents = new List<ContentLayout>();
			foreach (IDockContent content in dockPanel.Contents)
			{
				ContentLayout c = new ContentLayout()
				{
					ID = dockPanel.Contents.IndexOf(content),
					PersistString = content.DockHandler.GetPersistStringCallback != null ? content.DockHandler.GetPersistStringCallback() : content.DockHandler.Form.GetType().ToString(),
					AutoHidePortion = content.DockHandler.AutoHidePortion,
					IsHidden = content.DockHandler.IsHidden,
					IsFloat = content.DockHandler.IsFloat,
				};
				Contents.Add(c);
			}

			Panes = new List<PaneLayout>();
			foreach (DockPane pane in dockPanel.Panes)
			{
				var paneLayout = new PaneLayout()
				{
					ID = dockPanel.Panes.IndexOf(pane),
					DockState = pane.DockState,
					IndexActiveContent = dockPanel.Contents.IndexOf(pane.ActiveContent),
					Contents = new List<PaneContent>()
				};

				foreach (IDockContent content in pane.Contents)
				{
					var c = new PaneContent()
					{
						ID = pane.Contents.IndexOf(content),
						RefID = dockPanel.Contents.IndexOf(content)
					};
					paneLayout.Contents.Add(c);
				}

				Panes.Add(paneLayout);
			}

			DockWindows = new List<DockWindowLayout>();
			// Dock windows get a running counter as ID instead of an IndexOf lookup.
			int index = 0;
			foreach (DockWindow dw in dockPanel.DockWindows)
			{
				DockWindowLayout dockWindow = new DockWindowLayout() { ID=index, DockState= dw.DockState, ZOrderIndex = dockPanel.Controls.IndexOf(dw), NestedPanes=new List<NestedPane>() };
				index++;

				foreach (DockPane pane in dw.NestedPanes)
				{
					var nds = pane.NestedDockingStatus;
					var nestedPane = new NestedPane()
					{
						ID = dw.NestedPanes.IndexOf(pane),
						IndexPane = dockPanel.Panes.IndexOf(pane),
						IndexPrevPane = dockPanel.Panes.IndexOf(nds.PreviousPane),
						Alignment = nds.Alignment,
						Proportion = nds.Proportion
					};
					dockWindow.NestedPanes.Add(nestedPane);
				}

				DockWindows.Add(dockWindow);
			}

			FloatWindows = new List<FloatWindowLayout>();
			foreach (FloatWindow fw in dockPanel.FloatWindows)
			{
				var floatWindow = new FloatWindowLayout()
				{
					ID = dockPanel.FloatWindows.IndexOf(fw),
					Bounds = fw.Bounds,
					ZOrderIndex = fw.DockPanel.FloatWindows.IndexOf(fw),
					NestedPanes = new List<NestedPane>()
				};
				foreach (DockPane pane in fw.NestedPanes)
				{
					var nds = pane.NestedDockingStatus;
					var nestedPane = new NestedPane()
					{
						ID = fw.NestedPanes.IndexOf(pane),
						IndexPane = dockPanel.Panes.IndexOf(pane),
						IndexPrevPane = dockPanel.Panes.IndexOf(nds.PreviousPane),
						Alignment = nds.Alignment,
						Proportion = nds.Proportion
					};
					floatWindow.NestedPanes.Add(nestedPane);
				}
				FloatWindows.Add(floatWindow);
			}

			// Runs last, so the video and biofeedback rules override whatever the live panel
			// showed.
			Validate();
		}

		/// <summary>
		/// Fixes up layout rules after a sync: a docked video form that lives in no non-floating
		/// pane is marked floating, and the biofeedback presentation form is always saved hidden.
		/// </summary>
		internal void Validate()
		{
			foreach (var content in Contents)
			{
				if (content.PersistString.StartsWith("Ralvidor.EEG9.VideoForm") && !content.IsFloat)
				{
					// Finds panes that hold this content by matching RefID to the content's ID.
					IEnumerable<PaneLayout> panes= Panes.Where(p => p.Contents.Any(c => c.RefID == content.ID));
					if (panes.Count() > 0)
					{
						var pane = panes.FirstOrDefault(p => p.DockState != DockState.Float);
						// Every pane holding the video form is floating, so the content flag is
						// brought in line with them.
						if (pane == null)
						{
							content.IsFloat = true;
						}
					}
					else
					{
						// A video form in no pane at all is also marked floating.
						content.IsFloat = true;
					}
				}
				if (content.PersistString.StartsWith("Ralvidor.EEG9.BioFeedback.BioFeedbackPresentationForm"))
				{
					content.IsHidden = true;
				}
			}
		}

		/// <summary>
		/// Returns the device name of the screen that shows most of the control, or null when the
		/// control is null; the value suits the FSVideo and FSBFB fields.
		/// </summary>
		public string GetFullScreenMonitorName(Control control)
		{
			if (control != null)
			{
				var screen = Screen.FromControl(control);
				if (screen!=null)
				{
					return screen.DeviceName;
				}
			}
			return null;
		}
	}
}
