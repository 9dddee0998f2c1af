namespace Ralvidor.Hardware
{
    /// <summary>
    /// How a device's electrodes are shown and how a commutation is made for them.
    /// </summary>
    public struct AppearanceResource
    {
        public ElectrodeNumericMode NumericMode;

        public CreateCommutationMode CreateMode;
    }
}
