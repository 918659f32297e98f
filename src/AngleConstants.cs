/*
 * Holds a private π/2 constant and a static 1e-6 point and vector Tolerance.
 */
namespace App
{
    using Autodesk.AutoCAD.Geometry;

    public sealed class AngleConstants
    {
        private const double HalfPi = 1.5707963267948966;

        public AngleConstants()
        {
        }

        private static Tolerance tolerance = new Tolerance(1E-06, 1E-06);
    }
}
