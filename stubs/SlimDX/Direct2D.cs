// Stand-in for SlimDX.Direct2D's bitmap: a handle the callers only keep.
namespace SlimDX.Direct2D
{
    public class Bitmap
    {
    }
}
