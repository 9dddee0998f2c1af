using System;
using System.Xml.Serialization;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using System.Collections.Generic;

namespace Ralvidor.ObsaNor
{
	/// <summary>
	/// Client-side composite
	/// </summary>
	[Serializable]
	public class ViewComposite : Composite
	{
		
		/// <summary>
		/// Maximum number of channels in view.
		/// </summary>
		public const int ChannelsMax = 128;
		[XmlAttribute(AttributeName = "Sort")]
		public string SortColumn;


		[XmlElement(ElementName = "Groups")]
		public LeadGroupManager GroupManager = new LeadGroupManager(true);

		
		public ViewComposite()
		{
			
		}

		/// <summary>
		/// Clears all.
		/// </summary>
		public void ClearAll()
		{
			// Groups are emptied before the base clear, so no group outlives the channels that
			// referenced it.
			GroupManager.Groups.Clear();
			base.ClearAll();
		}

		public override void ValidateParameters()
		{
			// Commutation is dropped before base validation, so a view composite never keeps its
			// own commutation.
			Commutation = null;
			base.ValidateParameters();

			if (GroupManager == null)
				GroupManager = new LeadGroupManager();

			// An empty group list gets one default group, so later lookups always find at least
			// one entry.
			if (GroupManager.Groups.Count == 0) {
				GroupManager.Groups.Add(new LeadGroup());
			};
		}

		/// <summary>
		/// Valiadet lead groups to make sure the group ids are correct.
		/// </summary>
		/// <param name="commutation">Commutation.</param>
		/// <param name="EnablebOnly">If set to <c>true</c> enableb only.</param>
		public void ValidateLeadGroups(CommutationProfile commutation, bool EnablebOnly)
		{
			if (commutation != null)
				ValidateLeadGroups(commutation.GroupManager, EnablebOnly);
			else ValidateLeadGroups((ElectrodeGroupManager)null, true);
		}

		/// <summary>
		/// Validates the correpondance of channels groupid with group id manager.
		/// </summary>
		/// <param name="ElectrodeGroupMan">Electrode group man.</param>
		/// <param name="EnabledOnly">If set to <c>true</c> enabled only.</param>
		public void ValidateLeadGroups(ElectrodeGroupManager ElectrodeGroupMan, bool EnabledOnly)
		{
			// clear electrode groups before program work
			if (ElectrodeGroupMan != null)
			{
				bool PUJ = false;
				// Passed to the electrode group lookup: 1 when only enabled groups count, -1
				// otherwise.
				var req = EnabledOnly ? 1 : -1; 
				// Channels that point at an electrode group absent from the manager fall back to
				// group 0.
				foreach (ViewCompositeChannel lead in Channels)
					if (GroupCommon.IsElectrodeRelated(lead.GroupID))
						if (ElectrodeGroupMan.GetExistingGroup(lead.GroupID, PUJ, req ) == null)
							lead.GroupID = 0;
			}

			// remove lead groups not used by any channel
			LeadGroup tmp;
			// Removing from the list inside its own foreach would invalidate the enumerator, so
			// each pass finds one unused group, leaves the loop, removes it and rescans until a
			// pass finds none.
			do
			{
				tmp = null;
				foreach (LeadGroup g in GroupManager.Groups)
					if (g.ID != 0)
					{
						var group_used = false;

						foreach (ViewCompositeChannel lead in Channels)
							if (lead.GroupID == g.ID)
							{
								group_used = true;
								break;
							}

						if (!group_used)
						{
							tmp = g; 
							break;
						};
					};
				if (tmp != null)
					GroupManager.Groups.Remove(tmp);
			} while (tmp != null);

			// Creates any group a channel references but the manager lacks, so every nonzero
			// GroupID resolves after validation.
			foreach (ViewCompositeChannel lead in Channels)
				if (lead.GroupID != 0)
					GroupManager.GetGroup(lead.GroupID, true);
		}
		
		/// <summary>
		/// Adds a channel to the packet.
		/// If channel is a duplicate, then it is not added to Channels and
		/// the index of Channel is returned.
		/// </summary>
		/// <returns>
		/// <b>IndexInList of the existing Channel</b> - if Channel is duplicate
		/// <b>IndexInList of the new Channel</b> - otherwise
		/// </returns>
		public int IncorporateChannel(ViewCompositeChannel Channel)
		{
			for (int i = 0; i < Channels.Count; i++)
			{
				var ch = (ViewCompositeChannel)Channels[i];
				// A duplicate is the same UID, REF_UID and DeviceIndex; the name and group are not
				// compared.
				if ((ch.REF_UID == Channel.REF_UID) 
				    && (ch.UID == Channel.UID) 
				    && (ch.DeviceIndex == Channel.DeviceIndex))
					return i;
			};
			Channels.Add(Channel);
			return Channels.Count-1;
		}

