// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>The informativeness kind of a gallery outside a ribbon group.</summary>
    public class GalleryInformativeness : ControlInformativeness
    {
        public GalleryInformativeness(object level) : base(level)
        {
        }
    }
}
