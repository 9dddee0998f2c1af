/*
 * Base panel for processing views. It holds window layout parameters, a link manager and a column
 * manager, and can paint an error message beside a warning icon. Subclasses override CheckErrors
 * to report problems; the base version reports none.
 */
using System.Windows.Forms;
using System.Drawing;
using Ralvidor.Media;
using Ralvidor.Parameters;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
    public abstract class ProcessingContainerBase : System.Windows.Forms.Panel
    {
        protected WindowLayoutParameters WindowPar;

        protected bool ShowErrorMessageEnabled = true;

        #region LinkMan
        public ProcessingLinkManagerBase LinkMan;

        #endregion

        #region ColumnMan
        public ColumnManager ColumnMan;

        #endregion

        /// <summary>
        /// Draws the warning icon at (16, 32) and the red text at (32, 32) in this control's font.
        /// </summary>
        protected virtual void RenderErrorMessage(Graphics TargetGraphics, string Text)
        {
            using (SolidBrush Brush = new SolidBrush(Color.Red))
            {
                TargetGraphics.DrawImageUnscaled(global::Ralvidor.EEG9.Properties.Resources.Sign_Warning, new Point(16, 32));
                TargetGraphics.DrawString(Text, this.Font, Brush, new Point(32, 32));
            }
        }

        // Для отладки, всегда возвращать false;
        public virtual bool CheckErrors(ref bool ZeroLinkCount)
        {
            // The ref flag is always set to true before returning, so callers of this base version
            // always see a zero link count alongside the false result.
            ZeroLinkCount = true;
            return false;
        }
    }
}
