/*
 * Pairs a 3D line with a point and returns each through a getter; the default constructor holds a
 * default-constructed Line3d and the world origin.
 */
namespace App
{
    using Autodesk.AutoCAD.Geometry;
    using System.Runtime.CompilerServices;

    public sealed class LinePointPair
    {
        private Line3d line;
        private Point3d point;

        public LinePointPair()
        {
            this.line = new Line3d();
            this.point = Point3d.Origin;
        }

        public LinePointPair(Line3d line, Point3d point)
        {
            this.line = line;
            this.point = point;
        }

        public Point3d GetPoint()
        {
            return this.point;
        }

        /// <summary>
        /// Returns the stored Line3d instance itself, so changes made through it show in this pair.
        /// </summary>
        public Line3d GetLine()
        {
            return this.line;
        }
    }
}
