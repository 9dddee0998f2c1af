/*
 * Links Elegant.Ui.Gallery controls to commands through their ButtonClick event, running the
 * command registered for the gallery. Enable sets Enabled, and Check does nothing.
 */
using System;

namespace Ralvidor.CommandManagement
{
    public class RibbonSplitGalleryCommandExecutor : CommandExecutor
    {
        public override void InstanceAdded(object item, Command cmd)
        {
            Elegant.Ui.Gallery galleryBtn = (Elegant.Ui.Gallery)item;
            // Removing first means the handler cannot be attached twice to the same gallery.
            galleryBtn.ButtonClick -= new EventHandler(ribbon_controlClick);
            galleryBtn.ButtonClick += new EventHandler(ribbon_controlClick);

            base.InstanceAdded(item, cmd);
        }

        public override void Enable(object item, bool bEnable)
        {
            Elegant.Ui.Gallery btn = (Elegant.Ui.Gallery)item;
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
