namespace MediaLibraryContracts
{
    /// <summary>
    /// A stream profile a capture device offers; Tags keeps the device's own profile object.
    /// </summary>
    public class MediaProfile
    {
        public MediaProfile()
        {
        }

        public MediaProfile(int index, string name, string token)
        {
            Index = index;
            Name = name;
            Token = token;
        }

        public int Index { get; set; }
        public string Name { get; set; }
        public string Token { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public object Tags { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
