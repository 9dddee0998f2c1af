/*
 * Hosts a dashboard of trend slots. It keeps the list of DashScrollerTrend slots, binds each slot
 * to the session's data banks or occurrences, tracks which slot is selected, and sizes the shared
 * time line from the session's sample counts. Linking always passes through LinkDataToTrend_Core,
 * which checks restrictions, secured input and online support before it assigns a bank or an
 * occurrence and marks the slot's fillers for a clustered-data update. Time parameters flow from
 * the session into the layout's TimeLinePar, where GetTotalSampleCount, GetTimeData and
 * CheckTimeParameters read them; CheckTimeParameters grows the total in steps while input runs.
 * Publishing renders the board first, then hands out a bitmap, a per-trend picture, RTF content or
 * exported value text, and restores the on-screen state afterwards.
 */
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Smart;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Ralvidor.GARLARAView.Dashboard
{
	/// <summary>
	/// Trend slots are identified by the InstanceID of their Layout; methods that take an index, a
	/// layout or a link all resolve through that ID against TrendSlotList.
	/// </summary>
	public class DashboardTrendsCompound : DashboardCompound, IPublishable
	{
		#region Публикация... public enum PublishSlotCropFlags : byte
		/// <summary>
		/// Bit values, so several crops can be combined with OR; None crops nothing.
		/// </summary>
		public enum PublishSlotCropFlags : byte
		{
			None = 0,
			CropSelectButton = 1,
			CropInfoArea = 2,
			CropExtraTimeLine = 4,
		}
			#endregion

		#region Внутренние объекты
		/// <summary>
		/// When set by the session constructor, these override the master plot's parameters in
		/// PlotPar and InputDefPars; DestroyControlContents clears them again.
		/// </summary>
		protected DataPlotParameters AlternatePlotPar = null;
		protected InputDefaultParameters AlternateInputDefPars = null;
		#endregion

		#region Публичные события
		/// <summary>
		/// Optional check, asked first by CheckGlobalState; returning true for a kind and session
		/// marks the slot RestictedInTrial and leaves it without data.
		/// </summary>
		public TrendResticted GetTrendResticted_ = null;
		#endregion
		
		#region Автоподбор канала...
		/// <summary>
		/// Being a constant true, SetIntialChannel falls back to the view's first channel whenever
		/// the user chose no channel.
		/// </summary>
		const bool AutoSelectChannel = true;
		#endregion

		#region Конструкторы
		public DashboardTrendsCompound(DashboardConfigParameters Pars) : base(Pars) {}

		/// <summary>
		/// Binds the board to a session at construction; the plot and input parameters given here
		/// take precedence over those of the master plot.
		/// </summary>
		public DashboardTrendsCompound(ObsaNor.Session session, DataPlotParameters PlotPar, InputDefaultParameters InputDefPars, DashboardConfigParameters _Pars) : base(_Pars)
		{
			BoundSession = session;
			AlternatePlotPar = PlotPar;
			AlternateInputDefPars = InputDefPars;
		}
		#endregion

		#region Публичные свойства...

		#region TrendSlotList... public List<DashScrollerTrend> TrendSlotList = null;
		/// <summary>
		/// Null until slots are built and again after DestroyAllSlots, so every method that walks
		/// it checks for null first; list order decides GetTrendSlot() and all index lookups.
		/// </summary>
		public List<DashScrollerTrend> TrendSlotList = null;
		#endregion

		#region Текущие параметры для отрисовки...
		/// <summary>
		/// True where no master plot exists, so occurrences are drawn by default.
		/// </summary>
		public bool CanDrawOccurrences
		{
			get
			{
				if(MasterPlot != null)
					return MasterPlot.CanDrawOccurrences();
				return true;
			}
		}
		/// <summary>
		/// Lookup order: the parameters given at construction, then the master plot's, else null.
		/// </summary>
		public DataPlotParameters PlotPar
		{
			get
			{
				if(AlternatePlotPar != null)
					return AlternatePlotPar;
				if(MasterPlot != null)
					return MasterPlot.PlotPar;
				return null;
			}
		}
		public InputDefaultParameters InputDefPars
		{
			get
			{
				if(AlternateInputDefPars != null)
					return AlternateInputDefPars;
				if(MasterPlot != null)
					return MasterPlot.InputDefPar;
				return null;
			}
		}
		#endregion

		#endregion

		#region Удаление контейнера и его содержимого...

		#region public override void DestroyAllSlots()
		/// <summary>
		/// After this, lookups by ID or index return null until a rebuild fills TrendSlotList
		/// again; the stored selection ID is kept for PostRebuild.
		/// </summary>
		public override void DestroyAllSlots()
		{
			DestroyTrendSlotList();
			base.DestroyAllSlots();
		}
			#endregion

		#region public override void DestroyControlContents()
		/// <summary>
		/// Clearing the overrides makes PlotPar and InputDefPars fall back to the master plot, if
		/// any.
		/// </summary>
		public override void DestroyControlContents()
		{
			AlternatePlotPar = null;
			AlternateInputDefPars = null;

			base.DestroyControlContents();
		}
		#endregion

		#endregion

		/// <summary>
		/// -1 means no selection. An ID rather than a slot reference is kept, so the choice
		/// outlives a rebuild of the slots.
		/// </summary>
		int SelectedTrendSlotInstanceID = -1;

		#region Ресурсы...

		#region Build...

		#region PostRebuild
		/// <summary>
		/// Re-applies the stored selection to the select buttons of the rebuilt slots without
		/// firing a change event.
		/// </summary>
		protected override void PostRebuild()
		{
			SelectTrendSlot(SelectedTrendSlotInstanceID, false, false);
		}
		#endregion

		#region ChangeScrollerBounds...
		/// <summary>
		/// Acts only when UpdateSliderBoundsPosition reports that the slider moved, then redraws by
		/// the scroller's global type: custom scrollers redraw themselves, master scrollers redraw
		/// the master slots, and virtual scrollers are handled by name.
		/// </summary>
		internal override void ChangeScrollerBounds(DashScroller scroller, SliderChangeBoundsMode mode, int X = 0, int Y = 0, int Delta = 0, ScrollStatus status = ScrollStatus.Normal)
		{
			if (scroller == null) return;

			if (scroller.UpdateSliderBoundsPosition(mode, X, Y, Delta))
			{
				switch (scroller.GlobalType)
				{
					case SlotGlobalType.ScrollCustom:
						{
							RenderSlot(scroller, DashboardUpdateMode.Slider);
							Refresh();
						}
						break;

					case SlotGlobalType.ScrollMaster:
						{
							RenderMasterSlots_(HostSlot, DashboardUpdateMode.Slider);
							Refresh();

							// With Drag update mode, dependent content follows while the slider is
							// still moving, not only on release.
							if (scroller.UpdateDependentContentMode == DashSlotUpdateDependentContentMode.Drag)
								PerformChangeMasterScrollStatus(CapturedSlot, status);
						}
						break;

					case SlotGlobalType.ScrollVirtual:
						{
							DashboardUpdateMode mode_ = DashboardUpdateMode.Slider;

							// Moving the time line changes the visible aperture, so time
							// parameters and slider rectangles are recomputed before rendering. A
							// whole-slider drag always counts as a change; edge drags count only
							// when RecalculateApertureSeconds reports new aperture seconds.
							if (scroller.Name == "TIMELINE")
							{
								if (mode == SliderChangeBoundsMode.EntireDrag ||
								((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.RecalculateApertureSeconds(mode == SliderChangeBoundsMode.BeginDrag, mode == SliderChangeBoundsMode.EndDrag, true))
								{
									FireDashboardChanged(DashBoardChangeType.TimeLineChanged);

									UpdateTimeParameters(true);

									scroller.RecalculateSliderRects(true);
									RenderSlot(scroller, mode_);

									// Each controlled scroller is laid out again and its slider
									// rectangle recomputed before it is rendered with all its
									// children, since the aperture change alters their geometry.
									if (scroller.UpdateDependentContentMode == DashSlotUpdateDependentContentMode.Drag && scroller.ControlledScrollSlotList != null)
									{
										foreach (DashScroller scroller_ in scroller.ControlledScrollSlotList)
										{
											RearrangeChildSlots_(scroller_, false, false, false);
											RecalculateSliderRect_(scroller_);

											RenderSlot(scroller_, DashboardUpdateMode.AllChilds);
										}
									}
								}
							}
							else
							{
								// The VCON scroller changes no time parameters; only its dependent
								// scrollers are rearranged and fully redrawn.
								if (scroller.Name == "VCON")
								{
									RenderSlot(scroller, mode_);

									if (scroller.UpdateDependentContentMode == DashSlotUpdateDependentContentMode.Drag && scroller.ControlledScrollSlotList != null)
									{
										foreach (DashScroller scroller_ in scroller.ControlledScrollSlotList)
										{
											RearrangeChildSlots_(scroller_, false, false, false);
											RecalculateSliderRect_(scroller_);

											RenderSlot(scroller_, DashboardUpdateMode.All);
										}
									}
								}
							}
							// One refresh after all virtual-scroller rendering, whichever name
							// matched.
							Refresh();
						}
						break;
				}
			}
		}
			#endregion

		//Bio-сигналы ...
		public bool BodyPosDataRequired { get; set; }

		#region RemoveUnusedBanks
		/// <summary>
		/// Drops from the session every bands bank not stamped with MarkTag in the current linking
		/// pass; banks of other types stay. Banks are collected first and removed together, so the
		/// collection is not changed while it is enumerated.
		/// </summary>
		void RemoveUnusedBanks(int MarkTag)
		{
			if (BoundSession == null) return;
			if (BoundSession.Banks == null) return;

			List<DataBankBase> counterRemoveList = new List<DataBankBase>();

			if (BoundSession.Banks != null)
			{
				foreach (DataBankBase bank in BoundSession.Banks)
				{
					DataBankBands valueBank = bank as DataBankBands;
					if (valueBank != null)
						if (valueBank.TagMark != MarkTag)
							counterRemoveList.Add(valueBank);
				}
				BoundSession.Banks.RemoveValueBanks(counterRemoveList);
			}
		}
		#endregion

		/// <summary>
		/// Relinks every slot under one fresh tag, then discards bands banks that no slot claimed.
		/// Adding one keeps the tag apart from the 0 that the single-slot methods pass, wherever
		/// GetRandom yields a non-negative value. BodyPosDataRequired is reset here and set again
		/// by any BodyPos slot that is linked.
		/// </summary>
		public void LinkDataToTrends(bool UpdateCurrentValuesEnabled)
		{
			BodyPosDataRequired = false;
			if (TrendSlotList != null)
			{
				int MarkTag = CommonProc.GetRandom(0xFFFFFF) + 1;
				foreach (DashScrollerTrend trendSlot in TrendSlotList)
					LinkDataToTrend_Core(trendSlot, MarkTag, false, UpdateCurrentValuesEnabled);
				RemoveUnusedBanks(MarkTag);
			}
		}

		public void LinkDataToTrends(TrendBaseDataType TrendType, bool ForceTransformEnabled, bool UpdateCurrentValuesEnabled)
		{
			LinkDataToTrends(new TrendKind(TrendType), ForceTransformEnabled, UpdateCurrentValuesEnabled);
		}

		/// <summary>
		/// Links only the slot that matches the link's layout ID, with tag 0, so no bank cleanup
		/// follows.
		/// </summary>
		public void LinkDataToTrend(ITrendLink tlink, bool ForcedTransfomEnabled = false, bool UpdateCurrentValuesEnabled = true)
		{
			DashScrollerTrend trendSlot = GetTrendSlot(tlink);
			if (trendSlot != null)
				LinkDataToTrend_Core(trendSlot, 0, ForcedTransfomEnabled, UpdateCurrentValuesEnabled);
		}

		/// <summary>
		/// Links the slot found by the layout's InstanceID with tag 0, no forced transform, and
		/// current values updated.
		/// </summary>
		public void LinkDataToTrend(TrendSlotLayout SlotLayout)
		{
			DashScrollerTrend trendSlot = GetTrendSlot(SlotLayout.InstanceID);
			if (trendSlot != null)
				LinkDataToTrend_Core(trendSlot, 0, false, true);
		}

		#region LinkDataToTrend_Core...
		/// <summary>
		/// The three checks run in this order, and the first failure sets the slot's error state
		/// and returns false. For example, while inputting, a kind missing from
		/// TrendSupportedOnline gets RestrictedOnline only if it is neither restricted by
		/// GetTrendResticted_ nor waiting for secured input.
		/// </summary>
		bool CheckGlobalState(ObsaNor.Session session, DashScrollerTrend trendslot)
		{
			if (GetTrendResticted_ != null && GetTrendResticted_(trendslot.Layout.KindPars.Kind, session))
			{
				trendslot.Layout.ErrorState = TrendErrorState.RestictedInTrial;
				return false;
			}

			if (!session.Input.IsSecured())
			{
				trendslot.Layout.ErrorState = TrendErrorState.UnSecured;
				return false;
			}

			if (session.Parameters.Inputing && !TrendSupportedOnline(trendslot.Layout.Kind))
			{
				trendslot.Layout.ErrorState = TrendErrorState.RestrictedOnline;
				return false;
			}

			return true;
		}
		#endregion

		#region UpdateChannelHeaders
		/// <summary>
		/// For each slot that needs a channel, refreshes whether its active channel exists in the
		/// session's active view and sets the slot's status text to that channel's name or null.
		/// PresentInMontage is reset first, so a slot without a primary channel, or whose channel
		/// has gone, ends up false.
		/// </summary>
		public void UpdateChannelHeaders(ObsaNor.Session session)
		{
			if (TrendSlotList == null) return;

			foreach (DashScrollerTrend trendSlot in TrendSlotList)
			{
				if (trendSlot.Layout.KindPars.RequiresChannel)
				{
					trendSlot.Layout.PresentInMontage = false;
					ObsaNor.ViewCompositeChannel channel = null;

					UID prim = trendSlot.Layout.ActivePrimaryUID;
					if (prim != UID.Undefined)
					{
						UID second = trendSlot.Layout.ActiveSecondaryUID;

						// Looks the channel pair up in the active view, which is cast to
						// ViewComposite for the lookup.
						channel = ((ViewComposite)session.ActiveView).GetChannel(prim, second, "");

						if (channel != null)
							trendSlot.Layout.PresentInMontage = true;
					}

					UpdateChannelConfigurationHeader(trendSlot, channel);
				}
			}
		}
		#endregion

		#region GetUniqueOccurrence
		/// <summary>
		/// Chooses the channel key for the occurrence lookup. Kinds without channels use Undefined
		/// for both UIDs. Non-singular kinds use the active pair and return null where no primary
		/// is set. Singular kinds pair the primary with UID.FakeSum. The lookup itself goes to the
		/// depository's clustered occurrences.
		/// </summary>
		ObsaNor.Depository.GraphicOccurrence GetUniqueOccurrence(DashScrollerTrend trendSlot, GlobalOccurrenceType OccType, bool CreateIfAbsent = false)
		{
			UID prim = UID.Undefined;
			UID second = UID.Undefined;
			if (!trendSlot.Layout.KindPars.Singular)
			{
				if (trendSlot.Layout.KindPars.ChannelMode != RequiredChannelMode.None)
				{
					prim = trendSlot.Layout.ActivePrimaryUID;
					if (prim == UID.Undefined) return null;
					second = trendSlot.Layout.ActiveSecondaryUID;
				}
			}
			else if (trendSlot.Layout.KindPars.ChannelMode != RequiredChannelMode.None)
			{
				prim = trendSlot.Layout.ActivePrimaryUID;
				second = UID.FakeSum;
			}

			return BoundSession.Depository.GetClusteredOccurrence(OccType, prim, second, true, false, false);
		}
		#endregion

		#region SetOccurrence
		/// <summary>
		/// Hands the occurrence to the first filler whose exact runtime type equals the given type
		/// (a subclass does not match) and which is a FillerIntervalClustered; later fillers are
		/// left alone, and a null occurrence is passed on as is.
		/// </summary>
		void SetOccurrence(DashScrollerTrend trendSlot, Type type, ObsaNor.Depository.GraphicOccurrence occurrence)
		{
			foreach (Filler filler in trendSlot.Fillers)
			{
				if (filler.GetType() == type)
				{
					FillerIntervalClustered clusteredFiller = filler as FillerIntervalClustered;
					if (clusteredFiller != null)
					{
						clusteredFiller.SetTargetOccurrence(occurrence);
						return;
					}
				}
			}
		}
			#endregion

		#region SetFillersState...
		/// <summary>
		/// Puts every slot into the state; the result is true if at least one slot exists.
		/// </summary>
		public bool SetFillersState(DashFillersState state)
		{
			bool changed = false;
			if (TrendSlotList != null)
				foreach (DashScrollerTrend trendSlot in TrendSlotList)
				{
					trendSlot.SetState(state);
					changed = true;
				}
			return changed;
		}

		/// <summary>
		/// Matches slots by reference to the same TrendKindParameters object, not by an equal kind,
		/// so slots sharing one parameter object change together.
		/// </summary>
		public bool SetFillersState(TrendKindParameters KindPars, DashFillersState state)
		{
			if (KindPars == null) return false;
			bool changed = false;
			if (TrendSlotList != null)
				foreach (DashScrollerTrend trendSlot in TrendSlotList)
					if (trendSlot.Layout.KindPars == KindPars)
					{
						trendSlot.SetState(state);
						changed = true;
					}
			return changed;
		}

		/// <summary>
		/// Renders every trend slot whose kind is Kind; with AnyKindMatches, the kind Any renders them all.
		/// </summary>
		public void RenderTrendSlots(TrendKind Kind, DashboardUpdateMode Mode, bool AnyKindMatches = false)
		{
			bool all = AnyKindMatches && Kind.BaseType == TrendBaseDataType.Any;
			// Slots with a null Layout are skipped rather than failing the loop.
			if (TrendSlotList != null)
				foreach (DashScrollerTrend trendSlot in TrendSlotList)
					if (trendSlot.Layout != null && (all || trendSlot.Layout.KindPars.Kind.TheSameAs(Kind)))
						RenderSlot(trendSlot, Mode);
		}

		/// <summary>
		/// Compares the link by reference with each slot and stops at the first match.
		/// </summary>
		public void SetFillersState(ITrendLink tlink, DashFillersState state)
		{
			if (tlink == null) return;

			if (TrendSlotList != null)
				foreach (DashScrollerTrend trendSlot in TrendSlotList)
					if (trendSlot == tlink)
					{
						trendSlot.SetState(state);
						return;
					}
		}
		#endregion
		#endregion

		#region Доступ к активному в контейнере слоту

		#region DestroyTrendSlotList
		/// <summary>
		/// Only drops the list reference; the slots themselves are destroyed by the base class.
		/// </summary>
		void DestroyTrendSlotList()
		{
			TrendSlotList = null;
		}
		#endregion

		#region SetSelectedSlotInstaneID...
		/// <summary>
		/// Only stores the ID; the buttons follow at the next PostRebuild or selection call.
		/// </summary>
		public void SetSelectedSlotInstaneID(int SelectedTrendSlotInstanceID)
		{
			this.SelectedTrendSlotInstanceID = SelectedTrendSlotInstanceID;
		}
		#endregion

		#region GetSelectedTrendSlot
		/// <summary>
		/// Null where nothing is selected or the stored ID matches no slot, for example after a
		/// rebuild without that slot.
		/// </summary>
		DashScrollerTrend GetSelectedTrendSlot()
		{
			if (TrendSlotList != null && SelectedTrendSlotInstanceID != -1)
			{
				foreach (DashScrollerTrend trendSlot in TrendSlotList)
				{
					if (trendSlot.Layout.InstanceID == SelectedTrendSlotInstanceID)
						return trendSlot;
				}
			}
			return null;
		}
			#endregion

		#region GetSelectedTrendSlotLayout...
		/// <summary>
		/// Where TrendSlotList is null the index is -1, so the list is never dereferenced.
		/// </summary>
		public TrendSlotLayout GetSelectedTrendSlotLayout()
		{
			int index = GetSelectedTrendSlotIndex();
			if (index >= 0 && index < TrendSlotList.Count)
				return TrendSlotList[index].Layout;
			return null;
		}
		#endregion

		#region GetSelectedTrendSlotIndex
		/// <summary>
		/// Linear search; -1 for no selection, no list or no match.
		/// </summary>
		public int GetSelectedTrendSlotIndex()
		{
			if (SelectedTrendSlotInstanceID == -1) return -1;
			if (TrendSlotList != null)
			{
				for (int i = 0; i < TrendSlotList.Count; i++)
				{
					DashScrollerTrend trendSlot = TrendSlotList[i] as DashScrollerTrend;
					if (trendSlot.Layout.InstanceID == SelectedTrendSlotInstanceID)
						return i;
				}
			}
			return -1;
		}
			#endregion

		#region GetTrendSlot
		/// <summary>
		/// The first slot in list order, used as the fallback where none is selected.
		/// </summary>
		internal DashScrollerTrend GetTrendSlot()
		{
			if (TrendSlotList != null)
				if (TrendSlotList.Count > 0)
					return TrendSlotList[0];
			return null;
		}
		/// <summary>
		/// Resolves the ID to an index first, so a missing ID or list gives null.
		/// </summary>
		internal DashScrollerTrend GetTrendSlot(int InstanceID)
		{
			int index = GetTrendSlotIndex(InstanceID);
			if (TrendSlotList != null)
				if (index >= 0 && index < TrendSlotList.Count)
					return TrendSlotList[index];
			return null;
		}
		/// <summary>The first trend slot of the kind.</summary>
		public DashScrollerTrend GetTrendSlot(TrendKind Kind)
		{
			if (TrendSlotList != null)
				foreach (DashScrollerTrend trendSlot in TrendSlotList)
					if (trendSlot.Layout.Kind.TheSameAs(Kind))
						return trendSlot;
			return null;
		}
		public DashScrollerTrend GetTrendSlot(TrendSlotLayout slotLayout)
		{
			if (slotLayout != null)
				return GetTrendSlot(slotLayout.InstanceID);
			return null;
		}
		#endregion

		#region GetTrendSlotIndex
		public int GetTrendSlotIndex(int InstanceID)
		{
			if (TrendSlotList != null)
			{
				for (int i = 0; i < TrendSlotList.Count; i++)
				{
					DashScrollerTrend trendSlot = TrendSlotList[i] as DashScrollerTrend;
					if (trendSlot.Layout.InstanceID == InstanceID)
						return i;
				}
			}
			return -1;
		}
			#endregion

		#region GetTrendSlotByIndex...
		/// <summary>
		/// Out-of-range indices give null rather than failing.
		/// </summary>
		public DashScrollerTrend GetTrendSlotByIndex(int Index)
		{
			if (TrendSlotList != null)
				if (Index >= 0 && Index < TrendSlotList.Count)
					return TrendSlotList[Index];
			return null;
		}
		#endregion

		#region GetTrendSlot ...
		/// <summary>
		/// A null link, or a link without a layout, gives null; otherwise the slot is found by ID,
		/// not by the link object itself.
		/// </summary>
		internal DashScrollerTrend GetTrendSlot(ITrendLink tlink)
		{
			if (tlink == null) return null;
			if (tlink.Layout == null) return null;

			return GetTrendSlot(tlink.Layout.InstanceID);
		}
		#endregion

		#region SelectTrendSlot...
		/// <summary>
		/// Stores the ID even where no slot carries it, so -1 or an unknown ID unchecks every
		/// select button. Each slot's first ButtonSelect child is checked only for the matching ID,
		/// and a button is rendered only where its state flipped. Returns the slot whose button
		/// ended checked, or null.
		/// </summary>
		private DashScrollerTrend SelectTrendSlot(int InstanceID, bool ScrollToView, bool MarkChanged)
		{
			SelectedTrendSlotInstanceID = InstanceID;
			DashScrollerTrend selectedTrendSlot = null;
			if (TrendSlotList != null)
				foreach (DashScrollerTrend trendSlot in TrendSlotList)
				{
					bool prevChecked = false;
					DashButtonSelect selectButton = null;
					foreach (DashSlot slot in trendSlot.Children)
						if (slot.GlobalType == SlotGlobalType.ButtonSelect)
						{
							selectButton = slot as DashButtonSelect;
							break;
						}
					if (selectButton != null)
					{
						prevChecked = selectButton.Checked;
						selectButton.Checked = (trendSlot.Layout.InstanceID == InstanceID);
						if (selectButton.Checked != prevChecked)
							RenderSlot(selectButton, DashboardUpdateMode.All);
						if (selectButton.Checked)
							selectedTrendSlot = trendSlot;
					}
				}
			return selectedTrendSlot;
		}

		public void SelectTrendSlot(TrendSlotLayout SlotLayout, bool UserAction = false)
		{
			ProcessSelection(SlotLayout, false, UserAction);
		}
		#endregion

		#region ProcessSelection...
		/// <summary>
		/// State true turns the selection off: the ID becomes -1, every button unchecks, and the
		/// event reports User_ChangedOff whatever UserAction says. State false selects the layout's
		/// slot and reports a user or internal change. The selected slot, possibly null, travels
		/// with the event.
		/// </summary>
		public void ProcessSelection(TrendSlotLayout SlotLayout, bool State, bool UserAction)
		{
			if (SlotLayout == null)
				return;

			int instanceID = -1;
			if (!State)
				instanceID = SlotLayout.InstanceID;
			DashScrollerTrend selectedTrendSlot = SelectTrendSlot(instanceID, false, true);
			Refresh();
			DashBoardChangeType changeType = DashBoardChangeType.Selection_User_ChangedOff;
			if (!State)
				if (UserAction)
					changeType = DashBoardChangeType.Selection_User_ChangedOn;
				else
					changeType = DashBoardChangeType.Selection_Internal_ChangedOn;
			FireDashboardChanged(changeType, selectedTrendSlot);
		}
			#endregion

		/// <summary>
		/// The wheel goes to the selected trend slot only while the board is hovered and that slot
		/// is enabled, valid and has a primary wheel action; otherwise it goes to the VCON scroller
		/// if enabled, else nowhere.
		/// </summary>
		public override DashScroller GetMouseWheelSlot()
		{
			if (!AreaHovered)
				return null;

			DashScrollerTrend trendSlot = GetSelectedTrendSlot();
			if (trendSlot != null && trendSlot.Enabled && trendSlot.Layout.Valid && trendSlot.Layout.KindPars.PrimaryWheelAction != TrendMouseWheelAction.None)
				return trendSlot;

			DashScroller scroller = GetSlot("VCON") as DashScroller;
			if (scroller != null && scroller.Enabled)
				return scroller;
			return null;
		}



		/// <summary>
		/// When a trend slot handles the wheel, all slots sharing its kind parameters are marked
		/// for a clustered-data update and every slot of that kind is redrawn, so they stay in
		/// step. Other scrollers handle the wheel alone, with no board-level redraw here.
		/// </summary>
		public override bool ProcessMouseWheel(DashScroller Slot, int dir, bool ControlPressed, bool ShiftPressed)
		{
			if (Slot == null) return false;

			DashScrollerTrend trendSlot = Slot as DashScrollerTrend;
			if (trendSlot != null)
			{
				if (trendSlot.ProcessMouseWheel(dir, ControlPressed, ShiftPressed))
				{
					SetFillersState(trendSlot.Layout.KindPars, DashFillersState.NeedUpdateClusteredData);

					RenderTrendSlots(trendSlot.Layout.KindPars.Kind, DashboardUpdateMode.ForcedAll);

					Refresh();
					return true;
				}
			}
			else
			{
				if (Slot.ProcessMouseWheel(dir, ControlPressed, ShiftPressed))
					return true;
			}
			return false;
		}

		#endregion

		#region UpdateTimeParameters...
		/// <summary>
		/// Uses the bound session and the time line's current DPI, and does not force the
		/// time-point cache to clear.
		/// </summary>
		public void UpdateTimeParameters(bool UpdateTimePointsEnabled)
		{
			UpdateTimeParameters(BoundSession, UpdateTimePointsEnabled, false, ((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.DPI);
		}
		#endregion

		#region UpdateTimeParameters...
		/// <summary>
		/// Writes the sample mode, DPI and total seconds into the layout's TimeLinePar, then
		/// optionally refreshes the session's time points. Variable mode holds while inputting or
		/// where the session has no collapsed sample count.
		/// </summary>
		public void UpdateTimeParameters(ObsaNor.Session session, bool UpdateTimePointsEnabled, bool ForcedClearTimePointsEnabled, double DPI)
		{
			if (session == null) return;

			if (Pars == null) return;
			if (((DashboardConfigParametersBase)Pars).Layout.TimeLinePar == null) return;

			bool variableTotalSamplesMode = (session.Parameters.Inputing || (session.Parameters.TotalCollapsedSampleCountMax == 0));

			((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.VariableTotalSamplesMode = variableTotalSamplesMode;
			((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.DPI = DPI;

			// TotalSeconds...
			double TotalSeconds = 0;
			// Sweep and factor apertures compute the total the same way; any other aperture mode
			// leaves TotalSeconds at 0.
			if (((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.ActiveAperture.Mode.IsSweep())
			{
				if (variableTotalSamplesMode)
				{
					TotalSeconds = ((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.TotalSeconds; // Смысл: Если ведется ввод сигнала и задано время TotalSeconds - то просто использовать его, иначе распознать закрытие и перерасчитать из самого сигнала...
					// Fallback when the configured total is 0: the aperture's own length. Example:
					// TotalSeconds 0 with a 30 s aperture gives 30.
					if ((TotalSeconds == 0) && (((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.ActiveAperture.Seconds != 0))
						TotalSeconds = ((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.ActiveAperture.Seconds;
				}
				else
				{
					// A closed recording takes its total from the largest collapsed sample count,
					// converted from ticks to seconds.
					long count = session.Parameters.TotalCollapsedSampleCountMax;
					TotalSeconds = session.Parameters.TicksToSeconds(count);
				}
			}
			else if (((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.ActiveAperture.Mode.IsFactor())
			{
				if (variableTotalSamplesMode)
				{
					TotalSeconds = ((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.TotalSeconds; // Смысл: Если ведется ввод сигнала и задано время TotalSeconds - то просто использовать его, иначе распознать закрытие и перерасчитать из самого сигнала...
					if ((TotalSeconds == 0) && (((DashboardConfigParametersBase) Pars).Layout.TimeLinePar.ActiveAperture.Seconds != 0))
						TotalSeconds = ((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.ActiveAperture.Seconds;
				}
				else
				{
					long count = session.Parameters.TotalCollapsedSampleCountMax;
					TotalSeconds = session.Parameters.TicksToSeconds(count);
				}
			}
			((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.SetTotalSeconds(TotalSeconds, false);
			// ... TotalSeconds

			if (UpdateTimePointsEnabled)
			{
				// The point list is always handed to Pars. The draw-data cache is cleared only
				// when the points changed or the caller forces it; otherwise cached layouts would
				// still show the old points.
				bool changed = session.UpdateTimePoints();
				Pars.SetTimePointList(session.Depository.TimePointList);
				if (changed || ForcedClearTimePointsEnabled)
					Pars.ClearTimePointDrawDataList();
			}
		}
		#endregion

		#region GetTimeData...
		/// <summary>
		/// Time-point layouts are cached in Pars, keyed by layout mode, virtual-area width, right
		/// edge and start tick; only a cache miss computes them through TimeLineCalculator and
		/// stores the result. Example: scrolling changes StartTick, so each new position is
		/// computed once and reused on return until the cache is cleared.
		/// </summary>
		public List<TimeDrawPoint> GetTimeData(DashScrollerWithFillers scroller, long StartTick, int LeftEdge, int RightEdge, int XOffset, TimeLineLayoutMode LayoutMode, GetStringWidth GetWidth)
		{
			int layoutMode = (int)LayoutMode;
			int posVirtArea = scroller.GetVirtualArea().Rect.Width;
			long startTick = StartTick;

			if (((DashboardConfigParametersBase)Pars).Layout.TimeLinePar == null)
				return null;

			List<TimeDrawPoint> list = Pars.GetTimePointDrawDataList(layoutMode, posVirtArea, RightEdge, startTick);

			if (list == null)
			{
				bool AbsoluteTimeMode = ((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.AbsoluteTimeMode;

				long totalSamples = GetTotalSampleCount(BoundSession);

				list = TimeLineCalculator.GetTimePointData(BoundSession,
					startTick, totalSamples, LeftEdge, RightEdge, posVirtArea, XOffset,
					LayoutMode, GetWidth, AbsoluteTimeMode);

				Pars.AddTimePointDrawData(layoutMode, posVirtArea, RightEdge, startTick, list);
			}

			return list;
		}

		/// <summary>
		/// A nonzero TotalSamplesMaxOverride wins. Otherwise, while inputting or with no collapsed
		/// count, the result is the time line's TotalSeconds converted to ticks; else it is the
		/// session's largest collapsed sample count.
		/// </summary>
		public override long GetTotalSampleCount(ObsaNor.Session session)
		{
			long total = 0;
			if (Pars.TotalSamplesMaxOverride == 0)
			{
				if (session.Parameters.Inputing || (session.Parameters.TotalCollapsedSampleCountMax == 0))
					total = session.Parameters.SecondsToTicks(((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.TotalSeconds);
				else
					total = session.Parameters.TotalCollapsedSampleCountMax;
			}
			else
				total = Pars.TotalSamplesMaxOverride;
			return total;
		}

		/// <summary>
		/// Error is returned only where no session or no time-line parameters exist.
		/// </summary>
		public enum CheckTimeParametersResult { NothingChanged = 0, TotalChanged = 2, Error = 9,
			// a grown total changes every trend slot's area: the window lays them out anew
			BroadcastRequired = TotalChanged }

		/// <summary>
		/// While input runs past the current total, grows the total in whole steps of
		/// InputTotalSeconsInc so the time line stays ahead of Tick. It then updates the
		/// variable-sample parameters and each slot's virtual area and, if asked, drops the time
		/// points and their draw cache. TotalChanged tells the caller to lay the slots out again.
		/// </summary>
		public CheckTimeParametersResult CheckTimeParameters(bool UpdateTimePointsEnabled, long Tick)
		{
			ObsaNor.Session session = BoundSession;
			if (session == null)
				return CheckTimeParametersResult.Error;

			CheckTimeParametersResult result = CheckTimeParametersResult.NothingChanged;

			long total = GetTotalSampleCount(session);

			// Only a Tick beyond the total grows it; PageInputSecondsLimit follows Tick itself.
			if (Tick > total)
			{
				((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.PageInputSecondsLimit = session.Parameters.TicksToSeconds(Tick);

				long inc = session.Parameters.SecondsToTicks(((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.InputTotalSeconsInc);

				// The division is between longs, so it truncates before FloorDown, and the +1
				// makes the new total exceed Tick. Example: total 1000, Tick 1250 and inc 100 give
				// 250/100 + 1 = 3 steps, a delta of 300 and a total of 1300; Tick 1200 also gives
				// 1300.
				long delta = (CommonProc.FloorDown((double) (((Tick - total)) / inc)) + 1) * inc;

				total += delta;

				result = CheckTimeParametersResult.TotalChanged;
			}

			if (Pars == null)
				return CheckTimeParametersResult.Error;

			if (((DashboardConfigParametersBase)Pars).Layout.TimeLinePar == null)
				return CheckTimeParametersResult.Error;

			if (result == CheckTimeParametersResult.TotalChanged)
			{
				double totalSeconds = session.Parameters.TicksToSeconds(total);
				((DashboardConfigParametersBase)Pars).Layout.TimeLinePar.UpdateVariableSamplesParameters(totalSeconds);

				if (TrendSlotList != null)
					foreach (DashScrollerTrend trendSlot in TrendSlotList)
						trendSlot.RecalculateVirtualArea();
			}

			if (result == CheckTimeParametersResult.TotalChanged)
			{
				if (UpdateTimePointsEnabled)
				{
					// The time points are set to null rather than recomputed; UpdateTimeParameters
					// with time points enabled sets them again.
					Pars.SetTimePointList(null);
					if (result == CheckTimeParametersResult.TotalChanged)
						Pars.ClearTimePointDrawDataList();
				}
			}

			return result;
		}
		#endregion

		#region Draws...

		#region UpdateAllButtons...
		/// <summary>
		/// Calls the four updaters in this order with the same render flag.
		/// </summary>
		public override void UpdateAllButtons(bool RenderEnabled)
		{
			UpdateSelectionButtons(RenderEnabled);
			UpdateDerModeButtons(RenderEnabled);
			UpdateBodyPosButtons(RenderEnabled);
			UpdateDryIndicator(RenderEnabled);
		}
			#endregion

		#region UpdateDerModeButtons...
		public void UpdateDerModeButtons(bool RenderEnabled = true)
		{
		}
		#endregion

		#region UpdateSelectionButtons...
		/// <summary>
		/// The UNITSEL glyph follows the session's board scroll operation, or None without a
		/// session. changed is set whenever the button exists, so with RefreshEnabled the master
		/// scroll area is re-rendered on every call.
		/// </summary>
		public void UpdateSelectionButtons(bool RefreshEnabled = true)
		{
			bool changed = false;

			DashButton scrollButton = GetSlot("UNITSEL") as DashButton;
			if (scrollButton != null)
			{
				ViewOperationEx op = ViewOperationEx.None;
				if (BoundSession != null)
					op = BoundSession.Parameters.Common_BoardScrollOperation;
				scrollButton.GlyphImage = DashboardBuilder.GetImageForButtonViewOperation(op);

				changed = true;
			}

			if (RefreshEnabled)
			{
				if (changed)
					RenderSlot("MASTERSCROLL", DashboardUpdateMode.All);
				Refresh();
			}
		}
		#endregion

		#region UpdateBodyPosButtons...
		public void UpdateBodyPosButtons(bool RenderEnabled = true)
		{
		}
		#endregion

		#region UpdateDryIndicator...
		/// <summary>
		/// Chooses the dry-electrode glyph from a state of 0, 1 or 2: 2 gives the full indicator, 1
		/// the light one, and anything else no glyph.
		/// </summary>
		public void UpdateDryIndicator(bool RenderEnabled = true)
		{
			//индикация dry

			bool changed = false;
			DashLabel bioIndicator = GetSlot("DRYIND") as DashLabel;
			if (bioIndicator != null)
			{
				bool visible_old = bioIndicator.Visible;
				int state = 0; //None.
				// Not inputting: only the static flags count, shifted down one step, so Used
				// becomes 1 and Configured becomes 0; any other value passes through, and 255 is
				// caught below. Example: static flags Used show the light glyph offline.
				if (!BoundSession.Parameters.Inputing) { 
					state = (int)BoundSession.Parameters.StaticElectrodesFlags;
					if (state == 2) //Used.
						state = 1; //Configured.
					else if (state == 1) //Configured.
						state = 0; //None.
				}
				else
				{
					// Inputting: active electrodes in use give the full glyph; configured active
					// electrodes give the light one only where the static flags say Used.
					if (BoundSession.Parameters.ActiveElectrodesFlags == ElectrodeHardwareFlags.Used)
						state = 2;
					else if (BoundSession.Parameters.ActiveElectrodesFlags == ElectrodeHardwareFlags.Configured)
					{
						if (BoundSession.Parameters.StaticElectrodesFlags == ElectrodeHardwareFlags.Used)
							state = 1;
						else state = 0;
					}
					else
						state = 0;
				}

				if (state == 255)
					state = 0;
				if (state == 2)
					bioIndicator.GlyphImage = global::Ralvidor.GARLARAView.Properties.Resources.DryIndicator_16;
				else if (state == 1)
					bioIndicator.GlyphImage = global::Ralvidor.GARLARAView.Properties.Resources.DryIndicatorLight_16;
				else
					bioIndicator.GlyphImage = null;

				// Only a change in the label's visibility triggers the master scroll redraw; a new
				// glyph alone does not.
				changed = !(visible_old == bioIndicator.Visible);
			}

			if (RenderEnabled)
			{
				if (changed)
					RenderSlot("MASTERSCROLL", DashboardUpdateMode.All);
			}
		}
		#endregion
		#endregion

		#region UpdateAllCurrentValues...
		public bool UpdateAllCurrentValues(bool Forced, bool RedrawEnabled)
		{
			// The default TrendBaseDataType stands for every slot in the overload that follows.
			return UpdateAllCurrentValues(new TrendKind(default(TrendBaseDataType)), Forced, RedrawEnabled);
		}
		/// <summary>
		/// An invalid scroller counts as an error. An error resets the current value and, where the
		/// reset changed something, is treated as a forced update so the cleared value gets shown.
		/// None returns at once. Redrawing happens only with the info area enabled and
		/// RedrawEnabled set.
		/// </summary>
		public override void UpdateSingleCurrentValue(DashScroller scroller, bool Forced, bool RedrawEnabled)
		{
			CurrentValueRecalculateResult res = CurrentValueRecalculateResult.None;
			if (scroller.IsValid)
				res = scroller.RecalculateCurrentValue(Forced);
			else
				res = CurrentValueRecalculateResult.Error;

			if (res == CurrentValueRecalculateResult.None) return;

			if (res == CurrentValueRecalculateResult.Error)
				if (scroller.ResetCurrentValue())
					res = CurrentValueRecalculateResult.ForcedUpdated;
				else
					return;

			if ((res == CurrentValueRecalculateResult.Updated || res == CurrentValueRecalculateResult.ForcedUpdated))
				if (((DashboardConfigParametersBase)Pars).Layout.InfoAreaEnabled)
					if (RedrawEnabled)
						scroller.RedrawCurrentInfoValue(Forced);
		}
		#endregion

		#region Публикуемость... Работа через интерфейс IPublishable...

		#region IsPublishEnabled...
		/// <summary>
		/// Every publish target is accepted.
		/// </summary>
		public bool IsPublishEnabled(PublishTarget Target)
		{
			return true;
		}
		#endregion

		#region GetRTFTitles...
		/// <summary>
		/// Builds the report caption, the visible time interval of the TIMELINE scroller, and the
		/// amplitude scale from the value ruler of the selected or first trend.
		/// </summary>
		public RTFTitles GetRTFTitles()
		{
			RTFTitles rtf = new RTFTitles();

			rtf.Caption = GetResourceString("Trends_Report_Title");

			DashSlot timeSlot = GetSlot("TIMELINE");
			// Starts from reset bounds, which are replaced by the scroller's dual bounds only
			// where TIMELINE has a main filler.
			ScrollPositionBoundsDual scrollerBounds = new ScrollPositionBoundsDual();
			scrollerBounds.Reset();
			DashScrollerWithFillers scroller = timeSlot as DashScrollerWithFillers;
			if (scroller != null)
				if (scroller.MainFiller != null)
					scrollerBounds = scroller.GetPositionBoundsDual();
			if (scrollerBounds != null)
			{
				rtf.Label_Position_Calc = true;

				long key = 0;
				long AbsoluteBeginPosition = 0;
				long AbsoluteEndPosition = 0;
				long EpochIdx = 0;

				// Despite its name, this holds the total sample count from GetTotalSampleCount, so
				// each key below is a tick position. Example: Begin 250 and Overall 1000 with
				// 40000 samples give key 10000.
				double TotalSeconds = GetTotalSampleCount(BoundSession);

				key = (long)(scrollerBounds.Begin * TotalSeconds / scrollerBounds.Overall);
				// Each key is mapped through the collapsed probe that holds it to an absolute tick
				// position in the session.
				Occurrence occurrence_1 = BoundSession.Depository.GetCurrentProbeForCollapsed(key, false);
				BoundSession.RetrieveCurrentOffsets(occurrence_1, key, out AbsoluteBeginPosition, out EpochIdx);

				key = (long)(scrollerBounds.End * TotalSeconds / scrollerBounds.Overall);
				Occurrence occurrence_2 = BoundSession.Depository.GetCurrentProbeForCollapsed(key, false);
				BoundSession.RetrieveCurrentOffsets(occurrence_2, key, out AbsoluteEndPosition, out EpochIdx);

				ShowTimeOptions ShowOpts = ShowTimeOptions.Round | ShowTimeOptions.Round2Sec | ShowTimeOptions.Milliseconds;

				StringBuilder sb = new StringBuilder();

				double? t1 = BoundSession.Parameters.TicksToSeconds(AbsoluteBeginPosition);
				double? t2 = BoundSession.Parameters.TicksToSeconds(AbsoluteEndPosition);

				long TicksDuration = AbsoluteEndPosition - AbsoluteBeginPosition;
				double SecondsDuration = BoundSession.Parameters.TicksToSeconds(TicksDuration);
				// A nonzero duration leads with its length and puts the interval in parentheses; a
				// zero duration shows the interval alone.
				if (SecondsDuration != 0)
				{
					sb.Append(String.Format("{0}", CommonProc.ShowTimeOffset(SecondsDuration, ShowOpts, ShowTimeMode.AbsoluteMode)));

					string sIntervals = CommonProc.ShowTimeInterval(t1, t2, true, false, ref ShowOpts, false);
					sb.Append(String.Format(" ({0})", sIntervals));
				}
				else
				{
					string sIntervals = CommonProc.ShowTimeInterval(t1, t2, true, false, ref ShowOpts, false);
					sb.Append(String.Format("{0}", sIntervals));
				}

				rtf.Interval = sb.ToString();
			}

			// An empty caption from the ruler leaves the amplitude label off.
			string sAmplitudeScale = prim_VLabel.GetCaption();
			if (!String.IsNullOrEmpty(sAmplitudeScale))
			{
				rtf.Label_Amplitude_Calc = true;
				rtf.AmplitudeScale = sAmplitudeScale;
			}
			return rtf;
		}
		#endregion

		#region PublishTo
		/// <summary>
		/// Default format means WinForms GDI. The board is rendered in publishing mode first, so
		/// PublishTo_ works from fresh drawing. The finally block restores IsPublishing and the
		/// slider draw mode even on failure, and any exception ends in PublishDataFormat.None.
		/// </summary>
		public PublishDataFormat PublishTo(PublishDump Dump)
		{
			PublishDataFormat dataFormat = Dump.DataFormat;

			if (dataFormat == PublishDataFormat.Default)
			{
				dataFormat = PublishDataFormat.WinForms_GDI;
			}

			ScrollSliderDrawMode prevSliderDrawMode = Pars.SliderDrawMode;
			try
			{
				Pars.IsPublishing = true;

				Render(DashboardUpdateMode.All);

				return PublishTo_(Dump, dataFormat);
			}
			catch (Exception)
			{
			}
			finally
			{
				Pars.IsPublishing = false;
				Pars.SliderDrawMode = prevSliderDrawMode;
			}
			return PublishDataFormat.None;
		}
		#endregion
		#region GetPicturePresentation...
		/// <summary>
		/// Modes that need a trend link draw that one trend; other modes hand out the board's
		/// shadow bitmap by reference and leave Bmp unchanged where there is none.
		/// </summary>
		public void GetPicturePresentation(PublishDump Dump, TrendRequestMode Mode, ref Bitmap Bmp, bool ExtraTimeLineEnabled)
		{
			if (Mode.TrendLinkRequired())
			{
				ITrendLink tlink = GetTrendLink(Mode);
				GetPicturePresentation(Dump, tlink, ref Bmp, ExtraTimeLineEnabled);
			}
			else
			{
				Bitmap whole = bitmapAreaShadow;
				if (whole != null) Bmp = whole;
			}
		}
		#endregion

		#region GetTimeLineExtent...
		/// <summary>
		/// Height of the extra time-line strip added under a published trend picture.
		/// </summary>
		private int GetTimeLineExtent()
		{
			return Pars.GetScaledPixels(18);
		}
		#endregion

		#region GetPicturePresentation...
		/// <summary>
		/// Draws one trend slot into a new white bitmap of its whole area, plus the time-line strip
		/// when ExtraTimeLineEnabled. The slot is moved to the origin for drawing and moved back,
		/// and the finally block restores the filler's layout mode, the clipping and the time-point
		/// draw data, so the on-screen board is left as it was.
		/// </summary>
		public void GetPicturePresentation(PublishDump Dump, ITrendLink tlink, ref Bitmap Bmp, bool ExtraTimeLineEnabled)
		{
			if (tlink == null) return;

			DashScrollerTrend trendSlot = GetTrendSlot(tlink.Layout.InstanceID);
			if (trendSlot == null) return;

			// The time filler's mode is saved so the finally block can restore it after
			// SpreadInBox is cleared.
			TimeLineLayoutMode timeLineIntervMode = TimeLineLayoutMode.ValuesMandatory;
			FillerTimeLine timeFiller = null;
			// A link whose slot is not found returns above, before this loop.
			foreach (Filler filler in trendSlot.Fillers)
			{
				timeFiller = filler as FillerTimeLine;
				if (timeFiller != null)
				{
					timeLineIntervMode = timeFiller.LayoutMode;
					break;
				}
			}

			int timeLineExtent = 0;
			if (ExtraTimeLineEnabled)
				timeLineExtent = GetTimeLineExtent();

			if (trendSlot != null)
			{
				// Example: a slot of 600 by 120 with the extra strip, where GetScaledPixels
				// returns 18, gives a bitmap of 600 by 138.
				Size size = new Size(trendSlot.WholeArea.Rect.Width - 0, trendSlot.WholeArea.Rect.Height + timeLineExtent);
				Bitmap newBitmap = new Bitmap(size.Width, size.Height);

				int top0 = trendSlot.WholeArea.Rect.Y;
				int left0 = trendSlot.WholeArea.Rect.X;

				// Clipping is switched off so the whole slot lands in the bitmap; the finally
				// block restores it.
				bool prev = Clipping;
				try
				{
					Clipping = false;

					using (Graphics backGraphics = Graphics.FromImage(newBitmap))
					{
						#region Заливка White...
						using (SolidBrush brush = new SolidBrush(Color.White))
							backGraphics.FillRectangle(brush, new Rectangle(0, 0, newBitmap.Width, newBitmap.Height));
						#endregion

						// Shifts the slot so its top-left lands at (0, 0) of the bitmap; the
						// matching shift back is in the finally block.
						trendSlot.OffsetArea(-left0, -top0);
						// Cached time-point layouts are dropped before drawing, so labels are laid
						// out for the shifted slot instead of being taken from the on-screen
						// cache; the same clear in the finally block keeps the shifted layouts out
						// of later screen drawing.
						Pars.ClearTimePointDrawData(0);
						if (timeFiller != null)
							timeFiller.LayoutMode &= ~TimeLineLayoutMode.SpreadInBox; // П.9.3.5.1 ТЗ Dashboard (Растягивать надписи мет. сечений на всю область прорисовки).
							// This render runs whether or not a time filler exists; only clearing
							// the flag above depends on one.
							RenderSlot__(backGraphics, trendSlot, DashboardUpdateMode.ForcedAll);

						DashArea internArea = trendSlot.GetInternalArea();
						DashArea virtualArea = trendSlot.GetVirtualArea();
						Rectangle timeLineCaptureRect = new Rectangle(internArea.Rect.Left, trendSlot.WholeArea.Rect.Top, virtualArea.Rect.Width, timeLineExtent);
						if (ExtraTimeLineEnabled)
						{
							// Moves the origin to the internal area's left edge and the slot's
							// bottom row, so the strip is drawn directly under the slot.
							backGraphics.TranslateTransform(timeLineCaptureRect.Left, timeLineCaptureRect.Top + trendSlot.WholeArea.Rect.Height - 1);
							// The strip always shows centred points with labels, whatever the
							// filler's own mode.
							TimeLineLayoutMode iLayoutMode = TimeLineLayoutMode.CenterPoints | TimeLineLayoutMode.Labels; 
							if (timeFiller != null)
							{
								Rectangle r = new Rectangle(0, 0, timeLineCaptureRect.Width, timeLineCaptureRect.Height);
								timeFiller.RenderTimePoints(backGraphics, r, iLayoutMode);
							}
						}
					}
				}
				finally
				{
					Clipping = prev;
					if (timeFiller != null)
						timeFiller.LayoutMode = timeLineIntervMode;
					trendSlot.OffsetArea(left0, top0);
					Pars.ClearTimePointDrawData(0);
				}

				if (newBitmap != null)
					Bmp = newBitmap;
			}
		}
		#endregion

		#region GetTextPresentation...
		/// <summary>
		/// Only modes that need a trend link produce text; the rest return null.
		/// </summary>
		public StringBuilder GetTextPresentation(PublishDump Dump, TrendRequestMode Mode)
		{
			if (Mode.TrendLinkRequired())
			{
				ITrendLink tlink = GetTrendLink(Mode);
				return GetTextPresentation(Dump, tlink);
			}
			return null;
		}
		#endregion

		#region Методы IPublishable...

		#region PreProcess...
		void IPublishable.PreProcess(PublishDump Dump)
		{
		}
		#endregion

		#region PostProcess...
		void IPublishable.PostProcess()
		{
			// After publishing, forces a full redraw so the screen shows the normal drawing again.
			Render(DashboardUpdateMode.ForcedAll | DashboardUpdateMode.Force);
		}
		#endregion

		#region GetPublishParametersType...
		PublishParametersType IPublishable.GetPublishParametersType()
		{
			return PublishParametersType.WholeArrange;
		}
		#endregion

		#endregion
		#endregion

		#region События контейнера...

		#region UpdateToolTipText... Отображение Текста в слоте наведения...
		/// <summary>
		/// Trend slots use their layout title as the tooltip title; every scroller shows its
		/// current-value text.
		/// </summary>
		protected override void UpdateToolTipText(DashScroller scroller, ref string _toolTipText, ref string _title)
		{
			_toolTipText = null;
			_title = null;
			DashScrollerTrend trendSlot = scroller as DashScrollerTrend;
			if (trendSlot != null)
			{
				_title = trendSlot.Layout.GetSlotTitle();

				TrendKind Kind = trendSlot.Layout.Kind;
				_toolTipText = scroller.CurrentValueToolTipText;
			}
			else
			{
				_toolTipText = scroller.CurrentValueToolTipText;
			}
		}
		#endregion

		/// <summary>
		/// A slot's own ToolTipText wins; otherwise the text is chosen by global type and, for
		/// custom buttons, by slot name. The names are tested one after another, so a later match
		/// would overwrite an earlier one.
		/// </summary>
		protected override string GetStaticSlotToolTipText(DashSlot slot)
		{
			if (slot.ToolTipText != null)
				return slot.ToolTipText;

			string toolTipText = null;

			switch (slot.GlobalType)
			{
				case SlotGlobalType.ButtonCustom:
					// The previous-step tip follows the session's board scroll operation;
					// operations not listed leave the text null.
					if (slot.Name == "UNITLEFT")
						if (BoundSession != null)
							switch (BoundSession.Parameters.Common_BoardScrollOperation)
							{
								case ViewOperationEx.Page: toolTipText = GetResourceString("Menu_ScrollMovePrevPage_Tip"); break;
								case ViewOperationEx.Second: toolTipText = GetResourceString("Menu_ScrollMovePrevSecond_Tip"); break;
								case ViewOperationEx.Delta: toolTipText = GetResourceString("Menu_ScrollMovePrevDelta_Tip"); break;
								case ViewOperationEx.Probe: toolTipText = GetResourceString("Menu_ScrollMovePrevProbe_Tip"); break;
								case ViewOperationEx.UserLabel: toolTipText = GetResourceString("Menu_ScrollMovePrevUserLabel_Tip"); break;
								case ViewOperationEx.StimLabel: toolTipText = GetResourceString("Menu_ScrollMovePrevStimLabel_Tip"); break;
								case ViewOperationEx.Artifact: toolTipText = GetResourceString("Menu_ScrollMovePrevArtifact_Tip"); break;
								case ViewOperationEx.Epoch: toolTipText = GetResourceString("Menu_ScrollMovePrevEpoch_Tip"); break;
								case ViewOperationEx.UserEvent: toolTipText = GetResourceString("Menu_ScrollMovePrevUserEvent_Tip"); break;
								case ViewOperationEx.Spikes: toolTipText = GetResourceString("Menu_ScrollMovePrevSpike_Tip"); break;
								case ViewOperationEx.WithoutArtifacts:
								case ViewOperationEx.WithArtifacts:
								case ViewOperationEx.TestOccurrence: toolTipText = "_Move to previous test occurrence"; break;
								case ViewOperationEx.FastScroll:
								case ViewOperationEx.MaxScroll: toolTipText = GetResourceString("Menu_ScrollLeft_Tip"); break;
							}
					if (slot.Name == "UNITRIGHT")
						if (BoundSession != null)
							switch (BoundSession.Parameters.Common_BoardScrollOperation)
							{
								case ViewOperationEx.Page: toolTipText = GetResourceString("Menu_ScrollMoveNextPage_Tip"); break;
								case ViewOperationEx.Second: toolTipText = GetResourceString("Menu_ScrollMoveNextSecond_Tip"); break;
								case ViewOperationEx.Delta: toolTipText = GetResourceString("Menu_ScrollMoveNextDelta_Tip"); break;
								case ViewOperationEx.Probe: toolTipText = GetResourceString("Menu_ScrollMoveNextProbe_Tip"); break;
								case ViewOperationEx.UserLabel: toolTipText = GetResourceString("Menu_ScrollMoveNextUserLabel_Tip"); break;
								case ViewOperationEx.StimLabel: toolTipText = GetResourceString("Menu_ScrollMoveNextStimLabel_Tip"); break;
								case ViewOperationEx.Artifact: toolTipText = GetResourceString("Menu_ScrollMoveNextArtifact_Tip"); break;
								case ViewOperationEx.Epoch: toolTipText = GetResourceString("Menu_ScrollMoveNextEpoch_Tip"); break;
								case ViewOperationEx.UserEvent: toolTipText = GetResourceString("Menu_ScrollMoveNextUserEvent_Tip"); break;
								case ViewOperationEx.Spikes: toolTipText = GetResourceString("Menu_ScrollMoveNextSpike_Tip"); break;
								case ViewOperationEx.WithoutArtifacts:
								case ViewOperationEx.WithArtifacts:
								case ViewOperationEx.TestOccurrence: toolTipText = "_Move to next test occurrence"; break;
								case ViewOperationEx.FastScroll:
								case ViewOperationEx.MaxScroll: toolTipText = GetResourceString("Menu_ScrollRight_Tip"); break;
							}
					// UNITSEL shows a general line, then the current step mode on a second line.
					if (slot.Name == "UNITSEL")
						if (BoundSession != null)
						{
							toolTipText = GetResourceString("Menu_ScrollMoveSelect_Tip");

							string strMode = "";
							switch (BoundSession.Parameters.Common_BoardScrollOperation)
							{
								case ViewOperationEx.Page: strMode = GetResourceString("Menu_ScrollMoveByScreens"); break;
								case ViewOperationEx.Second: strMode = GetResourceString("Menu_ScrollMoveBySeconds"); break;
								case ViewOperationEx.Delta: strMode = GetResourceString("Menu_ScrollMoveByDelta"); break;

								case ViewOperationEx.Probe: strMode = GetResourceString("Menu_ScrollMoveByProbes"); break;
								case ViewOperationEx.UserLabel: strMode = GetResourceString("Menu_ScrollMoveByUserLabels"); break;
								case ViewOperationEx.StimLabel: strMode = GetResourceString("Menu_ScrollMoveByStimLabels"); break;
								case ViewOperationEx.Artifact: strMode = GetResourceString("Menu_ScrollMoveByArtifacts"); break;
								case ViewOperationEx.Epoch: strMode = GetResourceString("Menu_ScrollMoveByEpochs"); break;
								case ViewOperationEx.UserEvent: strMode = GetResourceString("Menu_ScrollMoveByUserEvents"); break;
								case ViewOperationEx.Spikes: strMode = GetResourceString("Menu_ScrollMoveBySpikes"); break;

								case ViewOperationEx.WithoutArtifacts:
								case ViewOperationEx.WithArtifacts:
								case ViewOperationEx.TestOccurrence: strMode = "_Occcurrence"; break;

								case ViewOperationEx.FastScroll: strMode = GetResourceString("Menu_ScrollFastScroll"); break;
								case ViewOperationEx.MaxScroll: strMode = GetResourceString("Menu_ScrollMaxScroll"); break;

							}
							// The mode name is inserted into the resource's format string;
							// operations not listed leave it empty.
							strMode = String.Format(GetResourceString("Menu_ScrollMoveMode_Tip"), strMode);
							toolTipText = String.Format("{0}\n{1}", toolTipText, strMode);
						}
					if (slot.Name == "DERMODESEL")
					{
						toolTipText = GetResourceString("Menu_DerMode_ButtonSelect_Tip");

						// With no info mode, break leaves the switch with only the first line;
						// otherwise the active modes are joined with commas into the second line.
						// Example: DC together with Impedance gives both names, separated by a
						// comma.
						DerivationPanelInfoValueMode mode = BoundSession.GetComplexDerPanelInfoValueMode();
						if (mode == DerivationPanelInfoValueMode.None) break;
						string strMode = "";
						if ((mode & DerivationPanelInfoValueMode.DC) > 0)
						{
							if (!string.IsNullOrEmpty(strMode)) strMode += ", ";
							strMode += GetResourceString("Menu_DerMode_ButtonDC") + " ";
						}
						if ((mode & DerivationPanelInfoValueMode.Impedance) > 0)
						{
							if (!string.IsNullOrEmpty(strMode)) strMode += ", ";
							strMode += GetResourceString("Menu_DerMode_ButtonImp") + " ";
						}
						if ((mode & DerivationPanelInfoValueMode.PulseOxymetry) > 0)
						{
							if (!string.IsNullOrEmpty(strMode)) strMode += ", ";
							strMode += GetResourceString("Menu_DerMode_ButtonPulseOxy");
						}
						strMode = String.Format(GetResourceString("Menu_DerMode_ButtonSelectMode_Tip"), strMode);
						toolTipText = String.Format("{0}\n{1}", toolTipText, strMode);
					}
					// The active text appears only while inputting with active electrodes in use;
					// every other case gets the configured text.
					if (slot.Name == "DRYIND")
					{
						if (this.BoundSession.Parameters.Inputing && this.BoundSession.Parameters.ActiveElectrodesFlags == ElectrodeHardwareFlags.Used)
							toolTipText = GetResourceString("Menu_DryMode_Active_Tip");
						else
							toolTipText = GetResourceString("Menu_DryMode_Configured_Tip");
					}
					if (slot.Name == "RECALC")
					{
						// RECALC's tip differs between inputting and viewing.
						if (BoundSession.Parameters.Inputing)
							toolTipText = GetResourceString("Menu_Trends_button_Recalculate_Input_Tip");
						else
							toolTipText = GetResourceString("Menu_Trends_button_Recalculate_View_Tip");
					}
					break;

				case SlotGlobalType.ButtonSelect:
					{
						// The select button's parent trend slot supplies the title named in the
						// tip.
						DashScrollerTrend trendSlot = slot.ParentSlot as DashScrollerTrend;
						if (trendSlot != null)
						{
							toolTipText = String.Format(GetResourceString("Menu_TrendSelect_Tip"), trendSlot.Layout.GetSlotTitle());
						}
					}
					break;

				default:
					#region Для отладки...
					// Other slot types get a debug text naming the slot; custom and master
					// scrollers get no static tip.
					if (slot.GlobalType != SlotGlobalType.ScrollCustom && 
						slot.GlobalType != SlotGlobalType.ScrollMaster)
						toolTipText = "STATIC TIP FOR " + slot.ToString();
					#endregion
					break;
			}

			return toolTipText;
		}
		#endregion

		#region LinkDataToTrend_Core...
		/// <summary>
		/// Binds one trend slot to its data: the session's occurrence for the occurrence kinds,
		/// else the session's value bank that suits the slot (kind, channels and, where the kind
		/// shows bands, bands), stamped with MarkTag. The slot's error state follows what was
		/// found; ForcedTransfomEnabled transforms the bank's values again.
		/// </summary>
		void LinkDataToTrend_Core(DashScrollerTrend trendSlot, int MarkTag, bool ForcedTransfomEnabled, bool UpdateCurrentValuesEnabled)
		{
			ObsaNor.Session session = BoundSession;
			if (session == null || trendSlot == null) return;
			TrendSlotLayout layout = trendSlot.Layout;
			bool inputMode = session.Parameters.Inputing;

			// A failed check unlinks any bank and marks all fillers frustrated, and returns before
			// the slot is queued for a clustered-data update.
			if (!CheckGlobalState(session, trendSlot))
			{
				trendSlot.AssignDataBank(null, MarkTag);
				trendSlot.SetState(DashFillersState.FullyFrustrated);
				return;
			}

			Type occurrenceFiller = null;
			GlobalOccurrenceType occType = GlobalOccurrenceType.Unknown;
			// Occurrence kinds pick the filler type and the occurrence family; every other kind
			// leaves occurrenceFiller null and takes the bank path.
			switch (layout.Kind.BaseType)
			{
				case TrendBaseDataType.Spikes:
				case TrendBaseDataType.SpikeDetection:
					occurrenceFiller = typeof(FillerSpikes); occType = GlobalOccurrenceType.Spikes; break;
				case TrendBaseDataType.HGM:
				case TrendBaseDataType.SleepStages:
					occurrenceFiller = typeof(FillerSleepStages); occType = GlobalOccurrenceType.SleepStage; break;
				// The calculated sleep stages stand in the session's Artifact occurrence, as the
				// trend manager writes and clears them.
				case TrendBaseDataType.StagesOfSleep:
					occurrenceFiller = typeof(FillerSleepStages); occType = GlobalOccurrenceType.Artifact; break;
			}

			if (occurrenceFiller != null)
			{
				// No occurrence is created here; a missing one is passed on as null, and
				// UpdateError sets the slot's state from it.
				GraphicOccurrence occurrence = GetUniqueOccurrence(trendSlot, occType, false);
				SetOccurrence(trendSlot, occurrenceFiller, occurrence);
				trendSlot.UpdateError(occurrence, inputMode);
			}
			else
			{
				DataBankGeneric bank = null;
				if (session.Banks != null)
					bank = session.Banks.GetCompatibleDataBank(layout, layout.KindPars.RequiresBands) as DataBankGeneric;
				// The bank, even a null one, is assigned with this pass's tag, and UpdateError
				// derives the slot's state from it.
				trendSlot.AssignDataBank(bank, MarkTag);
				trendSlot.UpdateError(bank, inputMode);
				if (bank != null && ForcedTransfomEnabled)
				{
					// ForcedTransfomEnabled re-runs the transform over the whole sample total, and
					// only for DataBankTracedElements banks.
					DataBankTracedElements traced = bank as DataBankTracedElements;
					if (traced != null)
					{
						TrendErrorState state = traced.TransformValues(layout, GetTotalSampleCount(session), session);
						// Banks that have no transform of their own keep the state found above.
						if (state != TrendErrorState.WrongPrerequisite)
							layout.ErrorState = state;
					}
				}
				// A bank that was found clears the slot's pending primary-recalculation flag.
				if (bank != null)
					layout.PrimaryRecalculation = false;
			}

			// Any BodyPos slot sets the flag; LinkDataToTrends(bool) resets it before its loop.
			if (layout.Kind.BaseType == TrendBaseDataType.BodyPos)
				BodyPosDataRequired = true;

			// Queues the fillers to fetch clustered data again; the current value is then forced
			// without a redraw.
			trendSlot.SetState(DashFillersState.NeedUpdateClusteredData);
			if (UpdateCurrentValuesEnabled)
				UpdateSingleCurrentValue(trendSlot, true, false);
		}

		/// <summary>Links again the slots that show occurrences of the type (spikes, sleep stages) after one of them changed.</summary>
		public void LinkDataToTrends(GlobalOccurrenceType OccType, bool UpdateCurrentValuesEnabled)
		{
			// This kind-to-occurrence mapping repeats the switch in LinkDataToTrend_Core; a kind
			// added there must be added here too, or changes to its occurrence will not relink it.
			if (TrendSlotList == null) return;
			foreach (DashScrollerTrend trendSlot in TrendSlotList)
			{
				GlobalOccurrenceType slotType = GlobalOccurrenceType.Unknown;
				switch (trendSlot.Layout.Kind.BaseType)
				{
					case TrendBaseDataType.Spikes:
					case TrendBaseDataType.SpikeDetection: slotType = GlobalOccurrenceType.Spikes; break;
					case TrendBaseDataType.HGM:
					case TrendBaseDataType.SleepStages: slotType = GlobalOccurrenceType.SleepStage; break;
					case TrendBaseDataType.StagesOfSleep: slotType = GlobalOccurrenceType.Artifact; break;
				}
				if (slotType == OccType)
					LinkDataToTrend_Core(trendSlot, 0, false, UpdateCurrentValuesEnabled);
			}
		}

		/// <summary>
		/// Relinks only the slots of the kind, with tag 0, so no unused banks are removed.
		/// </summary>
		public void LinkDataToTrends(TrendKind Kind, bool ForceTransformEnabled, bool UpdateCurrentValuesEnabled)
		{
			if (TrendSlotList == null) return;
			foreach (DashScrollerTrend trendSlot in TrendSlotList)
				if (trendSlot.Layout.Kind.TheSameAs(Kind))
					LinkDataToTrend_Core(trendSlot, 0, ForceTransformEnabled, UpdateCurrentValuesEnabled);
		}
		#endregion

		#region SetIntialChannel...
		/// <summary>
		/// A trend slot whose kind needs a channel takes the channel the user chose; where the
		/// user gave none (automatic channel), the first channel of the session's view.
		/// </summary>
		public void SetIntialChannel(TrendSlotLayout SlotLayout)
		{
			// A null layout, or a kind without channels, is left alone. A user's primary choice is
			// copied together with its secondary, even where that secondary is Undefined.
			if (SlotLayout == null || !SlotLayout.KindPars.RequiresChannel) return;
			if (SlotLayout.UserPrimaryUID != UID.Undefined)
			{
				SlotLayout.ActivePrimaryUID = SlotLayout.UserPrimaryUID;
				SlotLayout.ActiveSecondaryUID = SlotLayout.UserSecondaryUID;
				return;
			}
			if (!AutoSelectChannel) return;
			// With no view channel found, the active channel stays as it was.
			ObsaNor.ViewCompositeChannel channel = GetFirstViewChannel(BoundSession);
			if (channel == null) return;
			SlotLayout.ActivePrimaryUID = channel.UID;
			SlotLayout.ActiveSecondaryUID = channel.REF_UID;
		}

		/// <summary>
		/// Takes the first channel in the view's list that is a ViewCompositeChannel, skipping
		/// other composite channels.
		/// </summary>
		static ObsaNor.ViewCompositeChannel GetFirstViewChannel(ObsaNor.Session session)
		{
			if (session == null || session.ActiveView == null || session.ActiveView.Channels == null) return null;
			foreach (CompositeChannel channel in session.ActiveView.Channels)
				if (channel is ObsaNor.ViewCompositeChannel)
					return (ObsaNor.ViewCompositeChannel)channel;
			return null;
		}
		#endregion

		#region LinkDataToTrendsForAutomatic...
		/// <summary>
		/// After the session's channels changed: the trend slots of the kind (Any for all) that
		/// pick their channel automatically take the view's channel again and are linked anew.
		/// True where a slot's channel changed.
		/// </summary>
		public bool LinkDataToTrendsForAutomatic(TrendKind Kind, ObsaNor.Session session, bool UpdateCurrentValuesEnabled)
		{
			// Works only for the bound session, and skips slots whose user chose a primary
			// channel. The active pair is compared before and after SetIntialChannel, and only
			// slots whose pair moved are linked again, with tag 0.
			if (session == null || session != BoundSession || TrendSlotList == null) return false;
			bool changed = false;
			foreach (DashScrollerTrend trendSlot in TrendSlotList)
			{
				TrendSlotLayout layout = trendSlot.Layout;
				if (Kind.BaseType != TrendBaseDataType.Any && !layout.Kind.TheSameAs(Kind)) continue;
				if (!layout.KindPars.RequiresChannel || layout.UserPrimaryUID != UID.Undefined) continue;
				UID prim = layout.ActivePrimaryUID;
				UID second = layout.ActiveSecondaryUID;
				SetIntialChannel(layout);
				if (layout.ActivePrimaryUID != prim || layout.ActiveSecondaryUID != second)
				{
					LinkDataToTrend_Core(trendSlot, 0, false, UpdateCurrentValuesEnabled);
					changed = true;
				}
			}
			return changed;
		}
		#endregion

		#region UpdateChannelConfigurationHeader...
		/// <summary>The slot's status text names the channel it shows; empty where the montage has none.</summary>
		void UpdateChannelConfigurationHeader(DashScrollerTrend trendSlot, ObsaNor.ViewCompositeChannel channel)
		{
			// Null clears the status text where the channel is absent from the montage.
			trendSlot.StatusText = channel != null ? channel.Name : null;
		}
		#endregion

		#region UpdateAllCurrentValues...
		/// <summary>
		/// Recalculates the current value of every trend slot of the kind; the default kind stands
		/// for all slots. False where there is no slot.
		/// </summary>
		public bool UpdateAllCurrentValues(TrendKind Kind, bool Forced, bool RedrawEnabled)
		{
			if (TrendSlotList == null || TrendSlotList.Count == 0) return false;
			// A null kind, or one whose base type is the default, selects every slot.
			bool all = Kind == null || Kind.BaseType == default(TrendBaseDataType);
			foreach (DashScrollerTrend trendSlot in TrendSlotList)
				if (all || trendSlot.Layout.Kind.TheSameAs(Kind))
					UpdateSingleCurrentValue(trendSlot, Forced, RedrawEnabled);
			return true;
		}
		#endregion

		#region GetErrorString...
		/// <summary>The banner text a slot shows for its error state; null where it shows its trend.</summary>
		public string GetErrorString(TrendSlotLayout Layout)
		{
			string name = null;
			// The five success states give null. Stopped and the data processor's break, discard,
			// incomplete and suppress states share the not-calculated banner. Any unlisted state
			// gets the common error banner.
			switch (Layout.ErrorState)
			{
				case TrendErrorState.None:
				case TrendErrorState.OK:
				case TrendErrorState.NoError:
				case TrendErrorState.NO_ERROR:
				case TrendErrorState.Valid:
					return null;
				case TrendErrorState.RestictedInTrial: name = "Trends_Banner_Restricted"; break;
				case TrendErrorState.UnSecured: name = "Trends_Banner_WaitingData"; break;
				case TrendErrorState.RestrictedOnline: name = "Trends_Banner_NotAvailableInInputMode"; break;
				case TrendErrorState.NoData: name = "Trends_Banner_ValuesNone"; break;
				case TrendErrorState.MontageLack: name = "Trends_Banner_ChannelNotExists"; break;
				case TrendErrorState.CriticalMissingElement: name = "Trends_Banner_MandatoryChannelNotExists"; break;
				case TrendErrorState.WrongPrerequisite: name = "Trends_Banner_ValuesInvalid"; break;
				case TrendErrorState.NoLayout: name = "Trends_Banner_GlobalNoMethod"; break;
				case TrendErrorState.InterpretationDisable: name = "Trends_Banner_OccurrenceInvalid"; break;
				case TrendErrorState.Outdated: name = "Trends_Banner_Recalculate"; break;
				case TrendErrorState.Stopped:
				case TrendErrorState.DataProcessor_BreakedByUser:
				case TrendErrorState.DataProcessor_Discarded:
				case TrendErrorState.DataProcessor_Incompleted:
				case TrendErrorState.DataProcessor_Suppressed: name = "Trends_Banner_NotCalculated"; break;
				default: name = "Trends_Banner_CommonCalculateError"; break;
			}
			return GetResourceString(name);
		}
		#endregion

		#region prim_VLabel...
		/// <summary>
		/// The value ruler of the selected trend slot, else of the first one: its units are the
		/// amplitude scale a publication names. A ruler without scaling where there is no slot.
		/// </summary>
		DashRuler prim_VLabel
		{
			get
			{
				// Falls back to the first slot where none is selected.
				DashScrollerTrend trendSlot = GetSelectedTrendSlot() ?? GetTrendSlot();
				if (trendSlot != null && trendSlot.Children != null)
					foreach (DashSlot slot in trendSlot.Children)
						if (slot is DashRuler)
							return (DashRuler)slot;
				return new DashRuler(this, null);
			}
		}
		#endregion

		#region PublishTo_...
		/// <summary>
		/// A picture form publishes the board's picture: into the RTF file where there is one,
		/// else as the dump's bitmap. Text publishes each trend's values; a text file of its own
		/// (the trend menu's export) the values of the trend the menu was opened on.
		/// </summary>
		PublishDataFormat PublishTo_(PublishDump Dump, PublishDataFormat DataFormat)
		{
			// An external single target always answers with text, and marks NoData where nothing
			// was added.
			if (Dump.Target == PublishTarget.ExternalSingle)
			{
				Dump.AddText(GetTextPresentation(Dump, TrendRequestMode.Single));
				if (!Dump.HasText)
					Dump.ErrorCode = PublishErrorCode.NoData;
				return PublishDataFormat.CF_TEXT;
			}
			switch (DataFormat)
			{
				case PublishDataFormat.WinForms_GDI:
				case PublishDataFormat.CF_BITMAP:
				case PublishDataFormat.PICTURE_SINGLE_INSIDE_TABLE:
					{
						Bitmap whole = null;
						GetPicturePresentation(Dump, TrendRequestMode.All, ref whole, false);
						if (whole == null)
						{
							Dump.ErrorCode = PublishErrorCode.NoGraphicsToPublish;
							return PublishDataFormat.None;
						}
						// The shadow bitmap is larger than the board; only the board's own area is published.
						Rectangle area = Rectangle.Intersect(GetEntireRectangle(), new Rectangle(Point.Empty, whole.Size));
						// The clone is a new bitmap: when written into the RTF it is disposed
						// right after, rotated 90 degrees where the dump asks; otherwise the dump
						// takes it.
						Bitmap bmp = whole.Clone(area, whole.PixelFormat);
						if (Dump.rtf != null)
						{
							using (bmp)
							{
								StringBuilder pict = Dump.rtf.GetPictureText_(bmp, Color.Transparent, Dump.ScaleFactor, Dump.ZoomFactor, Dump.Rotated ? 90 : 0);
								if (pict != null)
									Dump.rtf.WriteString(pict.ToString());
							}
						}
						else
							Dump.Bmp = bmp;
						return PublishDataFormat.CF_BITMAP;
					}
				case PublishDataFormat.CF_TEXT:
					{
						// Each slot's text is appended in list order, including null text from
						// slots without data.
						if (TrendSlotList != null)
							foreach (DashScrollerTrend trendSlot in TrendSlotList)
								Dump.AddText(GetTextPresentation(Dump, trendSlot));
						// With an RTF target, the collected text is written once, after all slots.
						if (Dump.rtf != null && Dump.HasText)
							Dump.rtf.WriteString(Dump.WholeText.ToString(), true);
						return PublishDataFormat.CF_TEXT;
					}
			}
			// Any other format is refused with IllegalDataFormat.
			Dump.ErrorCode = PublishErrorCode.IllegalDataFormat;
			return PublishDataFormat.None;
		}

		/// <summary>The trend's title, then its bank's column titles and values; null where the trend has no data.</summary>
		public StringBuilder GetTextPresentation(PublishDump Dump, ITrendLink tlink)
		{
			DashScrollerTrend trendSlot = GetTrendSlot(tlink);
			if (trendSlot == null || BoundSession == null) return null;
			// The bank is reached through the slot's main filler; a filler that does not expose
			// one yields null.
			IDataBankAccesible access = trendSlot.MainFiller as IDataBankAccesible;
			DataBankGeneric bank = access != null ? access.Bank : null;
			if (bank == null) return null;
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(trendSlot.Layout.GetSlotTitle());
			StringBuilder titles = bank.GetExportTitles(BoundSession);
			if (titles != null)
				sb.AppendLine(titles.ToString());
			sb.AppendLine(bank.GetExportText(BoundSession).ToString());
			return sb;
		}
		#endregion

		#region GetTrendLink...
		/// <summary>
		/// Selection and keyboard modes give the selected slot. Pointer modes give the slot under
		/// the pointer, cast to ITrendLink, which is null where that slot is no trend. Any other
		/// mode gives null.
		/// </summary>
		public ITrendLink GetTrendLink(TrendRequestMode Mode)
		{
			switch (Mode)
			{
				case TrendRequestMode.GetSelected:
				case TrendRequestMode.GetCurrentValueSelected:
				case TrendRequestMode.KeyboardAlt:
				case TrendRequestMode.KeyboardCtrl:
				case TrendRequestMode.KeyboardShift:
					{
						DashScrollerTrend selectedTrendSlot = GetSelectedTrendSlot();
						if (selectedTrendSlot != null)
							return selectedTrendSlot as ITrendLink;
					}
					break;

				case TrendRequestMode.GetPointed:
				case TrendRequestMode.GetCurrentValuePointed:
				case TrendRequestMode.Others:
					{
						if (PointedSlot != null)
							return PointedSlot as ITrendLink;
					}
					break;
			}
			return null;
		}
		#endregion

		#region TrendSupportedOnline...
		/// <summary>
		/// A kind is allowed while inputting only if it is listed as true; the three explicit false
		/// kinds and every unlisted kind are refused, and CheckGlobalState turns that into
		/// RestrictedOnline.
		/// </summary>
		private bool TrendSupportedOnline(TrendKind Kind)
		{
			TrendBaseDataType type = Kind.BaseType;
			switch(type)
			{
				case TrendBaseDataType.RR:
				case TrendBaseDataType.ECHR:
				case TrendBaseDataType.Temperature:
				case TrendBaseDataType.EyeRollOximetry:
				case TrendBaseDataType.RPGSO:
				case TrendBaseDataType.BodyPositionWAK:
				case TrendBaseDataType.DeltaIndex:
				case TrendBaseDataType.Artifacts:
				case TrendBaseDataType.PaddleButtonPresses:
				case TrendBaseDataType.EyeOpening:
				case TrendBaseDataType.RACH:
				case TrendBaseDataType.SPO2:
				case TrendBaseDataType.AnesthesiaIndex:
				case TrendBaseDataType.ADC:
				case TrendBaseDataType.AC_RMS:
				case TrendBaseDataType.CMV:
				case TrendBaseDataType.Ratio_CMV_AC:
				case TrendBaseDataType.Impedance:
				case TrendBaseDataType.SQIndex:
					return true;
				case TrendBaseDataType.BodyPositionWHOLE:
				case TrendBaseDataType.BodyPositionWWOLE:
				case TrendBaseDataType.VariousData:
					return false;
			}
			return false;
		}
		#endregion

		#region RecalculateAllowed(TrendSlotLayout Layout)...
		/// <summary>
		/// Only these error states allow recalculation; restriction, security, online and
		/// data-processor states do not.
		/// </summary>
		public bool RecalculateAllowed(TrendSlotLayout Layout)
		{
			switch (Layout.ErrorState)
			{
				case TrendErrorState.Valid:
				case TrendErrorState.MontageLack:
				case TrendErrorState.NonIDesk:
				case TrendErrorState.Runtime:
				case TrendErrorState.InterpretationDisable:
				case TrendErrorState.NoData:
				case TrendErrorState.Outdated:
					return true;
			}
			return false;
		}
		#endregion
		#endregion
	}
}
