/*
 * Handler signature for progress meter commands sent with value and text.
 */
namespace Ralvidor.CommonData
{
    public delegate void ProgressMeterEventHandler(object sender, ProgressMeterCommandEventArgs e);
}
