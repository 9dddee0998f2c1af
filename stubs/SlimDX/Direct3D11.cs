// Stand-in for SlimDX.Direct3D11's texture: a handle the callers only keep.
namespace SlimDX.Direct3D11
{
    public class Texture2D
    {
    }
}
