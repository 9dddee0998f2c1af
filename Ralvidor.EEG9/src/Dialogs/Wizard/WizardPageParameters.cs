namespace Ralvidor.EEG9.Dialogs.Wizard
{
    /// <summary>
    /// Defines details for instantiation a wizard page
    /// </summary>
    public class WizardPageParameters
    {
        public string Text = null;
        /// <summary>
        /// Kind of page associated with it's parameters
        /// </summary>
        public WizardPageKind PageKind { get; private set; }
        /// <summary>
        /// Whether the page is only for reading information or editing it
        /// </summary>
        public bool KeySettings { get; set; }
        /// <summary>
        /// Is page implicitly shown first
        /// </summary>
        public bool Default { get; set; }
        /// <summary>
        /// Another type of "Default": is the page is shown in several pages
        /// </summary>
        public bool Available { get; set; }

        /// <summary>
        /// With this overload, pages are available by default.
        /// </summary>
        public WizardPageParameters(WizardPageKind PageKind)
        {
            this.PageKind = PageKind;
            KeySettings = false;
            Default = false;
            Available = true;
        }
        /// <summary>
        /// Unlike the one-argument constructor, Available defaults to false here. A call with only
        /// PageKind resolves to the other constructor and gets Available true.
        /// </summary>
        public WizardPageParameters(WizardPageKind PageKind, bool keycheck = false,
                    bool expert = false, bool available = false)
        {
            this.PageKind = PageKind;
            this.KeySettings = keycheck;
            this.Default = expert;
            this.Available = available;
        }
        public override string ToString()
        {
            return "Kind= " + PageKind.ToString() + " Key= " + KeySettings.ToString() + " Avail= " + Available.ToString();
        }
    }
}
