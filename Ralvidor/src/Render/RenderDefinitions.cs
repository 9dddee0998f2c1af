/*
 * Declares the renderer's enums: how colours combine, gradient directions, pen styles, renderer
 * states and core error codes. Several names are aliases and compare equal to another member.
 */
using System.Xml.Serialization;

namespace Ralvidor.Render
{
  public enum ColorCombinationMode
  {
    Unknown              = -1,
    Uniform              = 0,
    SemiTransparent      = 1,
    Blended              = 2,
    AntiAliased          = 3,
    BlendedOnTransparent = 4,
    DoesNotMatter        = 9
  }

  public enum GradientFillMode : uint
  {
    /// <summary>
    /// Each corner has its own hex digit (TopL 0x0001, TopR 0x0010, BottomL 0x0100, BottomR
    /// 0x1000), and each direction pairs two corners. Horizontal 0x0101 is TopL | BottomL, and
    /// Diagonal1 0x1001 is TopL | BottomR.
    /// </summary>
    Horizontal = 0x0101,
    Vertical   = 0x0011,
    Diagonal1  = 0x1001,
    Diagonal2  = 0x0110,
    TopL       = 0x0001,
    TopR       = 0x0010,
    BottomL    = 0x0100,
    BottomR    = 0x1000
  }

  public enum PenLineStyle
  {
    Solid,
    Dashed
  }

  /// <summary>
  /// Ready, Normal and Good all equal OK (0). After Unknown 1 come Lost 2, NotReset 3,
  /// WorkingAreaInvalid 4 and Null 5, with Suffering and Overdead aliasing Lost and Null.
  /// </summary>
  public enum RendererState
  {
    [XmlIgnore] Ready = OK,
    [XmlIgnore] Normal = OK,
    OK = 0,
    Good = OK,
    Unknown = 1,
    Lost,
    NotReset,
    WorkingAreaInvalid,
    Null,
    // Names the EEG window uses: working, lost (to be reset), gone.
    Suffering = Lost,
    Overdead = Null
  }

  /// <summary>
  /// OK is 0, and the other codes fall in two ranges. Those from 0x1000 cover device, back buffer,
  /// resolution, tier and remote failures; those from 0x2000 cover platform, device type and depth
  /// stencil failures.
  /// </summary>
  public enum Renderer_CoreErrorCode : uint
  {
    OK                     = 0x0000,
    Undetermined           = 0x0001,
    DeviceCreatefailed     = 0x1001,
    BackBufferCreatefailed = 0x1002,
    ResolutionNotSupported = 0x1018,
    LowTier                = 0x1020,
    RemoteNotSupported     = 0x1030,
    PlatformUnavailable    = 0x2000,
    PlatformCreateFailed   = 0x2001,
    DeviceTypeFailed       = 0x2003,
    DepthStencilFailed     = 0x2004
  }
}
