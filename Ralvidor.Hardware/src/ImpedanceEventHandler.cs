namespace Ralvidor.Hardware
{
    /// <summary>
    /// Handles an impedance event of the input line.
    /// </summary>
    public delegate void ImpedanceEventHandler(object sender, ImpedanceEventArgs e);
}
