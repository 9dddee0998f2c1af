using System;

namespace Ralvidor.Essentials
{
    /// <summary>
    /// Position of an electrode on the head: Phi (left to right) and Theta (front to back).
    /// </summary>
    [Serializable]
    public class Coordinate : ICloneable
    {
        public double Phi { get; set; }
        public double Theta { get; set; }

        // place on a map drawn from the coordinates
        public float X { get; set; }
        public float Y { get; set; }
        public double R { get; set; }
        public int Index { get; set; }
        public UID uid { get; set; }

        public Coordinate() { }

        public Coordinate(double Phi, double Theta)
        {
            this.Phi = Phi;
            this.Theta = Theta;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return Phi + ";" + Theta;
        }
    }
}
