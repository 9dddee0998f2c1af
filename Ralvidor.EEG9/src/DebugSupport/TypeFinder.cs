/*
 * Collects every control of the given type or a subtype, depth-first in pre-order, starting with
 * root itself. A null root gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

namespace Ralvidor.EEG9.DebugSupport
{
	static class TypeFinder
	{
		public static List<Control> Find(Control root, Type target_type)
		{
			List<Control> list = new List<Control>();
			FindHelper(root, target_type, list);
			return list;
		}
		
		private static void FindHelper(Control root, Type target_type, List<System.Windows.Forms.Control> list)
		{
			if(root == null) return;
			if(target_type.IsInstanceOfType(root))
			{
				list.Add(root);
			}
			
			foreach(Control c in root.Controls)
			{
				FindHelper(c, target_type, list);
			}
		}
	}
}
