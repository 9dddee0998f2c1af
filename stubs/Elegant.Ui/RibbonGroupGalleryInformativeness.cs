// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>The informativeness kind of a gallery in a ribbon group.</summary>
    public class RibbonGroupGalleryInformativeness : ControlInformativeness
    {
        public RibbonGroupGalleryInformativeness(object level) : base(level)
        {
        }
    }
}
