/*
 * Links Elegant.Ui.Button controls to commands. A Click runs the command registered for that
 * button, and Enable sets its Enabled property; Check does nothing.
 */
using System;

namespace Ralvidor.CommandManagement
{
    public class RibbonButtonCommandExecutor : CommandExecutor
    {
        public override void InstanceAdded(object item, Command cmd)
        {
            Elegant.Ui.Button btn = (Elegant.Ui.Button)item;
            // Removing first means the handler cannot be attached twice to the same button.
            btn.Click -= new EventHandler(ribbon_controlClick);
            btn.Click += new EventHandler(ribbon_controlClick);

            base.InstanceAdded(item, cmd);
        }

        public override void Enable(object item, bool bEnable)
        {
            Elegant.Ui.Button btn = (Elegant.Ui.Button)item;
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
