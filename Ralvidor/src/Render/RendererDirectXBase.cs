/*
 * Abstract base for DirectX renderers whose only shared behavior here is to report a back-buffer
 * factor of 1.15.
 */
using Ralvidor.Win32API;


namespace Ralvidor.Render
{
    public abstract class RendererDirectXBase : RendererBase
    {
        const double OFFSCREEN_BUFFER_FACTOR = 1.15;

        public RendererDirectXBase()
            : base()
        {
        }

        public override double GetBackBufferFactor()
        {
            return OFFSCREEN_BUFFER_FACTOR;
        }

        protected void CheckTier()
        {
        }
    }
}
