/*
 * Adds two edge collections to the base parameters: EdgeList_old, stored as Ligature elements, and
 * EdgeList, stored under Edges. GetEdgeParameters selects an entry from EdgeList_old by value.
 * Clone copies both collections item by item.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
	public class CalcParametersAdvanced : CalcParametersBase
	{
		[XmlElement(ElementName = "Ligature")]
		public List<EdgeParameters> EdgeList_old;
		[XmlElement(ElementName = "Edges")]
		public EdgeSet EdgeList;

		/// <summary>
		/// Returns the last edge whose EdgeFromValue is at or below Value and stops at the first
		/// larger start, so the list is expected to be in ascending order. With starts 0.0, 0.1,
		/// 0.2 and 0.3, a value of 0.25 gives the 0.2 edge, and a value below the first start gives
		/// null.
		/// </summary>
		public EdgeParameters GetEdgeParameters(Double Value)
		{
			Int32 idx = -1;
			for (Int32 i = 0; i < EdgeList_old.Count; i++)
				if(Value >= EdgeList_old[i].EdgeFromValue)
					idx = i;
				else if(Value < EdgeList_old[i].EdgeFromValue)
					break;
			if (idx == -1)
				return null;
			else
				return EdgeList_old[idx];
		}

		public override void SetDefaults()
		{

		}
		public override void Validate()
		{
			base.Validate();
		}
		public override object Clone()
		{
			// EdgeList_old and EdgeList are both deep copied, so the clone shares no edge
			// objects with the original.
			CalcParametersAdvanced R = (CalcParametersAdvanced)base.Clone();
			if (EdgeList != null)
			{
				R.EdgeList = new EdgeSet();
				foreach (EdgeParameters E in EdgeList)
					R.EdgeList.Add((EdgeParameters)E.Clone());
			}
			if (EdgeList_old != null)
			{
				R.EdgeList_old = new List<EdgeParameters>();
				foreach (EdgeParameters E in EdgeList_old)
					R.EdgeList_old.Add((EdgeParameters)E.Clone());
			}
			else
			{ 
				R.EdgeList_old = null;
			}
			return R;
		}
	}
}
