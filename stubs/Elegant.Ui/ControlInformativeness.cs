// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>The informativeness kind of a control and its current level.</summary>
    public class ControlInformativeness
    {
        public ControlInformativeness(object level)
        {
            Level = level;
        }

        public object Level { get; }
    }
}
