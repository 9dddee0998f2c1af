namespace Ralvidor.Parameters
{
    using System.Drawing;
    using System.Xml.Serialization;
    using Ralvidor.CommonData;
    using Ralvidor.Essentials;
    using System;

    /// <summary>
    /// Drawing settings for one connection line between two electrodes. Clone copies Color deeply
    /// and every other field shallowly.
    /// </summary>
    public class LigatureRender: ICloneable, IComparable
    {
        public bool Active = true;
        /// <summary>
        /// -1 means no electrode has been assigned yet.
        /// </summary>
        public int ElectrodeIndex1 = -1;
        public int ElectrodeIndex2 = -1;

        public UID ScopeUID = UID.NONE;
        public double Value;

        public ColorStorage Color = new ColorStorage ((uint)0x80404040);

        public LigatureDrawStyle Style = LigatureDrawStyle.Solid;           // тип рисования концов 
        
        /// <summary>
        /// A CurveFactor exactly equal to this value is the flag for drawing a straight line. Any
        /// other value produces a curve drawn as a point array, so the comparison depends on exact
        /// float equality.
        /// </summary>
        public const float NoCurveFactor = 1000;                            // если Curve именно такое то линию рисуем как объект типа Line иначе как массив точек
        public float CurveFactor = 1000;                                    // подгон параметра в формуле "впалости линии" в карте

        public float WidenessFactor = 1.0f;                                 // фактор "разнесения" так ставится значение одного конца линии

        public float ExtrudeLength;                                         // длина "выступления" - тоесть когда концы одной линии попали в одну электроду
                                                                            // генерируется искусственный конец с тем же цветом....
        public bool Coincide;

        public bool ShowValue;                                              // по флагу рисуется или нет значение в виде текста на ту же сторону, где и указатель

        public PointF BeginPnt, EndPnt, CenterPnt;                          // используется для расчетов, нужно рисовать линию или массив точек

        public object Clone()
        {
            // ColorStorage is a reference type, so it has to be cloned separately. Otherwise the
            // clone and the original would share the same color object. The PointF fields are
            // value types and are copied by MemberwiseClone.
            LigatureRender pClone = (LigatureRender)MemberwiseClone();
            pClone.Color = (ColorStorage)Color.Clone();
            return pClone;
        }

        /// <summary>
        /// Sort order: active lines come before inactive ones, and among active lines the larger
        /// WidenessFactor comes first. Two inactive lines compare equal, and so does a comparison
        /// against null or a non-LigatureRender object.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            LigatureRender another = obj as LigatureRender;
            if (another == null)
                return 0;

            // Комбинация Active + Wideness
            if (Active && another.Active)
            {
                if (another.WidenessFactor < WidenessFactor)
                    return -1;
                if (another.WidenessFactor > WidenessFactor)
                    return 1;
            }
            else
            {
                if (!another.Active && Active)
                    return -1;
                if (another.Active && !Active)
                    return 1;
            }
            return 0;
        }

        public override string ToString()
        {
            return " El1: " + ElectrodeIndex1.ToString() + " El2: " + ElectrodeIndex2.ToString() + " Curve = " + CurveFactor.ToString() + "   " + Style.ToString();
        }

    }
}
