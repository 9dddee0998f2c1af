/*
 * Base class for panels docked beside a DocumentForm, built by a factory from a per-type layout
 * policy through reflection. It follows transitions of its dock state into and out of the visible
 * state and pushes each one to the parent document as an info-panel refresh, an event, a command
 * update and reactivation. Keyboard and wheel messages go to a keyboard manager first. While the
 * parent's bound session is inputting, IsUpdatePending limits redraws to one per period measured
 * in sample ticks.
 */
using System;
using System.Windows.Forms;

using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Managers;



namespace Ralvidor.EEG9.Dialogs
{
	/// <summary>
	/// базовый класс для док-форм.
	/// </summary>
	internal class DockableForm : WeifenLuo.WinFormsUI.Docking.DockContent, Ralvidor.CommonData.IPublishable
	{
		/// <summary>
		/// Win32 dialog-code query, answered in WndProc by adding the arrow and character flags so
		/// those keys reach this form instead of moving focus.
		/// </summary>
		private const int WM_GETDLGCODE = 0x0087;
		private const int DLGC_WANTARROWS = 0x0001;
		private const int DLGC_WANTCHARS = 0x0080;

		/// <summary>
		/// Read through PanelState; only derived classes assign it.
		/// </summary>
		protected InfoPanelContentState panelstate_;
		/// <summary>
		/// Whether the last known dock state equalled VisibleState, so that OnDockStateChanged
		/// reacts only to a change.
		/// </summary>
		private bool DockedVisible = false;
		protected InstantMeasureState InstantManState;
		/// <summary>
		/// Starts true so the first IsUpdatePending check during input passes at once.
		/// </summary>
		protected bool InstantManStateChanged = true;

		/// <summary>
		/// Tick of the last accepted update; zero lets the next check pass as soon as the ticks
		/// exceed one period.
		/// </summary>
		private long _pendingUpdatePrevTicks = 0;
		/// <summary>
		/// Period in milliseconds, which IsUpdatePending converts into PendingUpdatePeriod in
		/// sample ticks.
		/// </summary>
		private int PendingUpdatePeriodMS = 1000;
		private int PendingUpdatePeriod = 100;


		/// <summary>
		/// Passes the parent and also the policy's Tags, if any, to the constructor of WindowType,
		/// so that type needs a matching constructor. Returns null if there is no policy or the
		/// instance is not a DockableForm.
		/// </summary>
		public static DockableForm Create(ContentType type, DocumentForm parent)
		{
			DockableForm res = null;
			ContentLayoutPolicy p = ContentLayoutPolicy.Defaults[type];
			if (p != null)
			{
				Type cType = p.WindowType;
				object[] Objs = new object[] { parent };
				if (p.Tags != null)
					Objs = new object[] { parent, p.Tags };
				object o = Activator.CreateInstance(cType, Objs);
				if (o != null)
					res = o as DockableForm;
			}

			return res;
		}

		public DocumentForm ParentDocForm { get; private set; }

		internal DockableForm() : base() { }

		internal DockableForm(DocumentForm parentDocForm)
			: base()
		{
			Owner = parentDocForm;
			this.ParentDocForm = parentDocForm;
			DockedVisible = false;
			DockStateChanged += new EventHandler(OnDockStateChanged);
		}


		public bool InternalControlsCreated { get; protected set; }

		public virtual void CreateInternalControls()
		{
		}

		public virtual void TuneView()
		{

		}

		public virtual void DestroyAllContents()
		{
		}

		public virtual void UpdateContents()
		{
		}


		public event VisibleDockStateChangedEventHandler VisibleDockStateChangedEvent;
		/// <summary>
		/// Does nothing while disposing or in the Unknown state. Otherwise the parent is told only
		/// when visibility flips, and it is reactivated last so the document takes focus back.
		/// </summary>
		protected virtual void OnDockStateChanged(object o, EventArgs e)
		{
			if (Disposing || this.IsDisposed)
				return;

			if (DockState == WeifenLuo.WinFormsUI.Docking.DockState.Unknown)
				return;

			bool newDockedVisible = (DockState == VisibleState);
			bool IsChanged = DockedVisible != newDockedVisible;
			DockedVisible = newDockedVisible;
			if (IsChanged)
			{
				ParentDocForm.UpdateInfoPanelsStates();
				if (VisibleDockStateChangedEvent != null)
					VisibleDockStateChangedEvent(this, new VisibleDockStateChangedEventArgs(DockedVisible));

				ParentDocForm.UpdateCommands();
				ParentDocForm.Activate();
			}

		}

		/// <summary>
		/// Clearing DockedVisible makes the next dock change into the visible state count as a
		/// transition and notify the parent again.
		/// </summary>
		public void Hide_()
		{
			DestroyAllContents();
			Showed = false;
			DockedVisible = false;
			Hide();
		}

		protected override void OnActivated(EventArgs e)
		{
			if (!Focused)
				Focus();
			base.OnActivated(e);
		}

		public bool Showed { get; protected set; }

		/// <summary>
		/// Every message except the dialog-code query is first offered to the keyboard manager with
		/// the parent document, and only messages it does not handle reach the base window
		/// procedure.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_GETDLGCODE)
			{
				base.WndProc(ref m);
				m.Result = (IntPtr)((DLGC_WANTARROWS | DLGC_WANTCHARS) | m.Result.ToInt32());
			}
			else
			{
				if (!KeyboardManager.TryToProcessKeyboardOrWheelMessage(ParentDocForm, m))
					base.WndProc(ref m);
			}
		}

