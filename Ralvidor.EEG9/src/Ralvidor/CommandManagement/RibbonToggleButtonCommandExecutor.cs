/*
 * Links Elegant.Ui.ToggleButton controls to commands. A Click runs the registered command, Enable
 * sets Enabled, and Check shows the command's state through the button's Pressed property.
 */
using System;

namespace Ralvidor.CommandManagement
{
    public class RibbonToggleButtonCommandExecutor : CommandExecutor
    {
        public override void InstanceAdded(object item, Command cmd)
        {
            Elegant.Ui.ToggleButton btn = (Elegant.Ui.ToggleButton)item;
            // Removing first means the handler cannot be attached twice to the same button.
            btn.Click -= new EventHandler(ribbon_controlClick);
            btn.Click += new EventHandler(ribbon_controlClick);

            base.InstanceAdded(item, cmd);
        }

        public override void Enable(object item, bool bEnable)
        {
            Elegant.Ui.ToggleButton btn = (Elegant.Ui.ToggleButton)item;
            btn.Enabled = bEnable;
        }

        public override void Check(object item, bool bCheck)
        {
            Elegant.Ui.ToggleButton btn = (Elegant.Ui.ToggleButton)item;
            btn.Pressed = bCheck;
        }

        void ribbon_controlClick(object sender, EventArgs args)
        {
            Command cmd = GetCommandForInstance(sender);
            cmd.Execute(sender);
        }
    }
}
