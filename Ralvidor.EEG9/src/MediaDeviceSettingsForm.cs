/*
 * Builds a fixed dialog in code that lists a network camera session's media profiles. Setup fills
 * the list and preselects the profile whose token matches the description's stored profile id; OK
 * copies the selected profile's token and name into that description, while Cancel leaves it as it
 * was. Setup must run before OK is pressed, since Store writes to the description Setup keeps.
 */
using System;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Media.Onvif;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Settings of a network camera just connected: which of its stream profiles the recording
    /// takes. The choice is kept in the device description on OK.
    /// </summary>
    internal class MediaDeviceSettingsForm : Form
    {
        private readonly ListBox listProfiles = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private MediaLibraryContracts.media.Profile[] profiles = new MediaLibraryContracts.media.Profile[0];
        private MediaDeviceDescription description;

        public MediaDeviceSettingsForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(360, 240);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Store();
            AcceptButton = ok;
            CancelButton = cancel;
            // Right-to-left flow with Cancel added first puts Cancel at the right edge and OK to
            // its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // The list goes in before the button panel, so the panel takes the bottom strip and
            // the list fills the rest.
            Controls.Add(listProfiles);
            Controls.Add(buttons);
        }

        /// <summary>Lists the session's profiles, the description's own one selected (else the first).</summary>
        public void Setup(OnvifSession Session, MediaDeviceDescription Description)
        {
            description = Description;
            Text = Description.Name;
            // A null profile list becomes empty, so the loop and Store's bounds check still work.
            profiles = Session.MediaProfiles ?? new MediaLibraryContracts.media.Profile[0];
            listProfiles.Items.Clear();
            int selected = profiles.Length > 0 ? 0 : -1;
            for (int i = 0; i < profiles.Length; i++)
            {
                var encoder = profiles[i].VideoEncoderConfiguration;
                // E.g. a profile "main" at 1920x1080 shows as "main (1920x1080)"; without an
                // encoder or resolution only the name shows.
                listProfiles.Items.Add(encoder != null && encoder.Resolution != null
                    ? string.Format("{0} ({1}x{2})", profiles[i].Name, encoder.Resolution.Width, encoder.Resolution.Height)
                    : profiles[i].Name);
                // The loop does not stop at a match, so if tokens repeat, the last match is
                // selected.
                if (Description.MediaProfile != null && profiles[i].token == Description.MediaProfile.Id)
                {
                    selected = i;
                }
            }
            listProfiles.SelectedIndex = selected;
        }

        private void Store()
        {
            int i = listProfiles.SelectedIndex;
            // With nothing selected (-1), the description keeps its earlier profile.
            if (i >= 0 && i < profiles.Length)
            {
                description.MediaProfile = new MediaDeviceProfile { Id = profiles[i].token, Name = profiles[i].Name };
            }
        }
    }
}
