/*
 * Holds one full circle in conicRestrictCurve, built from nothing, an existing arc, a centre with
 * normal and radius, three points, or a database Circle. Every constructor makes a new
 * CircularArc3d from centre, normal and radius. The start and end angles of an input arc are
 * dropped, and the stored curve is a separate object from the caller's.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace App
{
    public sealed class ArcWrapper : IArcProvider
    {
        private const double PI_HALF = Math.PI / 2;
        private const double PI_2 = 2 * Math.PI;
        private CircularArc3d conicRestrictCurve;
        private Tolerance conicTolerance = new Tolerance(0.000001, 0.000001);

        public ArcWrapper()
        {
            conicRestrictCurve = new CircularArc3d();
        }
        public ArcWrapper(CircularArc3d arc)
        {
            conicRestrictCurve = new CircularArc3d(
                arc.Center,
                arc.Normal,
                arc.Radius);
        }

        public ArcWrapper(Point3d center, Vector3d normal, double radius)
        {
            conicRestrictCurve = new CircularArc3d(center, normal, radius);
        }
        public ArcWrapper(Point3d p1, Point3d p2, Point3d p3)
        {
            // The three-point arc is used only to find the centre, normal and radius.
            CircularArc3d conicSegment = new CircularArc3d(p1, p2, p3);
            conicRestrictCurve = new CircularArc3d(
                conicSegment.Center,
                conicSegment.Normal,
                conicSegment.Radius);
        }
        public ArcWrapper(Circle circle)
        {
            conicRestrictCurve = new CircularArc3d(
                circle.Center,
                circle.Normal,
                circle.Radius);
        }

    }
}