		/// <summary>
		/// Get front panel channel by UID and data source id.
		/// </summary>
		/// <param name="uid">Uid.</param>
		/// <param name="DSID">D. source id.</param>
		public ViewCompositeChannel GetChannel(UID uid, string DSID)
		{
			foreach (ViewCompositeChannel ch in Channels)
				if (ch.UID == uid)
				{
					// A null or empty DSID matches any data source, and the first UID match wins.
					if (ch.DataSourceID == DSID || string.IsNullOrEmpty(DSID))
						return ch;
				}

			return null;
		}

		/// <summary>
		/// Get front panel channel by UID and REF.
		/// </summary>
		/// <param name="uid">Uid.</param>
		/// <param name="DSID">D. source id.</param>
		public ViewCompositeChannel GetChannel(UID uid, UID ref_uid, string DSID)
		{
			foreach (ViewCompositeChannel ch in Channels)
				if (ch.UID == uid)
					if (ch.REF_UID == ref_uid)
					{
						if (ch.DataSourceID == DSID || string.IsNullOrEmpty(DSID))
							return ch;
					}

			return null;
		}

		/// <summary>
		/// Get channel by UID, REF UID and Device Index
		/// </summary>
		/// <param name="uid"></param>
		/// <param name="ref_uid"></param>
		/// <param name="DeviceIndex"></param>
		/// <returns></returns>
		public ViewCompositeChannel GetChannel(UID uid, UID ref_uid, int DeviceIndex)
		{
			foreach (ViewCompositeChannel ch in Channels)
				if (ch.UID == uid && ch.REF_UID == ref_uid)
					if (ch.DeviceIndex == DeviceIndex || DeviceIndex == -1)
						return ch;

			return null;
		}

		public ViewCompositeChannel GetChannelByEnumID(int EnumID)
		{
			foreach(var ch in Channels)
				if(((ViewCompositeChannel)ch).EnumerationID == EnumID)
					return ((ViewCompositeChannel)ch);

			return null;
		}

		public int GetChannelIndexByEnumID(int EnumID)
		{
			int i = 0;
			foreach(var ch in Channels)
			{
				// Entries that are not ViewCompositeChannel are skipped but still counted, so the
				// result is a position in Channels.
				var vch = ch as ViewCompositeChannel;
				if(vch != null)
					if(vch.EnumerationID == EnumID)
						return i;
				
				i++;
			}
			return -1;
		}

		/// <summary>
		/// Adds a channel to the Channels list without duplicate checking
		/// </summary>
		/// <returns></returns>
		/// <param name="Channel">Channel.</param>
		public int AddChannel(ViewCompositeChannel Channel)
		{
			Channels.Add(Channel);
			return Channels.Count - 1;
		}
		
		/// <summary>
		/// Retreive a view control sum.
		/// </summary>
		/// <returns>The control sum.</returns>
		public uint GetControlSum()
		{
			uint dispSum = 0, refSum = 0, invSum = 0;
			foreach(ViewCompositeChannel ch in Channels)
				if (ch.Display != 0)
			{
				dispSum += (uint)ch.UID;
				refSum += (uint)ch.REF_UID;
				// invSum adds the running totals, so it depends on channel order: UIDs 3 then 5
				// give 3+8=11, but 5 then 3 give 5+8=13.
				invSum += dispSum;
				invSum += refSum;
			}

			// Packs four low bytes: total channel count (hidden ones included), UID sum, REF sum
			// and the order-dependent sum.
			return (uint)(Channels.Count & 0xff) |
				((dispSum & 0xff) << 8) |
				((refSum & 0xff) << 16) |
				((invSum & 0xff) << 24);
		}

		/// <summary>
		/// Converts to binary.
		/// </summary>
		public byte[] ToBinary()
		{
			return ToBinary(this);
		}



		public static byte[] ToBinary(ViewComposite view)
		{
			var bc = new ViewCompositeBinarySupport();
			return bc.ToBinary(view);
		}


		/// <summary>
		/// Froms the binary.
		/// </summary>
		/// <returns>The binary.</returns>
		/// <param name="result">Result.</param>
		public static ViewComposite FromBinary(byte[] result)
		{
			var bc = new ViewCompositeBinarySupport();
			return bc.FromBinary(result);
		}

		/// <summary>
		/// Clone this instance.
		/// </summary>
		public override object Clone ()
		{
			var clone = (ViewComposite)MemberwiseClone ();
			// MemberwiseClone shares the group manager, so it is cloned separately to keep the
			// copy's groups independent.
			clone.GroupManager = (LeadGroupManager)GroupManager.Clone();
			return CloneContents (clone);
		}

		public override string ToString ()
		{
			var stb = new System.Text.StringBuilder();
			stb.Append("Name: "+Parameters.Name);
			stb.Append(" cname: " + Parameters.CompactFileName);
			stb.Append(" status: " + Parameters.Status.ToString());
			stb.Append(" SID: " + Parameters.ServiceID);
			return stb.ToString();
		}
	}
}
