/*
 * Signature of EventGridChanged handlers, which grid editors raise with themselves and
 * GridChangedEventArgs.
 */
namespace Ralvidor.EEG9
{
    public delegate void GridChangedEventHandler(object sender, GridChangedEventArgs e);
}
