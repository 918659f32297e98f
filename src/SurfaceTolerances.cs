/*
 * Holds only a private static 1e-6 point and vector Tolerance.
 */
namespace App
{
    using Autodesk.AutoCAD.Geometry;

    public sealed class SurfaceTolerances
    {
        public SurfaceTolerances()
        {
        }

        private static Tolerance tolerance = new Tolerance(1E-06, 1E-06);
    }
}
