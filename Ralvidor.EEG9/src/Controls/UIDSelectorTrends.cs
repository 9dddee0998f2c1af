/*
 * Shows the channel picker for a trend view and adds two galleries to the base selector: one with
 * the active view's channels and one with average matrices. Setup builds a resource manager from
 * the session, engages an input and marks every electrode-space item with its state. It then
 * stores the trend link and hands an initial selection to the base Setup. PopulateGalleries fills
 * both sources according to the option flags, and it clears a section's visible flag when that
 * section ends up empty. UpdateSelection tries the matrix gallery first, then the view gallery,
 * then the base galleries, and UpdateLayout sizes all four galleries and sets the spacing between
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;
using Ralvidor.EEG9.Managers;

namespace Ralvidor.EEG9.Controls
{
	internal class UIDSelectorTrends: UIDSelector
	{
		const string SchemeCategory = "_SCHEME";
		const string VIEWCategory = "_VIEW";

		private TextDropDownGallery galleryView;
		private TextDropDownGallery galleryMatrix;

		/// <summary>
		/// Display names for the two categories; when null, PopulateGalleries falls back to the
		/// localized strings.
		/// </summary>
		private string SchemeCategoryName;
		private string VIEWCategoryName;

		/// <summary>
		/// Set in Setup from Clone on the session's active view; PopulateGalleries reads its
		/// Channels when building the view section.
		/// </summary>
		private ObsaNor.ViewComposite View = null;
		/// <summary>
		/// While this is null, Allowed rejects every item and PopulateGalleries returns false
		/// without filling anything.
		/// </summary>
		private GARLARAView.Dashboard.ITrendLink tLink = null;

		/// <summary>
		/// Input engaged by PrepareElectrodeSpace; UpdateUIDItemsAttributes does nothing while it
		/// is null.
		/// </summary>
		private ObsaNor.InputComposite MasterInput = null;

		/// <summary>
		/// Bound to galleryView in CreateGalleries and rebuilt through Populate on each
		/// PopulateGalleries call.
		/// </summary>
		BindingList<GalleryValue<ChannelConfigSelectionEx>> ViewGallerySource = new BindingList<GalleryValue<ChannelConfigSelectionEx>>()
		{
			AllowEdit = true, AllowNew = true, AllowRemove = true
		};

		BindingList<GalleryValue<ChannelConfigSelectionEx>> MatrixGallerySource = new BindingList<GalleryValue<ChannelConfigSelectionEx>>()
		{
			AllowEdit = true, AllowNew = true, AllowRemove = true
		};

		public UIDSelectorTrends(Popup p) : base(p) {  }

		//METHODS

		public override void Destroy()
		{
			// Drops the manager and input references, empties both gallery sources, and only then
			// runs the base teardown.
			if (ResMan != null)
			{
				ResMan = null;
			}

			if (MasterInput != null)
			{
				MasterInput = null;
			}
			
			ViewGallerySource.CleanUp(true);
			MatrixGallerySource.CleanUp(true);

			base.Destroy();
		}

		protected override void CreateGalleries()
		{
			// The view and matrix galleries each span two rows of the main table, and they are
			// created before the base galleries.
			galleryView = CreateGallery_();
			InitGallery(galleryView, ViewGallerySource, 0, 0);
			tableLayoutPanelMain.SetRowSpan(galleryView, 2);

			galleryMatrix = CreateGallery_();
			InitGallery(galleryMatrix, MatrixGallerySource, 3, 0);
			tableLayoutPanelMain.SetRowSpan(galleryMatrix, 2);

			base.CreateGalleries();
		}

		protected override bool Allowed(UIDItem item)
		{
			// An item passes only when a trend link exists and its layout supports the item's
			// channel type; the base rules still apply after that.
			if (tLink != null)
			{
				if (!tLink.Layout.KindPars.ChannelTypeSupported(item.uid))
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			return base.Allowed(item);
		}

		protected override bool PopulateGalleries()
		{
			if (tLink == null)
			{
				return false;
			}

			bool ret = base.PopulateGalleries();

			List<ChannelConfigSelectionEx> ViewChannels = new();
			int vCount = 0;

			// View channels are collected only when a cloned view exists and the layout asks for
			// exactly one channel; otherwise the list stays empty.
			if ((options & UIDSelectorOptions.ViewSectionEnabled) > 0)
			{
				if (View != null && View.Channels != null && tLink.Layout.KindPars.ChannelMode == RequiredChannelMode.OneChannel)
				{
					// The AUTO entry, when allowed, is added before the view's own channels so it
					// is listed first.
					if ((options & UIDSelectorOptions.AddAllowed_AUTO) > 0)
					{
						ChannelConfigSelectionEx item = new ChannelConfigSelectionEx(Strings.ChannelMenuDlg_Selector_Auto, UID.UID_CH_AUTO, UID.UID_CH_AUTO);
						ViewChannels.Add(item);
					}

					foreach (ViewCompositeChannel cVi in View.Channels)
					{
						// Skips the SHMB channel, channels whose referent is an average referent,
						// invalid joints and channel types the trend cannot show.
						if (cVi.UID != UID.UID_CH_SHMB && !cVi.REF_UID.IsAverageReferent() && cVi.JointType.IsValid()
							&& tLink.Layout.KindPars.ChannelTypeSupported(cVi.UID))
						{
							ViewChannels.Add(new ChannelConfigSelectionEx(cVi));
						}
					}
				}

				// With no channels, the source is cleared and the visible flag is dropped unless
				// KeepEmpty is set, so the section is reported hidden to layout.
				if (ViewChannels.Count == 0)
				{
					ViewGallerySource.Clear();
					if ((options & UIDSelectorOptions.ViewSectionKeepEmpty) == 0)
					{
						options &= ~UIDSelectorOptions.ViewSectionVisible;
					}
				}
				else
				{
					List<CategoryDescription> categories = new()
					{
						new CategoryDescription(VIEWCategory, VIEWCategoryName ?? Strings.ChannelMenuDlg_Selector_Type_View, false, true),
					};
					galleryView.FillCategory(categories);

					ViewGallerySource.Populate(() =>
					{
						foreach (var e in ViewChannels)
						{
							e.Validate();
							// Every entry except UID_LR supports contrast.
							GalleryValueFlags flags = e.uid != UID.UID_LR ? GalleryValueFlags.SupportsContrast : GalleryValueFlags.None;
							String name = e.Name;
							var galleryValue = new GalleryValue<ChannelConfigSelectionEx>(e, name, null, VIEWCategory, null, flags);
							ViewGallerySource.Add(galleryValue);
						}
					}, true);
				}
			}

			if ((options & UIDSelectorOptions.MatrixSectionEnabled) > 0)
			{
				if (tLink.Layout.KindPars.ChannelMatrixSupported)
				{
					List<CategoryDescription> categories = new()
					{
						new CategoryDescription(SchemeCategory, SchemeCategoryName ?? Strings.ChannelMenuDlg_Selector_Type_Scheme, false, true),
					};
					galleryMatrix.FillCategory(categories);

					// When the matrix list is null, vCount stays 0, so the section loses its
					// visible flag unless MatrixSectionKeepEmpty is set.
					if (Program.AverageMatrixList != null)
					{
						MatrixGallerySource.Populate(() =>
						{
							foreach (var m in Program.AverageMatrixList)
							{
								// Only entries whose Mode includes the AverageMatrix flag are
								// listed.
								if ((m.Mode & AverageMatrixMode.AverageMatrix) > 0)
								{
									// With the format "{0}", the label is the matrix name
									// unchanged.
									String txtformat = "{0}";

									string name = string.Format(txtformat, m.Parameters.Name);
									ChannelConfigSelectionEx item = new ChannelConfigSelectionEx(name, m.Parameters.CompactFileName);

									MatrixGallerySource.Add(new GalleryValue<ChannelConfigSelectionEx>(item, name, null, SchemeCategory, null, GalleryValueFlags.SupportsContrast));
								}
							}
						}, true);

						vCount = MatrixGallerySource.Count;
					}
				}

				if (vCount == 0 && (options & UIDSelectorOptions.MatrixSectionKeepEmpty) == 0)
				{
					options &= ~UIDSelectorOptions.MatrixSectionVisible;
				}
			}

			// Returns true if any gallery has content; for example, base false, no matrices and
			// two view channels gives true.
			return ret || vCount > 0 || ViewChannels.Count > 0;
		}

		/// <summary>
		/// Returns false on a null session; with a null trend link the resource manager is still
		/// rebuilt and View and tLink are still stored before it returns false.
		/// </summary>
		internal bool Setup(ObsaNor.Session session, GARLARAView.Dashboard.ITrendLink tLink, UIDSelectorOptions options)
		{
			if (session == null)
			{
				return false;
			}

			// This runs before the tLink null check; PrepareElectrodeSpace treats a null tLink as a
			// non-event trend.
			UpdateResourceManager(session, tLink);

			// A null active view leaves View null, so the view section gets no channels.
			View = session.ActiveView?.Clone() as ObsaNor.ViewComposite;
			this.tLink = tLink;

			if (tLink == null)
			{
				return false;
			}

			ChannelConfigSelectionEx c = null;
			// In Common mode the initial selection is the layout's primary and secondary UIDs; in
			// other modes it is the layout's matrix file name.
			if (tLink.Layout.ChannelConfigMode == TrendChannelConfigurationMode.Common)
			{
				c = new ChannelConfigSelectionEx("", tLink.Layout.UserPrimaryUID, tLink.Layout.UserSecondaryUID);
			}
			else
			{
				c = new ChannelConfigSelectionEx("", tLink.Layout.MatrixCompactFileName);
			}

			return base.Setup(ResMan, c, null, UID.UID_LR, 0, options);
		}

		protected override bool UpdateSelection(ChannelConfigSelectionEx selection)
		{
			bool selected = false;

			if ((options & UIDSelectorOptions.MatrixSectionEnabled) > 0)
			{
				// A matrix match is found by equal ChannelMatrix. When there is no match,
				// SelectedItem is set to null and the search falls through to the view gallery.
				if (selection.ChannelMatrix != null)
				{
					var g = MatrixGallerySource.FirstOrDefault(x => x.Value.ChannelMatrix == selection.ChannelMatrix);
					galleryMatrix.SelectedItem = g;

					if (g != null)
					{
						galleryMatrix.EnsureItemVisible(galleryMatrix.SelectedItem);
						selected = true;
					}
				}
			}

			if (selected)
			{
				return true;
			}

			if ((options & UIDSelectorOptions.ViewSectionEnabled) > 0)
			{
				// A view entry matches only when both uid and ref_uid are equal to the
				// selection's; the first match wins.
				var gVi = ViewGallerySource.FirstOrDefault(x => x.Value.uid == selection.uid && x.Value.ref_uid == selection.ref_uid);
				galleryView.SelectedItem = gVi;

				if (gVi != null)
				{
					galleryView.EnsureItemVisible(galleryView.SelectedItem);
					selected = true;
				}
			}

			if (selected)
			{
				return true;
			}

			return base.UpdateSelection(selection);
		}

		protected override void UpdateLayout()
		{
			// Passed by ref through all four size calls, so each call sees what the earlier ones
			// recorded.
			int mainSectionVisible = 0;

			System.Drawing.Size szMain = GetRecommendedSize(galleryEEG, false, 1, UIDSelectorOptions.MainSectionVisible, false, ref mainSectionVisible);
			System.Drawing.Size szAux = GetRecommendedSize(galleryAux, true, 2, UIDSelectorOptions.AuxSectionVisible, false, ref mainSectionVisible);
			System.Drawing.Size szView = GetRecommendedSize(galleryView, true, 3, UIDSelectorOptions.ViewSectionVisible, false, ref mainSectionVisible);
			System.Drawing.Size szMatrix = GetRecommendedSize(galleryMatrix, true, 3, UIDSelectorOptions.MatrixSectionVisible, false, ref mainSectionVisible);

			// An empty recommended size means the section is hidden.
			bool vsv = !szView.IsEmpty;
			galleryView.Visible = vsv;
			if (galleryView.Visible)
			{
				galleryView.Size = szView;
			}

			bool vsm = !szMain.IsEmpty;
			galleryEEG.Visible = vsm;

			if (vsm)
			{
				if (vsv)
				{
					// A left margin of 14 separates a section from a visible gallery before it;
					// EEG directly before aux gets 7 instead.
					galleryEEG.Margin = new Padding(14, 0, 0, 0);
				}

				galleryEEG.Size = szMain;
			}

			bool vsa = !szAux.IsEmpty;
			galleryAux.Visible = vsa;

			if (vsa)
			{
				if (vsm)
				{
					galleryAux.Margin = new Padding(7, 0, 0, 0);
				}
				else if (vsv)
				{
					galleryAux.Margin = new Padding(14, 0, 0, 0);
				}

				galleryAux.Size = szAux;
			}

			bool msv = !szMatrix.IsEmpty;
			galleryMatrix.Visible = msv;

			if (msv)
			{
				// Matrix gets the 14 margin when any of the other three galleries is visible.
				if (vsv || vsm || vsa)
				{
					galleryMatrix.Margin = new Padding(14, 0, 0, 0);
				}

				galleryMatrix.Size = szMatrix;
			}
		}

		protected override void FireDataChange(ChannelConfigSelectionEx selection)
		{
			if (selection != null)
			{
				// For plain channel selections, A1 and A2 are changed to TP9 and TP10 on the
				// selection object itself before the base fires the change.
				if (selection.ChannelMatrix == null)
				{
					if (selection.uid == UID.UID_A1)
						selection.uid = UID.UID_TP9;
					else if (selection.uid == UID.UID_A2)
						selection.uid = UID.UID_TP10;

					// For trend kinds other than signal and events, a ground-type electrode with
					// an AUTO referent gets a concrete referent from GetReferentUID.
					if (tLink.Layout.Kind.BaseType != TrendBaseParameterType.DataTypeSignal && tLink.Layout.Kind.BaseType != TrendBaseParameterType.DataTypeEvents)
					{
						UTID t = UIDDefaultsEx.GetType(selection.uid);

						if (t == UTID.ElectrodeGround && selection.ref_uid == UID.UID_CH_AUTO)
						{
							selection.ref_uid = GetReferentUID(selection);
						}
					}
				}
			}

			base.FireDataChange(selection);
		}

		/// <summary>
		/// Builds a new manager on every call, then restricts the electrode space and engages an
		/// input; ShowAllUIDs is cleared last.
		/// </summary>
		private void UpdateResourceManager(ObsaNor.Session session, GARLARAView.Dashboard.ITrendLink tLink)
		{
			InputDefaultParameters defSettings =Config.Data.InputDefPar;

			ResMan = new Managers.ResourceManager(session, defSettings, Program.CommProfileList, false);
			UpdateElectrodeSpace();
			PrepareElectrodeSpace(session.ActiveView, tLink);
			ResMan.ShowAllUIDs = false;
		}

		private void UpdateElectrodeSpace()
		{
			UTID utids = UTID.ConnectedElectrodes;
			USTID ustids = USTID.Selective;
			ustids |= USTID.RawMode;
			ustids |= USTID.ValidForCommute;
			ustids |= USTID.Light32;
			ustids |= USTID.Light32ChannelsExt;

			ResMan.UpdateElectrodeSpace(utids, ustids);
		}

		private void PrepareElectrodeSpace(ObsaNor.ViewComposite view, GARLARAView.Dashboard.ITrendLink tLink)
		{
			ObsaNor.CommutationProfile prof = null;
			ObsaNor.CommutationProfile masterprof = null;

			// With a null tLink, the ?. check is not equal to Events, so the raw-data path is
			// taken.
			if (tLink?.Layout.Kind.BaseType == TrendBaseParameterType.DataTypeEvents)
			{
				MasterInput = ResMan.EngageInputImp(false);
			}
			else
			{
				MasterInput = ResMan.EngageInput(InputDataType.RawData, EngageInputMode.Auto, false, ref prof, ref masterprof);
			}

			UpdateUIDItemsAttributes(tLink);
		}

		public void UpdateUIDItemsAttributes(GARLARAView.Dashboard.ITrendLink tLink)
		{
			// The referent kit is read before the MasterInput check, so it is fetched even when no
			// item is updated.
			ObsaNor.ReferentKitEx refkit = ResMan.GetCurrentReferentKitWithRefStates();

			if (MasterInput == null)
			{
				return;
			}

			InputDataType dataType = InputDataType.RawData;
			bool eventsChannel = false;
			if (tLink != null)
			{
				if (tLink.Layout.Kind.BaseType == TrendBaseParameterType.DataTypeEvents)
				{
					eventsChannel = true;
					dataType = InputDataType.EventData;
				}
			}

			if (ResMan.electrodeSpace != null)
			{
				foreach (var item in ResMan.electrodeSpace)
				{
					// Every item is reset first, so items that fail later checks keep their
					// default attributes.
					item.SetDefaultAttributes();

					UID uid = item.uid;
					// The A1/A2 aliasing applies to lookups only; item.uid itself is unchanged and
					// is still used for the secondary joint check.
					if (uid == UID.UID_A1)
						uid = UID.UID_TP9;
					else if (uid == UID.UID_A2)
						uid = UID.UID_TP10;

					UTID utid = UIDDefaultsEx.GetType(uid);

					if (utid == UTID.ElectrodeLogical || utid == UTID.ElectrodeGround)
					{
						Electrode el = MasterInput.Commutation.GetElectrodeInstance(uid, true);
						// Only electrodes found with a nonzero State and an engaged hardware
						// resource get their attributes filled.
						if (el != null && el.State != 0)
						{
							ObsaNor.InputCompositeChannel ch = MasterInput.GetChannel(uid);
							bool isComplex = uid.IsComplex();
							int devIdx = el.DeviceIndex;

							// The channel's device index, when a channel exists, takes precedence
							// over the electrode's.
							if (ch != null)
							{
								devIdx = ch.DeviceIndex;
							}

							IHardwareResource engagedResource = ResMan.GetAllEngagedResource(devIdx);
							if (engagedResource != null)
							{
								bool highlightRef = false;

								if (ch != null)
								{
									bool isRef = refkit.IsHighlighted(ch.UID, true);

									// Referent glow and the "*" suffix are applied only when
									// referents are not automatic.
									if (!ResMan.AutomaticReferents)
									{
										if (isRef)
										{
											item.SetGlow(ElectrodeGlowMode.Referent, Color.FromArgb(192, Color.Gold));
										}
										else
										{
											item.ResetGlow();
										}

										highlightRef = isRef;
									}

									item.MasterDeviceIndex = ResMan.GetMasterEngagedResourceIndex(devIdx);
								}

								bool showBadge = false;

								if (ch != null)
								{
									if (isComplex)
									{
										item.DisplayedInMenu = true;
										item.DisplayedOnHead = true;
									}
									item.CommutationLogicalName = ch.Name;
									item.Registered = ch.Registered != 0;
									item.Align = ch.Align;
									showBadge = !item.Registered;
								}
								else
								{
									// Without a channel, the name comes from the electrode for the
									// current data type, and the item is marked unregistered and
									// unaligned.
									item.CommutationLogicalName = el.DiscoverName(engagedResource, dataType);
									item.Registered = false;
									item.Align = GenericAlign.NA;
								}
								if (highlightRef)
								{
									item.CommutationLogicalName += "*";
								}

								item.PhysicalName = el.LogicalUID.DiscoverName(engagedResource, UIDNameType.Normal);

								// Primary validity pairs uid with UID_LR; secondary pairs UID_LR
								// with the item's uid. For event trends, override_ar is passed as
								// true on the primary check.
								if (el.PhysicalUID != UID.UID_UNDEFINED)
								{
									bool override_ar = eventsChannel;
									LeadJointType p = ObsaNor.Session.GetJointType(MasterInput, uid, UID.UID_LR, refkit, true, override_ar);
									LeadJointType s = ObsaNor.Session.GetJointType(MasterInput, UID.UID_LR, item.uid, refkit, true);

									item.ValidAsPrimary = p.IsValid();
									item.ValidAsSecondary = s.IsValid();
								}
								else
								{
									item.ValidAsPrimary = false;
									item.ValidAsSecondary = false;
								}
							}
						}
					}
					else if (utid == UTID.LogicN)
					{
						// LogicN channels present in the input are always shown and valid as both
						// primary and secondary, and both names are set from the channel name.
						if (item.uid.IsLogicN())
						{
							ObsaNor.InputCompositeChannel ch = MasterInput.GetChannel(uid);
							if (ch != null)
							{
								item.DisplayedInMenu = true;
								item.DisplayedOnHead = true;
								int devIdx = ch.DeviceIndex;
								IHardwareResource engagedResource = ResMan.GetAllEngagedResource(devIdx);

								if (engagedResource != null)
								{
									if (ch != null)
									{
										item.MasterDeviceIndex = ResMan.GetMasterEngagedResourceIndex(devIdx);
									}
									item.Registered = true;
									item.Align = GenericAlign.NA;
									item.ValidAsPrimary = true;
									item.ValidAsSecondary = true;

									item.CommutationLogicalName = ch.Name;
									item.PhysicalName = ch.Name;
								}
							}
						}
					}
				}
			}
		}
	}
}
