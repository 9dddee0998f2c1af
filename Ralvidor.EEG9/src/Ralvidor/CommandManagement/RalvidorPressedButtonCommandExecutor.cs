/*
 * Links PressedButton controls to commands and runs the command on mouse down rather than on
 * click. Enable toggles the button's Enabled property, and Check does nothing.
 */
namespace Ralvidor.CommandManagement
{
    public class RalvidorPressedButtonCommandExecutor : CommandExecutor
    {
        public override void InstanceAdded(object item, Command cmd)
        {
            Ralvidor.EEG9.Controls.PressedButton btn = (Ralvidor.EEG9.Controls.PressedButton)item;
            // The handler is removed before it is added, so the control never holds two copies of
            // it; delegates to the same method on the same instance compare equal.
            btn.MouseDown -= new System.Windows.Forms.MouseEventHandler(controlMouseDown);
            btn.MouseDown += new System.Windows.Forms.MouseEventHandler(controlMouseDown);

            base.InstanceAdded(item, cmd);
        }

        public override void Enable(object item, bool bEnable)
        {
            Ralvidor.EEG9.Controls.PressedButton btn = (Ralvidor.EEG9.Controls.PressedButton)item;
            btn.Enabled = bEnable;
        }

        public override void Check(object item, bool bCheck)
        {
            //no actions
        }

        void controlMouseDown(object sender, System.Windows.Forms.MouseEventArgs args)
        {
            // The lookup key is the same control object that was registered in InstanceAdded.
            Command cmd = GetCommandForInstance(sender);
            cmd.Execute(sender);
        }
    }
}
