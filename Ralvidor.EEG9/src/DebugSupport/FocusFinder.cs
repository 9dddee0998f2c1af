/*
 * Finds the control that currently has keyboard focus by walking each open form down the chain of
 * children whose ContainsFocus is set. Forms owned by another thread are searched on that thread
 * through Invoke.
 */
using System.Windows.Forms;
using System.Collections.Generic;

namespace Ralvidor.EEG9.DebugSupport
{
	internal class FocusFinder
	{
		
		public static Control ChildFocusFind(Control root)
		{
			if(root == null) return null;
			if(root.Focused) return root;
			foreach(Control c in root.Controls)
			{
				if(c.ContainsFocus)
				{
					// Descends only into the first child that reports ContainsFocus, and returns
					// null if the descent never reaches a control that is itself Focused.
					return ChildFocusFind(c);
				}
			}
			return null;
		}
		
		public static Control FocusFind()
		{
			// Iterates a snapshot list instead of Application.OpenForms itself.
			List<Form> forms = new List<Form>();
			foreach(Form f in Application.OpenForms)
			{
				forms.Add(f);	
			}
			foreach(Form f in forms)
			{
				Control focused = null;
				if(!f.InvokeRequired)
				{
					focused = ChildFocusFind(f);
				}
				else
				{
					f.Invoke((MethodInvoker)delegate()
					         {
					         	focused = ChildFocusFind(f);
					         });
				}
				if(focused != null) return focused;
			}
			return null;
		}
	}
}
