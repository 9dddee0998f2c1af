namespace MediaLibraryContracts
{
    /// <summary>
    /// What a discovery found: a device's name, its kind and where to reach it.
    /// </summary>
    public abstract class DiscoveryInfo
    {
        public enum Type
        {
            Any,
            Factory,
            Wsd,
            DShow,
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
