using System;

using System.Drawing;

using Ralvidor.Win32API;

using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

using Ralvidor.Parameters;
using Ralvidor.CommonData;

using System.Windows.Forms;

using CommonData=Ralvidor.CommonData;
using Ralvidor.GARLARAView;


namespace Ralvidor.GARLARAView {
	internal class SampleSequenceRace {
		public int Index;

		/// <summary>
		/// Первый тик обычного диапазона данных в пределах состава мероприятия
		/// </summary>
		public long RenderTicStart;
		/// <summary>
		/// Тик перед последним тиком состава мероприятия
		/// </summary>
		public long RenderTicStop;
		/// <summary>
		/// Количество тиков под графиком с учетом горизонтального масштаба
		/// </summary>
		public long RenderTicOffset;
		/// <summary>
		/// Количество тиков состава мероприятия
		/// </summary>
		public int RenderTicCount;
		/// <summary>
		/// Смещение состава мероприятия в графических единицах, рассчитанное для актуального масштаба (без учета фоновых данных)
		/// </summary>
		public double SmartX;
		public double SmartX_Reserved;


		/// <summary>
		/// Множитель для состава мероприятия от диаграммы (по умолчанию 1)
		/// </summary>
		public double TimeStretch {
			get {
				return this.timeStretch;
				}
			set {
				this.timeStretch=value;
				}
			}

		public Ralvidor.ObsaNor.DataSource DataSourceLink;
		//------------------------------------------------------------
		/// <summary>
		/// Выдать строковое представление (для разработчиков)
		/// </summary>
		/// <returns>Строкове представление</returns>
		public override string ToString() {
			string s="";

			return s;
			}
	//------------------------------------------------------------
		
		/// <summary>
		/// Множитель для состава мероприятия от диаграммы (по умолчанию 1)
		/// </summary>
		private double timeStretch=1;
		}

	/// <summary>
	/// One sample sequence for rendering
	/// </summary>
	internal class SampleSequence {
		/// <summary>
		/// Веа состава мероприятия
		/// </summary>
		public SampleSequenceRace Race;

		/// <summary>
		/// Associated Dfx channel
		/// </summary>
		public Ralvidor.ObsaNor.ViewCompositeChannel CompositeChannelLink;

		/// <summary>
		/// Верхний предел
		/// </summary>
		public int TopLimit;

		/// <summary>
		/// Нижний предел
		/// </summary>
		public int BottomLimit;

		/// <summary>
		/// Y Coordinate of a sample at current sensor position
		/// </summary>
		public int YDetect;

		/// <summary>
		/// Catalog Tic at a sample with YDetect
		/// </summary>
		public long TicDetect;

		/// <summary>
		/// Y stretch factor
		/// </summary>
		public double YStretch;


		/// <summary>
		/// Счетчик веса трассы
		/// </summary>
		public float Weight=1;
		/// <summary>
		/// Сдвиг шкалы значения активным сечением
		/// </summary>
		public float WeightShift=0.01f;

		/// <summary>
		/// Верхняя граница трассы в относительных единицах
		/// </summary>
		public float TopWeightEdge=1;
		/// <summary>
		/// Нижняя граница трассы в относительных единицах
		/// </summary>
		public float BottomWeightEdge=1;

		/// <summary>
		/// Высота полосы трассы
		/// </summary>
		public float GapHeight;

		/// <summary>
		/// Left coordinate of client area part
		/// </summary>
		public float EnclosingLeft;
		/// <summary>
		/// Top coordinate of client area part
		/// </summary>
		public float EnclosingTop;

		/// <summary>
		/// Client area part Width
		/// </summary>
		public float EnclosingWidth;
		/// <summary>
		/// Client area part Height
		/// </summary>
		public float EnclosingHeight;

		/// <summary>
		/// Область гибкой кнопки
		/// </summary>
		public System.Drawing.Rectangle ButtonRect=System.Drawing.Rectangle.Empty;
		/// <summary>
		/// Индекс графического объекта данной кнопки в массиве ресурсов
		/// </summary>
		public int ButtonDrawingIndex=-1;
		/// <summary>
		/// Zero line
		/// </summary>
		public int ZeroLine;



		public bool Encloses(int Y,bool GapsEnabled) {
			// With gaps enabled, the band above the trace (GapHeight tall) also counts as part of
			// it; the bottom edge is always exclusive.
			if(GapsEnabled)	return (Y>=this.EnclosingTop-this.GapHeight) && (Y<this.EnclosingTop+this.EnclosingHeight);
			else	return (Y>=this.EnclosingTop) && (Y<this.EnclosingTop+this.EnclosingHeight);
			}

		public override string ToString() {
			// Throws if CompositeChannelLink is null.
			return this.CompositeChannelLink.Name;
			}

		}
	}
