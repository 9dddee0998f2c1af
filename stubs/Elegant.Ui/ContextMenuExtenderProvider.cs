// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>Gives controls a ContextMenu shown on a right click.</summary>
    [ProvideProperty("ContextMenu", typeof(System.Windows.Forms.Control))]
    public class ContextMenuExtenderProvider : Component, IExtenderProvider
    {
        private readonly Dictionary<System.Windows.Forms.Control, ContextMenu> menus = new Dictionary<System.Windows.Forms.Control, ContextMenu>();

        public ContextMenuExtenderProvider()
        {
        }

        public ContextMenuExtenderProvider(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public bool CanExtend(object extendee)
        {
            return extendee is System.Windows.Forms.Control;
        }

        public ContextMenu GetContextMenu(System.Windows.Forms.Control control)
        {
            ContextMenu menu;
            return menus.TryGetValue(control, out menu) ? menu : null;
        }

        public void SetContextMenu(System.Windows.Forms.Control control, ContextMenu menu)
        {
            if (!menus.ContainsKey(control))
                control.MouseUp += Control_MouseUp;
            menus[control] = menu;
        }

        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            ContextMenu menu = GetContextMenu((System.Windows.Forms.Control)sender);
            if (e.Button == MouseButtons.Right && menu != null)
                menu.Show((System.Windows.Forms.Control)sender, e.Location);
        }
    }
}
