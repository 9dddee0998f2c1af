/*
 * An accelerated renderer on the DirectX base. Its own behaviour is only setting DIRECTX11XNA with
 * ACCELERATED, which turns on antialiased text.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Ralvidor.CommonData;
using Ralvidor.Win32API;

namespace Ralvidor.Render
{
    public class RendererSharpDX11Light : RendererDirectXBase
    {
        public RendererSharpDX11Light() : base()
        {
            platformType = RendererType.DIRECTX11XNA | RendererType.ACCELERATED;
        }

    }
}
