/*
 * Manages a LibraryBase of OccurrenceTemplate items. GenerateServiceItem builds the built-in
 * service templates from the string IDs declared below. SetUniqueName keeps names unique within
 * each GlobalType. SortItems follows the base sort with two passes that move items and swap their
 * Rating values. PostRescan runs after a rescan: it gives all-zero-colored templates a fallback
 * palette, requests the default probe service item and then sorts.
 * GetRestrictedOccurrenceTemplateList returns the non-service templates whose link restrictions
 * accept a given UID.
 */
#region Using directives

using System;
using System.Collections.Generic;

using Ralvidor.Essentials;
using Ralvidor.Win32API;
using Ralvidor.CommonData;
using System.Drawing.Imaging;

#endregion

namespace Ralvidor.Parameters
{
	public class OccurrenceTemplateLibrary : LibraryBase <OccurrenceTemplate>
	{
		/// <summary>
		/// These are the service IDs GenerateServiceItem recognizes; any other string there gives a
		/// template with only constructor defaults.
		/// </summary>
		public const string OccurrenceTemplateArtifact = "art_02";
        public const string OccurrenceTemplateEpoch = "epoch_02";
        public const string OccurrenceTemplateSpikes = "spikes_01";
        /// <summary>
        /// PostRescan requests this ID for the built-in probe service item.
        /// </summary>
        public const string OccurrenceTemplateDefaultProbe = "probe";
        public const string OccurrenceTemplateTestSignal = "testsignal_03";
        public const string OccurrenceTemplateFlashStim = "flashstim";
        public const string OccurrenceTemplateAudioStim = "audiostim";
        public const string OccurrenceTemplateTrial = "trial";
        public const string OccurrenceTemplateERPStimulusVisual = "erpstimulus_visual";
        public const string OccurrenceTemplateERPStimulusAudial = "erpstimulus_audial";
        public const string OccurrenceTemplateDummy = "dummy";
        public const string OccurrenceTemplateERPTest = "erptest";
        public const string OccurrenceTemplateMarkers = "markers_02";
        public const string OccurrenceTemplateError = "error";
        public const string OccurrenceTemplateFilterZone = "filterzone";
        public const string OccurrenceTemplateCombMsr = "srvcombmsr_02";
        public const string OccurrenceTemplateIntervalMsr = "srvintervalmsr_02";
        public const string OccurrenceTemplateIntervalSel = "srvintervalsel_02";
        
		/// <summary>
		/// base() runs first, so the version, thumbnail name, command ID and order-file flag set
		/// here replace anything the base constructor assigned.
		/// </summary>
		public OccurrenceTemplateLibrary() :
			base()
		{
			this.Version = 100;
			this.DefaultThumbnailName = null;
			this.CommandID = (LibraryCommandID) 0x2000;
			this.OrderFileEnabled = true;
        }

		#region LibraryBase methods

		/// <summary>
		/// A null item, or one that is not an OccurrenceTemplate, goes to the base logic. For a
		/// template, only names of other items with the same GlobalType count as taken, so
		/// templates of different types may share a name.
		/// </summary>
		public override string SetUniqueName(LibraryItem targetItem)
		{
			if (targetItem == null || !(targetItem is OccurrenceTemplate))
				return base.SetUniqueName(targetItem);

			OccurrenceTemplate itm = (OccurrenceTemplate) targetItem;

			List <String> ExistingNamesList = new List <String>();
			foreach (OccurrenceTemplate testItem in this.itemlist)
			{
				// Casting to object forces a reference comparison, so the item is skipped only by
				// identity and its own current name never counts as a clash.
				if ((object) itm != (object) testItem)
					if (testItem.GlobalType == itm.GlobalType)
						ExistingNamesList.Add(testItem.Parameters.Name);
			}
			// The unique name is derived from the current name and the list collected above; it is
			// written back to the item and also returned.
			targetItem.Parameters.Name = NameCreationHelper.CreateUniqueValue(ExistingNamesList, itm.Parameters.Name);

			return targetItem.Parameters.Name;
		}

