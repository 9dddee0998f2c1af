namespace Ralvidor.CommonData
{
    /// <summary>
    /// Handles a change of the impedance options.
    /// </summary>
    public delegate void ImpedanceOptionsChangedEventHandler(object sender, ImpedanceOptionsChangedEventArgs e);
}
