using System;
using System.Drawing;

using DXSlim=SlimDX;
using XNAGame=Microsoft.Xna;
using XNA=Microsoft.Xna.Framework.Graphics;
using SlimDX.Direct3D9;
using DX11=SlimDX.Direct3D11;
using DX2D=SlimDX.Direct2D;

using Win32=Ralvidor.Win32API.Win32;


namespace Ralvidor.Render {
	
	/// <summary>
	/// Дескриптор графического ресурса
	/// </summary>
	public class GraphicResource {
		/// <summary>
		/// Get Width
		/// </summary>
		public int Width { get; set; }
		/// <summary>
		/// Height
		/// </summary>
		public int Height { get; set; }
		/// <summary>
		/// Left
		/// </summary>
		public int Left { get; set; }
		/// <summary>
		/// Top
		/// </summary>
		public int Top { get; set; }

		/// <summary>
		/// Rectangle
		/// </summary>
		public Rectangle Rect { get { return new Rectangle(this.Left,this.Top,this.Width,this.Height); } }

		/// <summary>
		/// ZoneTop
		/// </summary>
		public int ZoneTop { get; set; }
		/// <summary>
		/// ZoneBottom
		/// </summary>
		public int ZoneBottom { get; set; }

		/// <summary>
		/// Конструктор
		/// </summary>
		public GraphicResource() {
			this.Left=0;
			this.Top=0;
			this.Width=0;
			this.Height=0;
			this.ZoneTop=0;
			this.ZoneBottom=0;
			this.Transparent=false;
			this.Deployed=false;
			}

		/// <summary>
		/// Прозрачность
		/// </summary>
		public bool Transparent;

		/// <summary>
		/// PrimaryTextWidth
		/// </summary>
		public int PrimaryTextWidth;
		/// <summary>
		/// SecondaryTextWidth
		/// </summary>
		public int SecondaryTextWidth;

		/// <summary>
		/// True if successfully deployed
		/// </summary>
		public bool Deployed;
		}

	/// <summary>
	/// Дескриптор графического ресурса на основе системного DC
	/// </summary>
	public class GraphicResourceDC:GraphicResource {
		/// <summary>
		/// The bitmap
		/// </summary>
		internal IntPtr hBitmap=IntPtr.Zero;

		/// <summary>
		/// DC
		/// </summary>
		internal IntPtr hDC=IntPtr.Zero;

		/// <summary>
		/// Конструктор
		/// </summary>
		public GraphicResourceDC() {
			}
		}

	/// <summary>
	/// Дескриптор графического ресурса на основе GDIPlus.Bitmap
	/// </summary>
	public class GraphicResourceGDIPlus:GraphicResource	{
		/// <summary>
		/// The Bitmap
		/// </summary>
		public Bitmap Bmp;
		/// <summary>
		/// Конструктор
		/// </summary>
		public GraphicResourceGDIPlus() {
			}
		}

	/// <summary>
	/// Дескриптор графического ресурса на основе XNA
	/// </summary>
	public class GraphicResourceXNA : GraphicResource {
		/// <summary>
		/// The Texture2D
		/// </summary>
		internal XNA.Texture2D texture;
		/// <summary>
		/// Конструктор
		/// </summary>
		public GraphicResourceXNA() {
			}
		}

	/// <summary>
	/// Дескриптор графического ресурса на основе SlimDX9
	/// </summary>
	public class GraphicResourceSlimDX9:GraphicResource {
		/// <summary>
		/// The texture
		/// </summary>
		internal Texture texture;
		/// <summary>
		/// Конструктор
		/// </summary>
		public GraphicResourceSlimDX9() {
			}
		}

	/// <summary>
	/// Дескриптор графического ресурса на основе SlimDX11
	/// </summary>
	public class GraphicResourceSlimDX11:GraphicResource {
		/// <summary>
		/// The texture
		/// </summary>
		internal DX11.Texture2D texture;
		/// <summary>
		/// Конструктор
		/// </summary>
		public GraphicResourceSlimDX11() {
			}
		}

	/// <summary>
	/// Дескриптор графического ресурса на основе SlimDX2D
	/// </summary>
	public class GraphicResourceSlimDX2D:GraphicResource {
		/// <summary>
		/// The bitmap
		/// </summary>
		internal DX2D.Bitmap bitmap;
		/// <summary>
		/// Конструктор
		/// </summary>
		public GraphicResourceSlimDX2D() {
			}
		}
	}
