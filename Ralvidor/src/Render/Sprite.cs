using System.Collections.Generic;


using Ralvidor.ObsaNor.Depository;


namespace Ralvidor.Render {
	/// <summary>
	/// SpriteComparer
	/// </summary>
	public class SpriteComparer:System.Collections.Generic.IComparer<Sprite> {
		int System.Collections.Generic.IComparer<Sprite>.Compare(Sprite ro1,Sprite ro2) {
			// A null sprite compares as less than any non-null sprite.
			if(ro1==null)	return ro2==null ? 0 : -1;
			if(ro2==null)	return 1;
			// Sprites order by expanded offset, then by absolute time; if either has no occurrence
			// they compare as equal.
			if(ro1.Occurrence_Link!=null && ro2.Occurrence_Link!=null) {
				if(ro1.Occurrence_Link.ExpandedOffset < ro2.Occurrence_Link.ExpandedOffset) return -1;
				if(ro1.Occurrence_Link.ExpandedOffset > ro2.Occurrence_Link.ExpandedOffset) return 1;
				if(ro1.Occurrence_Link.ExpandedOffset == ro2.Occurrence_Link.ExpandedOffset) {
					if(ro1.Occurrence_Link.AbsoluteDateTime < ro2.Occurrence_Link.AbsoluteDateTime) return -1;
					if(ro1.Occurrence_Link.AbsoluteDateTime > ro2.Occurrence_Link.AbsoluteDateTime) return 1;
					}
				}
			return 0;
			}

		}

	/// <summary>
	/// Графический объект, связанный с событием
	/// </summary>
	public class Sprite {
		/// <summary>
		/// Графический ресурс
		/// </summary>
		public GraphicResource Resource;
		/// <summary>
		/// Связанное событие
		/// </summary>
		public GraphicOccurrence Occurrence_Link;
		/// <summary>
		/// Начальный внутренний индекс
		/// </summary>
		public int InternalStartIndex;
		/// <summary>
		/// Конечный внутренний индекс
		/// </summary>
		public int InternalStopIndex;

		/// <summary>
		/// True if resource has a valid vertical position
		/// </summary>
		public bool VerticalZoneValid {
			get {
				// A negative Top marks a resource with no vertical position yet.
				return this.Resource!=null && !(this.Resource.Top<0);
				}
			}

		/// <summary>
		/// Конструктор
		/// </summary>
		public Sprite() {
			// -1 in both indices means no internal range is assigned yet.
			this.InternalStartIndex=-1;
			this.InternalStopIndex=-1;
			}

		/// <summary>
		/// Строковое представление
		/// </summary>
		public override string ToString() {
			if(this.Occurrence_Link!=null)	return this.Occurrence_Link.ToString()+" "+this.Occurrence_Link.ExpandedOffset.ToString();
			return "-";
			}
		}
	}
