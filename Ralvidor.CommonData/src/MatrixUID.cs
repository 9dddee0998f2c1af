using Ralvidor.Essentials;

namespace Ralvidor.CommonData
{
    /// <summary>A contact of an average matrix with its weight and alignment.</summary>
    public class MatrixUID
    {
        public UID UID;
        public int Weight;
        public GenericAlign Align;

        public MatrixUID(UID UID, int Weight, GenericAlign Align)
        {
            this.UID = UID;
            this.Weight = Weight;
            this.Align = Align;
        }
    }
}
