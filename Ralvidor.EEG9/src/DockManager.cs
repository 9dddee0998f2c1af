using System.Collections.Generic;

using Ralvidor.CommonData;
using Ralvidor.EEG9.Dialogs;
using WeifenLuo.WinFormsUI.Docking;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The dock panel of a document form and the panels docked in it, one of each content kind,
	/// made on first use from the kind's layout policy and kept for reuse when hidden. A panel's
	/// controls are made when it is first shown (the navigator links itself to the form's
	/// gallery lists and commands then).
	/// </summary>
	internal class DockManager
	{
		private readonly DocumentForm form;
		private readonly Dictionary<ContentType, DockableForm> contents = new Dictionary<ContentType, DockableForm>();

		public DockManager(DocumentForm form, DockPanel DockPanel)
		{
			this.form = form;
			this.DockPanel = DockPanel;
		}

		public DockPanel DockPanel { get; private set; }

		/// <summary>The panel of that kind; with Create it is made when there is none yet.</summary>
		public DockableForm GetContent(ContentType type, bool Create)
		{
			DockableForm content;
			if (contents.TryGetValue(type, out content) && !content.IsDisposed)
				return content;
			if (!Create)
				return null;
			content = DockableForm.Create(type, form);
			if (content != null)
			{
				// The kind's close button hides the panel, kept for reuse (closed, it would be disposed).
				content.HideOnClose = ContentLayoutPolicy.Defaults[type].HideOnClose;
				contents[type] = content;
			}
			return content;
		}

		public IEnumerable<DockableForm> Contents
		{
			get { return contents.Values; }
		}

		/// <summary>True when the panel is docked in the panel and not hidden.</summary>
		public bool IsShowed(DockableForm content)
		{
			return (content != null) && !content.IsDisposed && (content.DockPanel != null) && !content.IsHidden;
		}

		/// <summary>Shows a hidden panel of that kind, or hides a shown one.</summary>
		public void SwitchContent(ContentType type)
		{
			DockableForm content = GetContent(type, true);
			if (content == null)
				return;
			if (IsShowed(content))
			{
				// Hidden as its close button hides it, its controls kept for the next show (Hide_ drops
				// them, and a panel makes its controls only once).
				content.Hide();
				return;
			}
			if (!content.InternalControlsCreated)
			{
				// The navigator links itself to the form's lists and commands as it makes its controls.
				content.CreateInternalControls();
				content.TuneView();
				if (content is NavigationBarHostWindow)
					form.PopulateSelectors(SelectorScope.Occurrences | SelectorScope.Stimulation | SelectorScope.ScenarioManager | SelectorScope.TimerFeatures);
			}
			content.Show(DockPanel, GetStartupDockState(type));
			content.UpdateContents();
		}

		private static DockState GetStartupDockState(ContentType type)
		{
			ContentLayoutPolicy policy = ContentLayoutPolicy.GetPolicy(type);
			if (policy == null)
				return DockState.Float;
			switch (policy.StartupState)
			{
				case ContentDockMode.DockLeft: return DockState.DockLeft;
				case ContentDockMode.DockRight: return DockState.DockRight;
				case ContentDockMode.DockTop: return DockState.DockTop;
				case ContentDockMode.DockBottom: return DockState.DockBottom;
				case ContentDockMode.DockLeftAutoHide: return DockState.DockLeftAutoHide;
				case ContentDockMode.DockRightAutoHide: return DockState.DockRightAutoHide;
				case ContentDockMode.DockTopAutoHide: return DockState.DockTopAutoHide;
				case ContentDockMode.DockBottomAutoHide: return DockState.DockBottomAutoHide;
				case ContentDockMode.DocumentPrimaryPane:
				case ContentDockMode.DocumentSecondaryPane: return DockState.Document;
				default: return DockState.Float;
			}
		}

		/// <summary>Closes every panel; the form is closing.</summary>
		public void Destroy()
		{
			// A closing panel may reach for another (the navigator's closing updates the form's selectors).
			foreach (DockableForm content in new List<DockableForm>(contents.Values))
			{
				if (!content.IsDisposed)
				{
					content.DestroyAllContents();
					// Out of its pane first: under Mono a closing form's Owner = null drops its parent, the pane
					// keeps it and, left empty, disposes it again inside its first disposal.
					content.DockPanel = null;
					content.Close();
				}
			}
			contents.Clear();
		}
	}
}
