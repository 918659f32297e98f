/*
 * Prepares a drag that turns a copy of the chosen polyline into a quadratic NURBS curve. It
 * records the moving end, the fixed end and the fitter's direction there as a guide line. It also
 * records the fitted conic's end points and planes through the origin, the fixed end and the
 * transformed origin. Finally it sets three control points with unit weights and clamped knots.
 * The base class receives a clone, and DraggedEntity returns that entity.
 */
namespace App
{
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;

    public sealed partial class SplinePolylineJig
    {
        /// <summary>
        /// The end of the polyline nearer the picked point moves along the fitted conic; the other
        /// end stays, with its tangent as the line that the middle control point slides on.
        /// </summary>
        public SplinePolylineJig(Point3d point, Polyline polyline, ArcFitter fitter, Matrix3d transform) : base((Entity) polyline.Clone())
        {
            this.cursorPoint = point;
            this.geometry = fitter;
            // The comparison is <=, so a tie picks the start as the moving end.
            bool moveStart = point.DistanceTo(polyline.StartPoint) <= point.DistanceTo(polyline.EndPoint);
            // The index selects the first or last of the three control points set below.
            this.pointIndex = moveStart ? 0 : 2;
            this.basePoint = moveStart ? polyline.StartPoint : polyline.EndPoint;
            this.referencePoint = moveStart ? polyline.EndPoint : polyline.StartPoint;
            this.guideLine = new Line3d(this.referencePoint, fitter.GetDirectionAt(this.referencePoint));
            // The end points are taken at the fitter curve's lower and upper parameters and can
            // differ from the polyline's ends.
            this.startPoint = fitter.GetCurve().EvaluatePoint(fitter.GetCurve().GetInterval().LowerBound);
            this.endPoint = fitter.GetCurve().EvaluatePoint(fitter.GetCurve().GetInterval().UpperBound);
            this.drawingPlane = new Plane(Point3d.Origin, polyline.Normal);
            this.projectionPlane = new Plane(this.referencePoint, polyline.Normal);
            // Unboxing to Point3d throws if the variable holds another type.
            Point3d viewPoint = (Point3d) Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(Resources.ViewVariableName);
            this.firstDirection = viewPoint.GetAsVector().TransformBy(transform);
            this.secondDirection = Vector3d.XAxis.TransformBy(transform);
            // The plane's normal is the transformed X axis; the view direction is kept separately
            // in firstDirection.
            this.viewPlane = new Plane(Point3d.Origin.TransformBy(transform), this.secondDirection);
            this.controlPoints = new Point3dCollection { polyline.StartPoint, CurveTolerances.MidPoint(polyline.StartPoint, polyline.EndPoint), polyline.EndPoint };
            this.weights = new DoubleCollection { 1.0, 1.0, 1.0 };
            // Three control points with six knots give degree 6 − 3 − 1 = 2. The repeated end
            // knots pin the curve to the first and last control points.
            this.knots = new KnotCollection { 0.0, 0.0, 0.0, 1.0, 1.0, 1.0 };
        }

        /// <summary>
        /// This returns the base class's entity, which the constructor seeded with a clone of the
        /// polyline.
        /// </summary>
        internal Entity DraggedEntity
        {
            get { return base.Entity; }
        }
    }
}
