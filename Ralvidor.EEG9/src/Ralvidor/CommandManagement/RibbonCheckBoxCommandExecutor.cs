/*
 * Links Elegant.Ui.CheckBox controls to commands. A Click runs the registered command, Enable sets
 * Enabled, and Check writes the command's checked state into the box's Checked property.
 */
using System;

namespace Ralvidor.CommandManagement
{
    public class RibbonCheckBoxCommandExecutor : CommandExecutor
    {
        public override void InstanceAdded(object item, Command cmd)
        {
            Elegant.Ui.CheckBox cb = (Elegant.Ui.CheckBox)item;
            // Removing first means the handler cannot be attached twice to the same box.
            cb.Click -= new EventHandler(ribbon_controlClick);
            cb.Click += new EventHandler(ribbon_controlClick);

            base.InstanceAdded(item, cmd);
        }

        public override void Enable(object item, bool bEnable)
        {
            Elegant.Ui.CheckBox cb = (Elegant.Ui.CheckBox)item;
            cb.Enabled = bEnable;
        }

        public override void Check(object item, bool bCheck)
        {
            Elegant.Ui.CheckBox cb = (Elegant.Ui.CheckBox)item;
            cb.Checked = bCheck;
        }

        void ribbon_controlClick(object sender, EventArgs args)
        {
            Command cmd = GetCommandForInstance(sender);
            cmd.Execute(sender);
        }
    }
}
