/*
 * Holds a private 2π constant and a static 1e-6 point and vector Tolerance.
 */
namespace App
{
    using Autodesk.AutoCAD.Geometry;

    public sealed class GeometryConstants
    {
        private const double TwoPi = 6.283185307179586;

        public GeometryConstants()
        {
        }

        private static Tolerance tolerance = new Tolerance(1E-06, 1E-06);
    }
}