		/// <summary>
		/// The base sort runs first. The two passes below then reorder itemlist in place, swapping
		/// Rating values along with positions.
		/// </summary>
		public override void SortItems(bool Initial, LibrarySortMode SortMode)
		{
			base.SortItems(Initial, SortMode);

			// Move service items ahead of regular ones
			for (int i = 0; i < this.itemlist.Count; i++)
			{
				OccurrenceTemplate item = this.itemlist[i];

				if (item.IsService)
					continue;

				// Each non-service item at i swaps with the first service item after it. For
				// example, R1 S1 R2 S2 becomes S1 R1 R2 S2 at i=0 and S1 S2 R2 R1 at i=1, and at
				// i=2 no service item follows R2. Service items end up first, but the regular
				// items can change their order relative to each other.
				int j = i + 1;
				OccurrenceTemplate itemRelated = null;

				while (j < this.itemlist.Count)
				{
					if (this.itemlist[j].IsService)
					{
						itemRelated = this.itemlist[j];
						break;
					}
					j++;
				}

				if (itemRelated != null)
				{
					// Ratings swap together with positions, so each slot keeps the Rating it had
					// after the base sort and the rating follows the slot, not the item.
					int rating = item.Parameters.Rating;
					item.Parameters.Rating = itemRelated.Parameters.Rating;
					itemRelated.Parameters.Rating = rating;

					this.itemlist[i] = itemRelated;
					this.itemlist[j] = item;
				}
			}

			// Swap virtual and default probe
			for (int i = 0; i < this.itemlist.Count; i++)
			{
				OccurrenceTemplate item = this.itemlist[i];

				if (item.IsService)
					continue;
				// Only a non-service VirtualNonInfluencing item starts a swap. Its partner is the
				// first later item of type DefaultProbe, and the search does not check IsService.
				if (item.GlobalType != Ralvidor.CommonData.GlobalOccurrenceType.VirtualNonInfluencing)
					continue;

				int j = i + 1;
				OccurrenceTemplate itemRelated = null;

				while (j < this.itemlist.Count)
				{
					if (this.itemlist[j].GlobalType == Ralvidor.CommonData.GlobalOccurrenceType.DefaultProbe)
					{
						itemRelated = this.itemlist[j];
						break;
					}
					j++;
				}

				if (itemRelated != null)
				{
					// As in the first pass, ratings stay with the slots while the two items trade
					// places.
					int rating = item.Parameters.Rating;
					item.Parameters.Rating = itemRelated.Parameters.Rating;
					itemRelated.Parameters.Rating = rating;

					this.itemlist[i] = itemRelated;
					this.itemlist[j] = item;
				}
			}
		}

