namespace Ralvidor.EEG9
{
	public delegate void TransferRectEventHandler(object sender, TransferRectEventArgs e);
}
