/*
 * Links Elegant.Ui.SplitButton controls to commands through their ButtonClick event. Enable sets
 * Enabled, and Check does nothing. The toggle variant derives from this class and reuses its event
 * wiring.
 */
using System;

namespace Ralvidor.CommandManagement
{
    public class RibbonSplitButtonCommandExecutor : CommandExecutor
    {
        public override void InstanceAdded(object item, Command cmd)
        {
            Elegant.Ui.SplitButton btn = (Elegant.Ui.SplitButton)item;
            // Removing first means the handler cannot be attached twice to the same control.
            btn.ButtonClick -= new EventHandler(ribbon_controlClick);
            btn.ButtonClick += new EventHandler(ribbon_controlClick);

            base.InstanceAdded(item, cmd);
        }

        public override void Enable(object item, bool bEnable)
        {
            Elegant.Ui.SplitButton btn = (Elegant.Ui.SplitButton)item;
            btn.Enabled = bEnable;
        }

        public override void Check(object item, bool bCheck)
        {
            //no actions
        }

        void ribbon_controlClick(object sender, EventArgs args)
        {
            Command cmd = GetCommandForInstance(sender);
            cmd.Execute(sender);
        }
    }
}
