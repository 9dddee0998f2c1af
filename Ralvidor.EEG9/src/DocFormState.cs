using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Состояние формы в любом из документовых режимов
	/// </summary>
	class DocFormState
	{
        /// <summary>
        /// Размеры границ формы
        /// </summary>
		public Rectangle Bounds;

        /// <summary>
        /// Состояние окна
        /// </summary>
		public FormWindowState WindowState;
	}
}
