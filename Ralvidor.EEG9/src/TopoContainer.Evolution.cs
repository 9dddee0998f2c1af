/*
 * Holds shared rendering state for the class: the expression-control bottom shift and the cached
 * surround and gradient-scale bitmaps.
 */
using System.Drawing;

using Ralvidor.CommonData;
using Ralvidor.Converters;
using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
    partial class TopoContainer
    {
        private const float DefaultCurve = -0.333f;
        private int iExpressionShift = 0;

        private Bitmap SurroundBitmap = null;
        private Bitmap GradBmp = null;
    }
}
