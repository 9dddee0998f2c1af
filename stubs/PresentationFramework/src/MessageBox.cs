// Stand-in for WPF's System.Windows.MessageBox (PresentationFramework), which Mono lacks: the message is shown in a Windows Forms message box.
namespace System.Windows
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            System.Windows.Forms.MessageBox.Show(messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}
