/*
 * Holds an ordered list of CommutationProfileCode values whose first entry is the master code. It
 * converts the list to and from a space-separated hexadecimal string, which CommutationProfile
 * uses for its Mask attribute. Most entry points go through CheckCodeList, which keeps the list
 * non-null and non-empty by adding ActiveByDefault. SetCode and SetSerializationString build a new
 * list directly. TheSame and Clone work element by element.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System;

namespace Ralvidor.ObsaNor
{
	public class CommutationProfileCodesEx : ICloneable
	{
		[System.Xml.Serialization.XmlIgnore]
		private System.Collections.Generic.List<CommutationProfileCode> pCodeList;

		/// <summary>
		/// Adds defaultCode only when the list is empty; existing entries are left untouched.
		/// </summary>
		public void CheckCodeList(CommutationProfileCode defaultCode = CommutationProfileCode.ActiveByDefault)
		{
			if (pCodeList == null)
			{
				pCodeList = new System.Collections.Generic.List<CommutationProfileCode>();
			}
			if (pCodeList.Count == 0)
			{
				pCodeList.Add(defaultCode);
			}
		}

		public CommutationProfileCode GetMasterCode()
		{
			CheckCodeList();
			return pCodeList[0];
		}

		public CommutationProfileCodesEx()
		{
			CheckCodeList();
		}

		public CommutationProfileCodesEx(System.Collections.Generic.List<CommutationProfileCode> codeList)
		{
			SetList(codeList);
		}

		public CommutationProfileCodesEx(CommutationProfileCode code)
		{
			System.Collections.Generic.List<CommutationProfileCode> list = new System.Collections.Generic.List<CommutationProfileCode>();
			list.Add(code);
			SetList(list);
		}

		public CommutationProfileCodesEx(CommutationProfileCodesEx codesEx)
		{
			SetList(codesEx);
		}

		/// <summary>
		/// Copies the caller's list so later changes to it do not reach this object. A null
		/// argument leaves pCodeList unchanged.
		/// </summary>
		private void SetListInternal(System.Collections.Generic.List<CommutationProfileCode> codeList)
		{
			if (codeList != null)
			{
				pCodeList = new System.Collections.Generic.List<CommutationProfileCode>();
				foreach (CommutationProfileCode code in codeList)
				{
					pCodeList.Add(code);
				}
			}
		}

		public void SetList(System.Collections.Generic.List<CommutationProfileCode> codeList)
		{
			SetListInternal(codeList);
			CheckCodeList();
		}

		/// <summary>
		/// A null codesEx keeps the current contents and only ensures the list is non-empty.
		/// </summary>
		public void SetList(CommutationProfileCodesEx codesEx)
		{
			if (codesEx != null)
			{
				SetList(codesEx.GetProfileCodeList());
			}
			CheckCodeList();
		}

		public void SetCode(CommutationProfileCode code)
		{
			pCodeList = new System.Collections.Generic.List<CommutationProfileCode>();
			pCodeList.Add(code);
		}

		public void SetDualCode(CommutationProfileCode code)
		{
			SetList(new System.Collections.Generic.List<CommutationProfileCode>
			{
				code,
				code
			});
		}

		/// <summary>
		/// A count of 2 stores two copies of the code. Any other count, including 0 or 3, stores
		/// exactly one.
		/// </summary>
		public void Set(CommutationProfileCode code, int Count)
		{
			if (Count == 2)
			{
				SetList(new System.Collections.Generic.List<CommutationProfileCode>
				{
					code,
					code
				});
			}
			else
			{
				SetCode(code);
			}
		}

		/// <summary>
		/// Returns the internal list itself, so edits made by the caller change this object.
		/// </summary>
		public System.Collections.Generic.List<CommutationProfileCode> GetProfileCodeList()
		{
			CheckCodeList();
			return pCodeList;
		}

		/// <summary>
		/// Each code is written through DWORDToStr in base 16, with a space before every code
		/// except the first. Example: two codes give their two hex strings joined by one space.
		/// </summary>
		public string GetSerializationString()
		{
			string text = "";
			CheckCodeList();
			foreach (CommutationProfileCode pCode in pCodeList)
			{
				if (!string.IsNullOrWhiteSpace(text))
				{
					text += " ";
				}
				text += CommonProc.DWORDToStr((uint)pCode, 16);
			}
			return text;
		}

		/// <summary>
		/// Splits on single spaces and parses each piece in base 16. Null, empty or whitespace
		/// input yields the single default ActiveByDefault.
		/// </summary>
		public void SetSerializationString(string value)
		{
			pCodeList = new System.Collections.Generic.List<CommutationProfileCode>();
			if (!string.IsNullOrWhiteSpace(value))
			{
				string[] array = value.Split(' ');
				if (array != null)
				{
					string[] array2 = array;
					foreach (string invariant in array2)
					{
						CommutationProfileCode item = (CommutationProfileCode)CommonProc.StrToDWORD(invariant, 16);
						pCodeList.Add(item);
					}
				}
			}
			if (pCodeList.Count == 0)
			{
				pCodeList.Add(CommutationProfileCode.ActiveByDefault);
			}
		}

		/// <summary>
		/// True when both objects are null, when both lists are null, or when the lists hold the
		/// same codes in the same order. Any other null mismatch or count difference gives false.
		/// </summary>
		public static bool TheSame(CommutationProfileCodesEx codes1, CommutationProfileCodesEx codes2)
		{
			if (codes1 != null && codes2 != null)
			{
				if (codes1.pCodeList != null && codes2.pCodeList != null)
				{
					if (codes1.pCodeList.Count == codes2.pCodeList.Count)
					{
						for (int i = 0; i < codes1.pCodeList.Count; i++)
						{
							if (codes1.pCodeList[i] != codes2.pCodeList[i])
							{
								return false;
							}
						}
						return true;
					}
				}
				else if (codes1.pCodeList == null && codes2.pCodeList == null)
				{
					return true;
				}
			}
			else if (codes1 == null && codes2 == null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// CheckCodeList runs first so the source list exists. The clone then gets its own list, so
		/// neither copy sees the other's later edits.
		/// </summary>
		public object Clone()
		{
			CheckCodeList();
			CommutationProfileCodesEx commutationProfileCodesEx = MemberwiseClone() as CommutationProfileCodesEx;
			commutationProfileCodesEx.pCodeList = new System.Collections.Generic.List<CommutationProfileCode>();
			foreach (CommutationProfileCode pCode in pCodeList)
			{
				commutationProfileCodesEx.pCodeList.Add(pCode);
			}
			return commutationProfileCodesEx;
		}

		public override string ToString()
		{
			return "[" + GetSerializationString() + "]";
		}
	}
}
