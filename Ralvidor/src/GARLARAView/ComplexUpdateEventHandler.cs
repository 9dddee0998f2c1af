/*
 * Signature for handlers receiving a combined plot, dashboard and derivations update.
 */
namespace Ralvidor.GARLARAView
{
    public delegate void ComplexUpdateEventHandler(object sender, ComplexUpdateEventArgs e);
}
