/*
 * The signature of handlers that receive the rectangle a TransferRectEventArgs carries.
 */
namespace Ralvidor.CommonData
{
    public delegate void TransferRectEventHandler(object sender, TransferRectEventArgs e);
}
