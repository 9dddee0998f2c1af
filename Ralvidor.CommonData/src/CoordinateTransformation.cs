using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Electrode angles in degrees: Theta from the front (Fpz 0) to the back (Oz 180), Phi from the
    /// left (T3 0) over the top (Cz 90, 90) to the right (T4 180). The head is drawn as the Lambert
    /// azimuthal equal-area projection about the vertex, nose up, the ear line at radius R.
    /// </summary>
    public static class CoordinateTransformation
    {
        const double Rad = Math.PI / 180;

        /// <summary>The point (x right, y down, from the head centre) where Phi, Theta is drawn.</summary>
        public static void SphereToLambertProjection(double R, double Phi, double Theta, ref double x, ref double y)
        {
            double sx = -Math.Sin(Theta * Rad) * Math.Cos(Phi * Rad);
            double sy = Math.Cos(Theta * Rad);
            double sz = Math.Sin(Theta * Rad) * Math.Sin(Phi * Rad);
            double k = R / Math.Sqrt(Math.Max(1 + sz, 1e-12));
            x = sx * k;
            y = -sy * k;
        }

        /// <summary>The angles of the point drawn at x, y (from the head centre); the inverse of SphereToLambertProjection.</summary>
        public static void LambertProjectionToSphere(double R, double x, double y, ref double Theta, ref double Phi)
        {
            double u = x / R, v = -y / R;
            double rho2 = Math.Min(u * u + v * v, 2);
            double sz = 1 - rho2;
            double f = Math.Sqrt(1 + sz);
            double sx = u * f, sy = Math.Max(-1, Math.Min(1, v * f));
            Theta = Math.Acos(sy) / Rad;
            Phi = Math.Atan2(sz, -sx) / Rad;
        }

        /// <summary>
        /// The angles of Phi, Theta on the top-pole sphere the WinEEG format keeps: the point is
        /// drawn on the Lambert head of radius R, and each angle is 90 plus the arcsine of its
        /// offset (front for phi, right for theta) over 2R. So the vertex is 90, 90, the midline has
        /// theta 90 with Fpz at phi 120 and Oz at 60, and the left ear line lies at theta 60. The
        /// WinEEG export fixes only those midline points (its derived Fpz, Cz, Oz); the rest of the
        /// rule is chosen to agree with them.
        /// </summary>
        public static void SphereToTopPoleSphere(double Phi, double Theta, ref double phi, ref double theta, double R)
        {
            double x = 0, y = 0;
            SphereToLambertProjection(R, Phi, Theta, ref x, ref y);
            phi = 90 + Math.Asin(Math.Max(-1, Math.Min(1, -y / (2 * R)))) / Rad;
            theta = 90 + Math.Asin(Math.Max(-1, Math.Min(1, x / (2 * R)))) / Rad;
        }
    }
}
