// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>Holds the licence key the program hands the library; the stand-in checks nothing.</summary>
    public static class RibbonLicenser
    {
        public static string LicenseKey { get; set; }
    }
}
