/*
 * Keeps a set of UIDItem entries for electrode UIDs and builds display names from them. Populate
 * clears the set, walks every UID from 0 to COMPLEX_LAST, keeps those matching the type and
 * subtype masks, and for series descriptors admits only uids inside the supported ranges. Items it
 * adds start with a null CommutationLogicalName, so callers must fill names in before the naming
 * methods are useful. Every lookup scans the set and takes the first item whose uid matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
	public class ElectrodeSpace : IEnumerable<UIDItem>
	{
		HashSet<UIDItem> Items;
		#region constants
		/// <summary>
		/// Populate admits complex scalp uids only from one above SCALP_COMPLEX_FIRST, so the
		/// descriptor uid itself is never added.
		/// </summary>
		const UID SUPPORTED_COMPLEX_FIRST = UID.SCALP_COMPLEX_FIRST + 1;
		const UID SUPPORTED_COMPLEX_LAST = UID.COMPLEX_LAST;
		const UID SUPPORTED_BIO_FIRST = UID.BIO_FIRST;
		const UID SUPPORTED_BIO_LAST = UID.BIO_LAST;
		const UID SUPPORTED_BION_FIRST = UID.BION_FIRST;
		const UID SUPPORTED_BION_LAST = UID.BION_LAST;
		/// <summary>
		/// Only uids 61 and 62 pass for the Extra series whose descriptor is uid 60;
		/// IsAcceptableForHead uses the same pair.
		/// </summary>
		const UID SUPPORTED_EXTRA_FIRST = (UID)61;
		const UID SUPPORTED_EXTRA_LAST = (UID)62;
		const UID SUPPORTED_N_FIRST = UID.NMIN;
		const UID SUPPORTED_N_LAST = UID.NMAX;
		const UID SUPPORTED_LAST = UID.COMPLEX_LAST;

		public const UID DRAW_COMPLEX_FIRST = UID.SCALP_COMPLEX_FIRST;
		public const UID DRAW_COMPLEX_LAST = UID.COMPLEX_LAST;
		public const UID DRAW_BIO_FIRST = UID.BIO_FIRST;
		public const UID DRAW_BIO_LAST = UID.BIO_LAST;
		public const UID DRAW_BION_FIRST = UID.BION_FIRST;
		public const UID DRAW_BION_LAST = UID.BION_LAST;
		public const UID DRAW_N_FIRST = UID.NMIN; //71
		public const UID DRAW_N_LAST = UID.NMAX;
		const UID DRAW_LAST = UID.COMPLEX_LAST;
		#endregion

		public bool Show_AllUIDs = true;

		public ElectrodeSpace()
		{
			Items = new HashSet<UIDItem>();
		}
		/// <summary>
		/// Returns a fresh copy each call; null only if Items is null, which the constructor
		/// prevents.
		/// </summary>
		public List<UIDItem> ToList()
		{
			if (Items != null)
			{
				return Items.ToList();
			}
			return null;
		}
		public UIDItem GetItem(UID uid)
		{
			foreach (UIDItem item in Items)
			{
				if (item.uid == uid)
				{
					return item;
				}
			}
			return null;
		}
		public void Clear()
		{
			Items = new HashSet<UIDItem>();
		}

		/// <summary>
		/// No duplicate check: UIDItem keeps reference equality, so each call adds a new item even
		/// if the uid is already present.
		/// </summary>
		public void Add(UID uid)
		{
			if (Items == null)
			{
				Items = new HashSet<UIDItem>();
			}
			UIDItem item = new UIDItem(uid);
			Items.Add(item);
		}

		public IEnumerator<UIDItem> GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return Items.GetEnumerator();
		}
		public UTID TypeFilter { get; private set; }

		/// <summary>
		/// Default filters have all bits set, so every type and subtype passes.
		/// </summary>
		public void Populate(UTID TypeFilter = ~(UTID)0, USTID SubTypeFilter = ~(USTID)0)
		{
			this.TypeFilter = TypeFilter;
			Items.Clear();

			for (UID uid = 0; uid <= SUPPORTED_LAST; uid++)
			{
				UIDDescriptionEx desc = UIDDefaultsEx.GetUIDDescription(uid);

				UTID type = UIDDefaultsEx.GetType(uid);
				if ((type & TypeFilter) != 0)
				{
					USTID sttype = UIDDefaultsEx.GetSubType(uid);
					// The subtype must be a subset of the filter: sttype 0x06 with filter 0x02
					// gives 0x02, not 0x06, so the uid is skipped.
					if ((sttype & SubTypeFilter) != sttype)
					{
						continue;
					}

					switch (desc.Type)
					{
						case UTID.Scalp:
							{
								// When the uid's description is the complex series descriptor, the
								// inner break leaves the switch, so uids outside the supported
								// range are not added.
								if (desc.uid == UID.SCALP_COMPLEX_FIRST)
								{
									if (uid < SUPPORTED_COMPLEX_FIRST || uid > SUPPORTED_COMPLEX_LAST)
									{
										break;
									}
								}
								this.Add(uid);
							}
							break;
						case UTID.Bio:
							{
								// Same for both Bio series; a uid under another description is
								// added alone.
								if (desc.uid == SUPPORTED_BIO_FIRST - 1) //BIO full series
								{
									if (uid < SUPPORTED_BIO_FIRST || uid > SUPPORTED_BIO_LAST)
									{
										break;
									}
								}
								else if (desc.uid == SUPPORTED_BION_FIRST - 1)//BION full series
								{
									if (uid < SUPPORTED_BION_FIRST || uid > SUPPORTED_BION_LAST)
									{
										break;
									}
								}
								//else pick one channel
								this.Add(uid);
							}
							break;
						case UTID.Extra:
							{
								//extramuscular UIDs
								if (desc.uid != SUPPORTED_EXTRA_FIRST - 1)
								{
									this.Add(uid);
								}
								else
								{
									if (uid < SUPPORTED_EXTRA_FIRST || uid > SUPPORTED_EXTRA_LAST)
									{
										break;
									}
									this.Add(uid);
								}
								break;
							}
						case UTID.Ref:
							{
								this.Add(uid);
							}
							break;

						case UTID.Logic:
							{
								// Logic uids described by the N-series descriptor are added only
								// within NMIN..NMAX.
								if (desc.uid == SUPPORTED_N_FIRST - 1)
								{
									if (uid < SUPPORTED_N_FIRST || uid > SUPPORTED_N_LAST)
									{
										break;
									}
								}
								this.Add(uid);
								break;
							}

						case UTID.LCD:
							{
								this.Add(uid);
							}
							break;

                        default:
							break;
					}

				}
			}
		}
		/// <summary>
		/// Virtual is refused; other types are checked against the full UID ranges except Extra,
		/// which uses the supported pair, and non-complex scalp uids fall through to true.
		/// </summary>
		public static bool IsAcceptableForHead(UID uid)
		{
			if (uid == UID.Virtual)
			{
				return false;
			}
			UTID type = UIDDefaultsEx.GetType(uid);
			switch (type)
			{
				case UTID.Scalp:
					if (uid.IsComplex()) //like P10-10x
					{
						if (uid < UID.SCALP_COMPLEX_FIRST || uid > UID.COMPLEX_LAST)
						{
							return false;
						}
					}
					break;
				case UTID.Bio:
					return (uid >= UID.BIO_FIRST && uid <= UID.BIO_LAST) || (uid >= UID.BION_FIRST && uid <= UID.BION_LAST);
				case UTID.Ref:
					return uid == UID.A1 || uid == UID.A2;
				case UTID.Extra:
					return uid == SUPPORTED_EXTRA_FIRST || uid == SUPPORTED_EXTRA_LAST;
				case UTID.LCD:
					return true;
				default:
					return (uid >= UID.NMIN && uid <= UID.NMAX);
			}
			return true;
		}

		private string GetCommutationName(UID uid)
		{
			foreach (UIDItem item in Items)
			{
				if (item.uid == uid)
				{
					return item.CommutationLogicalName;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the active name alone when the reference is EMPTY_ELEC or Invalid or either name
		/// is missing; names X and Y give X-Y.
		/// </summary>
		public string GetComplexName(UID active_uid, UID ref_uid)
		{
			//Mixed , Ref may be undefined
			string aname = GetCommutationName(active_uid);
			string rname = null;
			if (ref_uid != UID.EMPTY_ELEC && ref_uid != UID.Invalid)
			{
				rname = GetCommutationName(ref_uid);
			}
			if (rname == null || aname == null)
			{
				return aname;
			}
			return aname + "-" + rname;
		}

		/// <summary>
		/// An item in the set with a null CommutationLogicalName returns null; only uids absent
		/// from the set fall back to the default name.
		/// </summary>
		public string GetUIDItemName(UID uid)
		{
			if (uid == UID.EMPTY_ELEC)
			{
				return "";
			}
			if (uid == UID.Invalid || uid == UID.Virtual)
			{
				return "?";
			}
			UIDItem item = GetItem(uid);
			if (item != null)
			{
				return item.CommutationLogicalName;
			}
			return UIDDefaultsEx.GetDefaultUIDName(uid);
		}
		/// <summary>
		/// A uid missing from the set yields ?, or an empty string for uid 998; a blank item name
		/// becomes ?.
		/// </summary>
		public string GetUIDCombinationName(UID uid, UID ref_uid)
		{
            string s1 = null;
			UIDItem item = GetItem(uid);
			if (item != null)
			{
				s1 = item.CommutationLogicalName;
			}
			else
			{
				if (uid == (UID)998)
				{
					s1 = "";
					return s1;
				}
				s1 = "?";
				return s1;
			}
			if (String.IsNullOrWhiteSpace(s1))
			{
				s1 = "?";
			}

			//here s1 is valid
			if (ref_uid != UID.Invalid && ref_uid != UID.EMPTY_ELEC)
			{
				string s2 = null;
				UIDItem refitem = GetItem(ref_uid);
				if (refitem != null)
				{
					s2 = refitem.CommutationLogicalName;
				}
				else
				{
					// An unknown reference makes the whole result ?, dropping the active name.
					s2 = "?";
					return s2;
				}
				bool combine_ok = false;
				UTID utid1 = UIDDefaultsEx.GetType(uid);
				UTID utid2 = UIDDefaultsEx.GetType(ref_uid);
				// Overlap combining applies only when both uids are Bio or both are complex.
				if (utid1 == UTID.Bio && utid2 == UTID.Bio)
				{
					combine_ok = true;
				}
				else if (uid.IsComplex() && ref_uid.IsComplex())
				{
					combine_ok = true;
				}

				if (combine_ok)
				{
					return UIDNameExtentions.CombineOverlapped(s1, s2);
				}
				else if (!combine_ok && !String.IsNullOrEmpty(s2) && s2 != "-")
				{
					// Other pairs are joined with a dash unless the reference name is empty or a
					// lone dash: X and - give just X.
					return String.Format("{0}-{1}", s1, s2);
				}
			}//no check further
			return !String.IsNullOrEmpty(s1) ? s1 : "?";
		}


		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("---- EleCTRODE SPACE ----- ");
			foreach (UIDItem item in Items)
			{
				sb.AppendLine(item.ToString());
			}
			return sb.ToString();
		}

	}
}
