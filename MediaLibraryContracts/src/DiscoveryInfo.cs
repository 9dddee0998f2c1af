namespace MediaLibraryContracts
{
    /// <summary>
    /// What a discovery found: a device's name, its kind and where to reach it.
    /// </summary>
    public abstract class DiscoveryInfo
    {
        /// <summary>
        /// Flags: DiscoveryService asks HasFlag for each kind it searches, so Any and Factory
        /// (what EEGStudio asks the factory for) hold them all.
        /// </summary>
        [System.Flags]
        public enum Type
        {
            Wsd = 1,
            DShow = 2,
            Any = Wsd | DShow,
            Factory = Wsd | DShow,
            ONVIF = Wsd,
            DirectShow = DShow,
        }

        protected DiscoveryInfo(Type infoType, string name)
        {
            InfoType = infoType;
            Name = name;
        }

        public Type InfoType { get; private set; }
        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
