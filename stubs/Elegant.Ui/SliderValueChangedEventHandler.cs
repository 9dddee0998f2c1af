// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    public delegate void SliderValueChangedEventHandler(object sender, SliderValueChangedEventArgs e);
}