		public override bool PostRescan(LibrarySortMode SortMode)
		{
			// Returns false and changes nothing when no library path is set or the library is
			// disabled; otherwise it returns true.
			if (String.IsNullOrEmpty(BaseLibraryPath))
				return false;
			if (!Enabled)
				return false;

			foreach (OccurrenceTemplate itm in this.itemlist)
			{
				// Only templates with all three colors at zero get the fallback palette; a
				// template with any nonzero color keeps all three as loaded.
				if (itm.BackColor == 0 && itm.TextColor == 0 && itm.FrameColor == 0)
				{
					itm.BackColor = 0xFFFFFFFF;
					itm.TextColor = 0xFF000000;
					itm.FrameColor = 0xFFDDDDDD;
				}
			}

			// Add built-in default probe
			GetServiceItem(OccurrenceTemplateDefaultProbe, true, true, true, AddItemFlags.All);
			// Sorting comes after the probe request, so an item that request adds to itemlist is
			// ordered along with the rest.
			this.SortItems(true, SortMode);

			return true;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Builds a new list on each call. The null check runs before Comply, so templates without
		/// LinkRestrictions are skipped, and so are service items.
		/// </summary>
		public List<OccurrenceTemplate> GetRestrictedOccurrenceTemplateList(UID uid)
		{
			List<OccurrenceTemplate> list = new List<OccurrenceTemplate>();

			foreach (OccurrenceTemplate item in this.itemlist)
				if ((item.LinkRestrictions != null) && !item.IsService && item.LinkRestrictions.Comply(uid))
					list.Add(item);

			return list;
		}
		
		#endregion

		/// <summary>
		/// Each call returns a new template with its type, name, display text, style and colors
		/// set; Text is copied from Parameters.Name in every case. An unknown ID matches no case,
		/// and the template is returned with only its constructor defaults.
		/// </summary>
		public override OccurrenceTemplate GenerateServiceItem(string ServiceID)
		{
			OccurrenceTemplate item = new OccurrenceTemplate();

            switch (ServiceID)
            {
                // Artifact, epoch and spikes are the only cases that set Layer, always to 1. With
                // markers, they are the only ones that leave BackColor at 0. Their text and frame
                // colors are nonzero, so PostRescan's all-zero fallback would not repaint them.
                case OccurrenceTemplateArtifact:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.Artifact;
                    item.Parameters.Name = "%ART";
                    item.Text = item.Parameters.Name;                    
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.HighBar | OccurrenceDisplayStyle.Highlight;
                    item.Layer = 1;
                    item.BackColor = 0;
                    item.TextColor = 0xFF0000DD;
                    item.FrameColor = 0xFF0000EE;
                    break;

                // The epoch template uses GlobalType.Default and shows an interval instead of a
                // highlight.
                case OccurrenceTemplateEpoch:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.Default;
                    item.Parameters.Name = "EPOCH";
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.HighBar | OccurrenceDisplayStyle.Interval;
                    item.Layer = 1;
                    item.BackColor = 0;
                    item.TextColor = 0xFF00DD00;
                    item.FrameColor = 0xFF00EE00;
                    break;

                case OccurrenceTemplateSpikes:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.Spikes;
                    item.Parameters.Name = "%SPIKES";
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.HighBar | OccurrenceDisplayStyle.Highlight;
                    item.Layer = 1;
                    item.BackColor = 0;
                    item.TextColor = 0xFFDD0000;
                    item.FrameColor = 0xFFEE0000;
                    break;

                // Default probe, test signal and erptest all use GlobalType.DefaultProbe.
                // SetUniqueName therefore treats them as one name group, and SortItems' second
                // pass can pick any of them as a swap partner.
                case OccurrenceTemplateDefaultProbe:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.DefaultProbe;
                    item.Parameters.Name = "%PROBE";
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.HighBar | OccurrenceDisplayStyle.Highlight;
                    item.BackColor = 0xFF909090;
                    item.TextColor = 0xFF000000;
                    item.FrameColor = 0xFF000000;
                    break;

                case OccurrenceTemplateTestSignal:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.DefaultProbe;
                    item.Parameters.Name = "%TEST";
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.HighBar | OccurrenceDisplayStyle.Highlight;
                    item.BackColor = 0xFFA449A4;
                    item.TextColor = 0xFF000000;
                    item.FrameColor = 0xFF400040;
                    break;

                // The flash and audio stimuli share GlobalType.Stimulus and the same style; they
                // differ only in name and BackColor.
                case OccurrenceTemplateFlashStim:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.Stimulus;
                    item.Parameters.Name = "flash";
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.Interval;
                    item.BackColor = 0xFF909090;
                    item.TextColor = 0xFF000000;
                    item.FrameColor = 0xFF000000;
                    break;

                case OccurrenceTemplateAudioStim:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.Stimulus;
                    item.Parameters.Name = "audio";
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.Interval;
                    item.BackColor = 0xFF90F090;
                    item.TextColor = 0xFF000000;
                    item.FrameColor = 0xFF000000;
                    break;

                case OccurrenceTemplateMarkers:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.EpochMarker;
                    item.Parameters.Name = "markers";
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.HighBar | OccurrenceDisplayStyle.Highlight;
                    item.BackColor = 0;
                    item.TextColor = 0xFFFF0000;
                    item.FrameColor = 0xFF00FFFF;
                    break;

                case OccurrenceTemplateFilterZone:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.FilterZone;
                    item.Parameters.Name = "Filter ZONE";
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.HighBar | OccurrenceDisplayStyle.Highlight;
                    item.BackColor = 0xFFFFFFFF;
                    item.TextColor = 0xFF000000;
                    item.FrameColor = 0xFF22FAFA;
                    // Filter zone and the three srv* templates are the only cases that set
                    // IntervalPresent to 1.
                    item.IntervalPresent = 1;
                    break;

                case OccurrenceTemplateDummy:
                    // Dummy and the three srv* templates share VirtualNonInfluencing, the type
                    // whose non-service items SortItems swaps with a later DefaultProbe item.
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.VirtualNonInfluencing;
                    // From here on, several cases use the service ID itself as the name, while
                    // earlier cases use a separate name.
                    item.Parameters.Name = OccurrenceTemplateDummy;
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.Interval;
                    item.BackColor = 0xFFFFFFFF;
                    item.TextColor = 0xFF000000;
                    item.FrameColor = 0xFF000000;
                    break;

                case OccurrenceTemplateTrial:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.SpecialMarkerLayer1;
                    // The name "erptrial" differs from the service ID "trial".
                    item.Parameters.Name = "erptrial";
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.Interval;
                    item.BackColor = 0xFFFFFF00;
                    item.TextColor = 0xFF000000;
                    item.FrameColor = 0xFFDDDDDD;
                    break;

                case OccurrenceTemplateERPStimulusVisual:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.SpecialMarkerLayer2;
                    item.Parameters.Name = OccurrenceTemplateERPStimulusVisual;
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.Interval;
                    item.BackColor = 0xFFAAAAAA;
                    item.TextColor = 0xFF0000DD;
                    item.FrameColor = 0xFF000000;
                    break;

                case OccurrenceTemplateERPStimulusAudial:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.SpecialMarkerLayer3;
                    item.Parameters.Name = OccurrenceTemplateERPStimulusAudial;
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.Interval;
                    item.BackColor = 0xFFAAAAAA;
                    item.TextColor = 0xFF000000;
                    item.FrameColor = 0xFF000000;
                    break;

                case OccurrenceTemplateERPTest:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.DefaultProbe;
                    item.Parameters.Name = OccurrenceTemplateERPTest;
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.HighBar | OccurrenceDisplayStyle.Highlight;
                    item.BackColor = 0xFFFFFF00;
                    item.TextColor = 0xFF000000;
                    item.FrameColor = 0xFFDDDDDD;
                    break;

                case OccurrenceTemplateError:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.Error;
                    item.Parameters.Name = "%ERROR";
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.HighBar | OccurrenceDisplayStyle.Highlight;
                    item.BackColor = 0xFF0000EE;
                    item.TextColor = 0xFFDDFFFF;
                    item.FrameColor = 0xFF000099;
                    break;

                case OccurrenceTemplateCombMsr:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.VirtualNonInfluencing;
                    item.Parameters.Name = OccurrenceTemplateCombMsr;
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.Interval;
                    item.BackColor = 0xFFDBF0FE;
                    item.TextColor = 0xFF113360;
                    item.FrameColor = 0xFF008CFF;
                    item.IntervalPresent = 1;

                    // The three srv* templates get identical restrictions: UTID filters for
                    // SourceLayer and TransformedLayer, and the UID group UID.НачалоКонец. They
                    // are the only generated templates with LinkRestrictions, so only they can
                    // pass GetRestrictedOccurrenceTemplateList's null check, provided they are not
                    // service items.
                    item.LinkRestrictions = new OccurrenceLinkRestrictions();
                    item.LinkRestrictions.SetUTIDFilters(new UTID[] { UTID.SourceLayer, UTID.TransformedLayer });
                    item.LinkRestrictions.SetUIDGroups(new UID[] { UID.НачалоКонец });

                    break;

                // Built the same way as CombMsr except for the name.
                case OccurrenceTemplateIntervalMsr:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.VirtualNonInfluencing;
                    item.Parameters.Name = OccurrenceTemplateIntervalMsr;
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.Interval;
                    item.BackColor = 0xFFDBF0FE;
                    item.TextColor = 0xFF113360;
                    item.FrameColor = 0xFF008CFF;
                    item.IntervalPresent = 1;

                    item.LinkRestrictions = new OccurrenceLinkRestrictions();
                    item.LinkRestrictions.SetUTIDFilters(new UTID[] { UTID.SourceLayer, UTID.TransformedLayer });
                    item.LinkRestrictions.SetUIDGroups(new UID[] { UID.НачалоКонец });

                    break;

                // Differs from the other two srv* templates in its name and in using one color
                // value for back, text and frame.
                case OccurrenceTemplateIntervalSel:
                    item.GlobalType = Ralvidor.CommonData.GlobalOccurrenceType.VirtualNonInfluencing;
                    item.Parameters.Name = OccurrenceTemplateIntervalSel;
                    item.Text = item.Parameters.Name;
                    item.DispStyle = OccurrenceDisplayStyle.LowBar | OccurrenceDisplayStyle.Interval;
                    item.BackColor = 0xFFff0000;
                    item.TextColor = 0xFFff0000;
                    item.FrameColor = 0xFFff0000;
                    item.IntervalPresent = 1;

                    item.LinkRestrictions = new OccurrenceLinkRestrictions();
                    item.LinkRestrictions.SetUTIDFilters(new UTID[] { UTID.SourceLayer, UTID.TransformedLayer });
                    item.LinkRestrictions.SetUIDGroups(new UID[] { UID.НачалоКонец });

                    break;
            }

			return item;
		}
	}
}
