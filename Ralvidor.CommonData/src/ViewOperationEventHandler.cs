/*
 * The handler signature for a view operation, given its sender and parameters.
 */
namespace Ralvidor.CommonData
{
    public delegate void ViewOperationEventHandler(object sender, ViewOperationEventArgs e);
}
