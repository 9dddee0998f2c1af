namespace Ralvidor.EEG9.Dialogs
{
	public delegate void DateTimeChangedEventHandler(object sender, DateTimeChangedEventArgs e);
}
