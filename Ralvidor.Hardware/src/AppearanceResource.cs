namespace Ralvidor.Hardware
{
    /// <summary>
    /// How a device's electrodes are shown and how a commutation is made for them.
    /// </summary>
    public struct AppearanceResource
    {
        public ElectrodeNumericMode NumericMode;

        public CreateCommutationMode CreateMode;

        /// <summary>What the user may set for the electrodes: any of them, the polygraphic ones (as the device allows, as the user chose), the referents.</summary>
        public bool ANYCustomizable;
        public bool BIOCustomizable;
        public bool BIOUserCustomizable;
        public bool ReferentsCustomizable;
    }
}
