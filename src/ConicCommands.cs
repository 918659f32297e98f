/*
 * Holds the plug-in's commands, which all work on the active document. CONICFIT collects
 * conditions until they weigh five, turns their counts into one of six ArcFitter constructions,
 * and adds the result to the current space as a circle or as a 24-vertex polyline. The drag
 * commands open a picked entity for write and run a jig from the point nearest the pick. They copy
 * the jig's result into the entity and commit only when the drag ends with OK. The arc drags refit
 * a conic through five of the polyline's vertices, so they work on polylines like those Sample
 * writes.
 */
namespace App
{
    using System.Collections.Generic;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.Runtime;

    /// <summary>
    /// The plug-in's commands: the settings dialog, conic fitting, and the drag jigs.
    /// </summary>
    public sealed class ConicCommands
    {
        [CommandMethod("CONICSETTINGS")]
        public void ShowSettings()
        {
            // The dialog is disposed once the modal dialog has closed.
            using (SettingsDialog dialog = new SettingsDialog())
                Application.ShowModalDialog(dialog);
        }

        /// <summary>
        /// Five conditions: a point, a point with its tangent (counting twice) or a tangent line.
        /// A circle is added as a circle, any other conic as a polyline of 24 samples.
        /// </summary>
        [CommandMethod("CONICFIT")]
        public void FitConic()
        {
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            List<Point3d> points = new List<Point3d>();
            List<LinePointPair> pairs = new List<LinePointPair>();
            List<Line3d> lines = new List<Line3d>();
            // A point with its tangent fixes two conditions, so a pair counts twice. For example,
            // Tangent, Point, Point, Point weigh 2+1+1+1 = 5. A Tangent chosen at weight 4 brings
            // the total to 6, which Fit rejects.
            while (points.Count + 2 * pairs.Count + lines.Count < 5)
            {
                PromptResult kind = editor.GetKeywords("\nCondition [Point/Tangent/Line]: ", "Point", "Tangent", "Line");
                // Any status other than OK ends the command with nothing added.
                if (kind.Status != PromptStatus.OK)
                    return;
                // For a tangent, the first point asked for is the point of contact.
                PromptPointResult first = editor.GetPoint(kind.StringResult == "Line" ? "\nFirst point of the line: " : "\nPoint: ");
                if (first.Status != PromptStatus.OK)
                    return;
                if (kind.StringResult == "Point")
                {
                    points.Add(first.Value);
                    continue;
                }
                PromptPointResult second = editor.GetPoint(kind.StringResult == "Line" ? "\nSecond point of the line: " : "\nSecond point of its tangent: ");
                if (second.Status != PromptStatus.OK)
                    return;
                if (kind.StringResult == "Line")
                    lines.Add(new Line3d(first.Value, second.Value));
                else
                    pairs.Add(new LinePointPair(new Line3d(first.Value, second.Value), first.Value));
            }
            ArcFitter fitter = Fit(points, pairs, lines);
            if (fitter == null)
            {
                editor.WriteMessage("\nThese conditions make none of the six forms: 5 points; a tangent and 3 points; 2 tangents and a point; 2 tangents and a line; a tangent and 3 lines; 5 lines.\n");
                return;
            }
            Curve3d curve = fitter.GetCurve();
            CircularArc3d circle = curve as CircularArc3d;
            // A null curve means the conditions matched a form, but the fitter built no conic.
            if (curve == null)
                editor.WriteMessage("\nNo conic: the conditions are degenerate, or the first two contacts have parallel tangents or lie on two branches.\n");
            else if (circle != null)
            {
                // A full circle is added, built from the fitted arc's centre, normal and radius.
                AddToDrawing(new Circle(circle.Center, circle.Normal, circle.Radius));
                editor.WriteMessage(string.Format(System.Globalization.CultureInfo.InvariantCulture, "\nCircle: centre {0}, radius {1:R}.\n", circle.Center, circle.Radius));
            }
            else
            {
                AddToDrawing(Sample(curve));
                editor.WriteMessage("\nConic: a polyline of 24 points.\n");
            }
        }

        [CommandMethod("CONICELLIPSE")]
        public void DragEllipseEnd()
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            PromptEntityResult pick = document.Editor.GetEntity("\nSelect an ellipse arc near the end to move: ");
            if (pick.Status != PromptStatus.OK)
                return;
            using (Transaction transaction = document.Database.TransactionManager.StartTransaction())
            {
                // For any other entity this is null; returning without Commit leaves the drawing
                // unchanged.
                Ellipse ellipse = transaction.GetObject(pick.ObjectId, OpenMode.ForWrite) as Ellipse;
                if (ellipse == null)
                {
                    document.Editor.WriteMessage("\nThat is not an ellipse.\n");
                    return;
                }
                // The jig starts from the point on the ellipse nearest the pick and works in the
                // current UCS.
                EllipseJig jig = new EllipseJig(ellipse.GetClosestPointTo(pick.PickedPoint, false), ellipse, document.Editor.CurrentUserCoordinateSystem);
                if (document.Editor.Drag(jig).Status != PromptStatus.OK)
                    return;
                Ellipse dragged = (Ellipse) jig.DraggedEntity;
                // Only the angles are copied back; the centre, axes and ratio stay as they were.
                ellipse.StartAngle = dragged.StartAngle;
                ellipse.EndAngle = dragged.EndAngle;
                transaction.Commit();
            }
        }

