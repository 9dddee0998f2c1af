/*
 * Handler signature for events reporting what a plot view did to an occurrence.
 */
namespace Ralvidor.GARLARAView
{
    public delegate void OccurrenceOperationEventHandler(object sender, OccurrenceOperationEventArgs e);
}