		/// <summary>
		/// Defaults to false; derived panels override this to return true.
		/// </summary>
		public virtual bool AllowToBeActiveContent()
		{
			return false;
		}

		protected void SearchFocus(Control control)
		{
			if (control.Controls == null)
				return;
			foreach (Control c in control.Controls)
			{
				SearchFocus(c);
			}
		} //SearchFocus


		/// <summary>
		/// Позволяет предотвратить фокусировку формы на элементах управления. Обеспечивает попадание сообщения от колеса прокрутки в этот объект и отсутствие фокуса на кнопках (кнопки не должны фокусироваться, иначе будут переключаться по стрелкам и вопределить событие).
		/// </summary>
		/// <param name="control"></param>
		protected void DisableChildrenFocus(Control control)
		{
			// Only Elegant.Ui controls lose the Selectable style, but the recursion still visits
			// every descendant.
			Elegant.Ui.Control b = control as Elegant.Ui.Control;
			if (b != null)
				b.SetStyle(ControlStyles.Selectable, false);
			if (control.Controls == null)
				return;

			foreach (Control c in control.Controls)
			{
				DisableChildrenFocus(c);
			}
		} //DisableChildrenFocus


		public InfoPanelContentState PanelState
		{
			get { return panelstate_; }
		}


		/// <summary>
		/// The return value reports a change only for this call, while InstantManStateChanged stays
		/// true until IsUpdatePending consumes it.
		/// </summary>
		protected virtual bool CheckInstantManStateChanged(InstantMeasureState newState)
		{
			bool StateChanged = newState != InstantManState;
			if (!InstantManStateChanged)
				InstantManStateChanged = StateChanged;
			InstantManState = newState;
			return StateChanged;
		} //CheckInstantManStateChanged

		protected virtual bool SetInstantManState(InstantMeasureState newState)
		{
			return CheckInstantManStateChanged(newState);
		}


		protected int UpdatePeriod
		{
			get { return PendingUpdatePeriodMS; }
			set { PendingUpdatePeriodMS = value; }
		}


		/// <summary>
		/// Сбрасывает предыдущее время отрисовки (чтобы вызов каждого метода IsUpdatePending работал как при первом обращении - сразу возвращал true).
		/// </summary>
		public void ResetLastPending()
		{
			_pendingUpdatePrevTicks = 0;
		}

		/// <summary>
		/// Проверка того, что с момента прошлого обновления прошел нужный интервал времени (т.е. для формы пришло время обновиться). Если обновление не отложено, то метод всегда возвращает true.
		/// </summary>
		/// <param name="CurrentTicks"></param>
		/// <returns></returns>
		protected bool IsUpdatePending(long? CurrentTicks)
		{
			if (ParentDocForm.InstantMan != null && ParentDocForm.InstantMan.BoundSession != null && ParentDocForm.InstantMan.BoundSession.Parameters.Inputing)
			{ //recalculating the PendingUpdatePeriod value, based on the sampling frequency
				// Multiplies before dividing to keep integer precision, for example 1000 ms at 250
				// Hz gives 250 ticks.
				PendingUpdatePeriod = PendingUpdatePeriodMS * ParentDocForm.InstantMan.BoundSession.Parameters.MasterSamplingFrequency / 1000;
				// A null tick value skips this block and falls through to true.
				if (CurrentTicks != null)
					if (((long)CurrentTicks > _pendingUpdatePrevTicks + PendingUpdatePeriod) || InstantManStateChanged)
					{
						_pendingUpdatePrevTicks = (long)CurrentTicks;
						InstantManStateChanged = false;
						return true;
					}
					else
						return false;
			}
			return true;
		}






		private void InitializeComponent()
		{
			SuspendLayout();
			// 
			// DockableForm
			// 
			AutoScaleMode = AutoScaleMode.None;
			ClientSize = new System.Drawing.Size(279, 244);
			Name = "DockableForm";
			ResumeLayout(false);
		}

		#region IPublishable impl

		Ralvidor.CommonData.RTFTitles Ralvidor.CommonData.IPublishable.GetRTFTitles()
		{
			throw new NotImplementedException();
		}

		Ralvidor.CommonData.PublishDataFormat Ralvidor.CommonData.IPublishable.PublishTo(Ralvidor.CommonData.PublishDump Dump)
		{
			throw new NotImplementedException();
		}

		Ralvidor.CommonData.PublishParametersType Ralvidor.CommonData.IPublishable.GetPublishParametersType()
		{
			throw new NotImplementedException();
		}

		void Ralvidor.CommonData.IPublishable.PreProcess(Ralvidor.CommonData.PublishDump Dump)
		{
			//nothing
		}

		void Ralvidor.CommonData.IPublishable.PostProcess()
		{
			throw new NotImplementedException();
		}

		#endregion

		
		/// <summary>
		/// Base title is empty; derived forms may override it.
		/// </summary>
		public virtual string GetDebugTitle()
		{
			return "";
		}

	} //DockableForm



	/// <summary>
	/// Carries the visibility that the form has just entered.
	/// </summary>
	public class VisibleDockStateChangedEventArgs : EventArgs
	{
		public bool VisibleState;
		public VisibleDockStateChangedEventArgs(bool VisibleState)
		{
			this.VisibleState = VisibleState;
		}
	}

} //namespace
