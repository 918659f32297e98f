/*
 * Reshapes a degree-2 rational curve by dragging and shows it as a polyline. Sampler reads the
 * cursor. Update projects the cursor onto a plane and snaps it to the curve held by geometry. It
 * then sets the dragged end control point, places the middle control point where a line along the
 * curve direction meets guideLine, derives the middle weight from a midpoint ratio, and writes
 * sampled points into the polyline.
 */
namespace App
{
    using System;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;

    public sealed partial class SplineCurveJig : EntityJig
    {
        private Point3d curvePoint;
        private Point3d intersectionPoint;
        private Point3d referencePoint;
        private Point3d cursorPoint;
        private Point3d basePoint;
        private Line3d perpendicularLine;
        private Line3d guideLine;
        private int pointIndex;
        private ArcFitter geometry;
        private Point3d startPoint;
        private Point3d endPoint;
        private Plane drawingPlane;
        private Plane projectionPlane;
        private Vector3d firstDirection;
        private Plane viewPlane;
        private Vector3d secondDirection;
        private NurbCurve3d curve;
        private Point3dCollection controlPoints;
        private DoubleCollection weights;
        private KnotCollection knots;

        protected override SamplerStatus Sampler(JigPrompts jp)
        {
            JigPromptPointOptions options = new JigPromptPointOptions(Resources.SelectPoint) {
                UseBasePoint = true,
                BasePoint = this.basePoint,
                Cursor = CursorType.RubberBand
            };
            options.UserInputControls = UserInputControls.Accept3dCoordinates;
            PromptPointResult result = jp.AcquirePoint(options);
            if (result.Status == PromptStatus.OK)
            {
                // An unchanged cursor returns NoChange, so Update is skipped.
                if (this.cursorPoint == result.Value)
                {
                    return SamplerStatus.NoChange;
                }
                this.cursorPoint = result.Value;
                return SamplerStatus.OK;
            }
            return SamplerStatus.Cancel;
        }

        protected override bool Update()
        {
            Point3d projected;
            try
            {
                // The cursor is projected along firstDirection when it lies on viewPlane and along
                // secondDirection otherwise.
                if (this.viewPlane.IsOn(this.cursorPoint))
                {
                    projected = this.cursorPoint.Project(this.projectionPlane, this.firstDirection);
                }
                else
                {
                    projected = this.cursorPoint.Project(this.projectionPlane, this.secondDirection);
                }
                this.curvePoint = this.geometry.GetCurve().GetClosestPointTo(projected).Point;
                // A closest point equal, within the default tolerance, to the stored start or end
                // triggers geometry.Calculate(); the ends are then reread from the curve's
                // interval and the search is repeated on the recalculated curve.
                if (this.curvePoint.IsEqualTo(this.startPoint) || this.curvePoint.IsEqualTo(this.endPoint))
                {
                    this.geometry.Calculate();
                    this.startPoint = this.geometry.GetCurve().EvaluatePoint(this.geometry.GetCurve().GetInterval().LowerBound);
                    this.endPoint = this.geometry.GetCurve().EvaluatePoint(this.geometry.GetCurve().GetInterval().UpperBound);
                    this.curvePoint = this.geometry.GetCurve().GetClosestPointTo(projected).Point;
                }
                this.perpendicularLine = new Line3d(this.curvePoint, this.geometry.GetDirectionAt(this.curvePoint));
                Point3d[] pointArray = this.perpendicularLine.IntersectWith(this.guideLine);
                // An empty intersection, as with parallel lines, makes this index throw, and the
                // catch returns false.
                this.intersectionPoint = pointArray[0];
                Point3d midPoint = CurveTolerances.MidPoint(this.curvePoint, this.referencePoint);
                Point3d projectedPoint = this.geometry.GetProjectedPoint(midPoint, this.intersectionPoint, this.geometry.GetCurve());
                // The ratio is midpoint-to-projected over midpoint-to-intersection, and weight =
                // ratio / (1 - ratio), so 0.5 gives 1.0 and 0.25 gives 1/3.
                double ratio = midPoint.DistanceTo(projectedPoint) / midPoint.DistanceTo(this.intersectionPoint);
                double weight = ratio / (1.0 - ratio);
                if (this.curve != null)
                {
                    // NurbCurve3d wraps native geometry, so the previous curve is disposed before
                    // each rebuild.
                    this.curve.Dispose();
                }
                // pointIndex selects the dragged end control point, while index 1 is the middle
                // point whose weight was just derived.
                this.controlPoints[this.pointIndex] = this.curvePoint;
                this.controlPoints[1] = this.intersectionPoint;
                this.weights[1] = weight;
                this.curve = new NurbCurve3d(2, this.knots, this.controlPoints, this.weights, false);
                Polyline polyline = base.Entity as Polyline;
                PointOnCurve3d[] samplePoints = this.curve.GetSamplePoints(24);
                int vertex = 0;
                // Samples fill vertices from 0 upward, so the polyline must already have that many
                // vertices; a failing write, or an entity that is not a Polyline, throws and
                // Update returns false.
                foreach (PointOnCurve3d sample in samplePoints)
                {
                    polyline.SetPointAt(vertex++, sample.Point.Convert2d(this.drawingPlane));
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
