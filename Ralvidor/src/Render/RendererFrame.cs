/*
 * A GDI renderer whose host device context is the whole screen. It always treats its working size
 * as valid, and its Drop only draws overlay elements onto the back context and reports false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Ralvidor.Win32API;
using Ralvidor.CommonData;

namespace Ralvidor.Render
{
    public class RendererFrame : RendererDC
    {
        
        public RendererFrame()
        {
            platformType = RendererType.GDI_FRAME;
        }

        public override bool WorkingSizeValid(Control TargetControl)
        {
            return true;
        }

        protected override IntPtr GetHostDC()
        {
            return Win32.GetDC(IntPtr.Zero);
        }

        public void SetOffsets()
        {
        }


        public override bool Drop(Rectangle PrimaryRect, int PrimaryOffset, Rectangle SecondaryRect, int SecondaryOffset)
        {
            DrawOverlayElements(_back_hDC, PrimaryRect.Width, PrimaryRect.Height);

            return false;
        }
    }
}
