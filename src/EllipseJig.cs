/*
 * Lets the user drag one end of an elliptical arc around its own ellipse. The constructor clones
 * the ellipse as the dragged entity, keeps a full-turn copy for the closest-point search, and
 * picks the end nearer the picked point. The jig then alternates Sampler, which reads the cursor,
 * and Update, which projects the cursor onto the ellipse and rewrites that end's angle on the
 * clone. The constructor only reads the source ellipse.
 */
namespace App
{
    using System;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;

    public sealed class EllipseJig : EntityJig
    {
        private Point3d cursorPoint;
        private Point3d basePoint;
        private Point3d closestPoint;
        private bool editStart;
        private double angle;
        private Ellipse fullEllipse;
        private Plane ellipsePlane;
        private Vector3d viewDirection;
        private Plane viewPlane;
        private Vector3d xDirection;

        public EllipseJig(Point3d point, Ellipse ellipse, Matrix3d transform) : base((Entity) ellipse.Clone())
        {
            this.cursorPoint = point;
            this.ellipsePlane = new Plane(ellipse.Center, ellipse.Normal);
            // A 0 to 2π copy lets the closest-point search reach any position on the ellipse, not
            // only the current arc, so the end can be dragged past its present extent.
            this.fullEllipse = new Ellipse(ellipse.Center, ellipse.Normal, ellipse.MajorAxis, ellipse.RadiusRatio, 0.0, 6.283185307179586);
            double startDistance = ellipse.GetDistAtPoint(point);
            double totalLength = ellipse.GetDistanceAtParameter(ellipse.EndParam);
            // Compares the arc length up to the pick against half the arc: on a 10-unit arc a pick
            // at 3 edits the start, and a pick exactly at 5 also edits the start.
            if (startDistance <= (totalLength * 0.5))
            {
                this.editStart = true;
                this.basePoint = ellipse.StartPoint;
            }
            else
            {
                this.editStart = false;
                this.basePoint = ellipse.EndPoint;
            }
            Point3d viewPoint = (Point3d) Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(Resources.ViewVariableName);
            this.viewDirection = viewPoint.GetAsVector().TransformBy(transform);
            this.xDirection = Vector3d.XAxis.TransformBy(transform);
            // The plane passes through the transformed origin and takes the transformed X axis as
            // its normal; Update uses it only to choose the projection direction.
            this.viewPlane = new Plane(Point3d.Origin.TransformBy(transform), this.xDirection);
        }

        internal Entity DraggedEntity
        {
            get { return base.Entity; }
        }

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
                // An unchanged cursor returns NoChange, so Update and the redraw are skipped.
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
                // A cursor lying on viewPlane is projected onto the ellipse plane along the view
                // direction; any other cursor is projected along the X direction.
                if (this.viewPlane.IsOn(this.cursorPoint))
                {
                    projected = this.cursorPoint.Project(this.ellipsePlane, this.viewDirection);
                }
                else
                {
                    projected = this.cursorPoint.Project(this.ellipsePlane, this.xDirection);
                }
                this.closestPoint = this.fullEllipse.GetClosestPointTo(projected, this.viewDirection, false);
                // The parameter is converted to an angle because StartAngle and EndAngle are set
                // as angles.
                this.angle = this.fullEllipse.GetAngleAtParameter(this.fullEllipse.GetParameterAtPoint(this.closestPoint));
                if (this.editStart)
                {
                    ((Ellipse) base.Entity).StartAngle = this.angle;
                }
                else
                {
                    ((Ellipse) base.Entity).EndAngle = this.angle;
                }
            }
            catch (Exception)
            {
                // Any exception in the projection, the search or the angle assignment is
                // swallowed, and false is reported instead of the exception propagating.
                return false;
            }
            return true;
        }
    }
}
