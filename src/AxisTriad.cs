/*
 * Stores an origin and two points as an axis triad; by default the origin sits at the world
 * origin, with one point on the X axis and one on the Y axis.
 */
namespace App
{
    using Autodesk.AutoCAD.Geometry;

    public sealed class AxisTriad
    {
        private Point3d origin;
        private Point3d xPoint;
        private Point3d yPoint;

        public AxisTriad()
        {
            this.origin = Point3d.Origin;
            this.xPoint = new Point3d(1.0, 0.0, 0.0);
            this.yPoint = new Point3d(0.0, 0.1, 0.0);
        }

        /// <summary>
        /// Stores the three points as given, with no check that they are distinct or non-collinear.
        /// </summary>
        public AxisTriad(Point3d origin, Point3d xPoint, Point3d yPoint)
        {
            this.origin = origin;
            this.xPoint = xPoint;
            this.yPoint = yPoint;
        }
    }
}