        /// <summary>
        /// Rational: the middle weight follows the drag.
        /// </summary>
        [CommandMethod("CONICARC")]
        public void DragConicArcEnd()
        {
            DragConicArc(true);
        }

        /// <summary>
        /// Plain: the weights stay as they are.
        /// </summary>
        [CommandMethod("CONICARCPLAIN")]
        public void DragPlainConicArcEnd()
        {
            DragConicArc(false);
        }

        private static void DragConicArc(bool rational)
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            PromptEntityResult pick = document.Editor.GetEntity("\nSelect a conic arc polyline near the end to move: ");
            if (pick.Status != PromptStatus.OK)
                return;
            using (Transaction transaction = document.Database.TransactionManager.StartTransaction())
            {
                Polyline polyline = transaction.GetObject(pick.ObjectId, OpenMode.ForWrite) as Polyline;
                // Sample writes exactly 24 vertices; shorter polylines are refused.
                if (polyline == null || polyline.NumberOfVertices < 24)
                {
                    document.Editor.WriteMessage("\nThat is not a conic arc of 24 points.\n");
                    return;
                }
                int last = polyline.NumberOfVertices - 1;
                // The five-point form is fed the first, last, middle and quarter vertices. With 24
                // vertices, last = 23, and integer division gives the indices 0, 23, 11, 5 and 17.
                ArcFitter fitter = new ArcFitter(polyline.GetPoint3dAt(0), polyline.GetPoint3dAt(last), polyline.GetPoint3dAt(last / 2),
                    polyline.GetPoint3dAt(last / 4), polyline.GetPoint3dAt(3 * last / 4));
                if (fitter.GetCurve() == null)
                {
                    document.Editor.WriteMessage("\nNo conic runs through its vertices.\n");
                    return;
                }
                Point3d picked = polyline.GetClosestPointTo(pick.PickedPoint, false);
                Matrix3d ucs = document.Editor.CurrentUserCoordinateSystem;
                Polyline dragged;
                if (rational)
                {
                    SplineCurveJig jig = new SplineCurveJig(picked, polyline, fitter, ucs);
                    if (document.Editor.Drag(jig).Status != PromptStatus.OK)
                        return;
                    dragged = (Polyline) jig.DraggedEntity;
                }
                else
                {
                    SplinePolylineJig jig = new SplinePolylineJig(picked, polyline, fitter, ucs);
                    if (document.Editor.Drag(jig).Status != PromptStatus.OK)
                        return;
                    dragged = (Polyline) jig.DraggedEntity;
                }
                // Every vertex from 0 to last is overwritten with the dragged polyline's 2D
                // vertex, so the dragged polyline must have at least as many vertices.
                for (int i = 0; i <= last; i++)
                    polyline.SetPointAt(i, dragged.GetPoint2dAt(i));
                transaction.Commit();
            }
        }

        /// <summary>
        /// The ArcFitter form that the conditions make, or null when they make none.
        /// </summary>
        private static ArcFitter Fit(List<Point3d> points, List<LinePointPair> pairs, List<Line3d> lines)
        {
            // The key is "points/pairs/lines", so two tangents and a point give "1/2/0". The order
            // in which conditions were entered matters only within each list.
            string form = points.Count + "/" + pairs.Count + "/" + lines.Count;
            switch (form)
            {
                case "5/0/0": return new ArcFitter(points[0], points[1], points[2], points[3], points[4]);
                case "3/1/0": return new ArcFitter(pairs[0], points[0], points[1], points[2]);
                case "1/2/0": return new ArcFitter(pairs[0], pairs[1], points[0]);
                case "0/2/1": return new ArcFitter(pairs[0], pairs[1], lines[0]);
                case "0/1/3": return new ArcFitter(pairs[0], lines[0], lines[1], lines[2]);
                case "0/0/5": return new ArcFitter(lines[0], lines[1], lines[2], lines[3], lines[4]);
                // Any other mix, including a total of six, makes no form.
                default: return null;
            }
        }

        /// <summary>
        /// The 24 samples that the jigs also write, as a polyline in the curve's plane.
        /// </summary>
        private static Polyline Sample(Curve3d curve)
        {
            PointOnCurve3d[] samples = curve.GetSamplePoints(24);
            // The normal comes from samples 0, 8 and 23; for a planar curve this is the plane's
            // normal. Nearly collinear samples, with a cross product below 1e-12, fall back to +Z.
            Vector3d normal = (samples[8].Point - samples[0].Point).CrossProduct(samples[23].Point - samples[0].Point);
            normal = normal.Length < 1e-12 ? Vector3d.ZAxis : normal.GetNormal();
            Plane plane = new Plane(Point3d.Origin, normal);
            Polyline polyline = new Polyline();
            polyline.Normal = normal;
            // The plane passes through the origin, so the elevation of sample 0 along the normal
            // lifts the 2D vertices back into the curve's plane.
            polyline.Elevation = samples[0].Point.GetAsVector().DotProduct(normal);
            for (int i = 0; i < samples.Length; i++)
                polyline.AddVertexAt(i, samples[i].Point.Convert2d(plane), 0.0, 0.0, 0.0);
            return polyline;
        }

        private static void AddToDrawing(Entity entity)
        {
            Database database = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTableRecord space = (BlockTableRecord) transaction.GetObject(database.CurrentSpaceId, OpenMode.ForWrite);
                space.AppendEntity(entity);
                // Registering the new entity with the transaction makes the commit keep it.
                transaction.AddNewlyCreatedDBObject(entity, true);
                transaction.Commit();
            }
        }
    }
}
