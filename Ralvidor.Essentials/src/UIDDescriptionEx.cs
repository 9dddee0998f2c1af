namespace Ralvidor.Essentials
{
    /// <summary>
    /// Defaults of one UID, or of a UID range (FirstUID .. LastUID) whose name holds a {0} for the
    /// number in the range. Coordinates are degrees: Phi runs left to right, Theta front to back;
    /// -1 means none.
    /// </summary>
    public class UIDDescriptionEx
    {
        public UID uid;
        public UID FirstUID;
        public UID LastUID;
        public UTID Type;
        public USTID SubType;
        public string Name;
        public float fPhi;
        public float fTheta;
        public int StandardOrder;
        public int HeadOrder;
        public GenericAlign DefaultAlign;
        public MeasureUnits MeasureUnit;

        public UIDDescriptionEx(UID uid, UTID Type, USTID SubType, string Name, float Phi, float Theta, int StandardOrder, int HeadOrder, GenericAlign DefaultAlign, MeasureUnits MeasureUnit)
            : this(uid, Type, SubType, Name, Phi, Theta, StandardOrder, HeadOrder, DefaultAlign, MeasureUnit, uid, uid)
        {
        }

        public UIDDescriptionEx(UID uid, UTID Type, USTID SubType, string Name, float Phi, float Theta, int StandardOrder, int HeadOrder, GenericAlign DefaultAlign, MeasureUnits MeasureUnit, UID FirstUID, UID LastUID)
        {
            this.uid = uid;
            this.Type = Type;
            this.SubType = SubType;
            this.Name = Name;
            this.fPhi = Phi;
            this.fTheta = Theta;
            this.StandardOrder = StandardOrder;
            this.HeadOrder = HeadOrder;
            this.DefaultAlign = DefaultAlign;
            this.MeasureUnit = MeasureUnit;
            this.FirstUID = FirstUID;
            this.LastUID = LastUID;
        }

        /// <summary>
        /// A scalp electrode: measured in volts, ordered by its place on the head.
        /// </summary>
        public UIDDescriptionEx(UID uid, UTID Type, USTID SubType, string Name, float Phi, float Theta, GenericAlign DefaultAlign)
            : this(uid, Type, SubType, Name, Phi, Theta, 1, 999, DefaultAlign, MeasureUnits.V)
        {
        }
    }
}
