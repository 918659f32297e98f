using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace App
{
    /// <summary>
    /// The projective constructions behind the fitting. Points and lines of the conic's plane are
    /// handled in homogeneous coordinates (x, y, 1) of a frame in that plane, so that parallel lines
    /// meet at infinity instead of failing. The fitted curve is the rational quadratic from point 1
    /// to point 2, whose control point is where tangents 1 and 2 meet and whose middle weight puts
    /// point 3 on it.
    /// </summary>
    public sealed partial class ArcFitter
    {
        private const double Tiny = 1e-12;
        private bool hasFrame;
        private Point3d frameOrigin;
        private Vector3d frameX;
        private Vector3d frameY;

        public enum ArcKind
        {
            Ellipse,
            Parabola,
            Hyperbola,
            Degenerate,
        }

        public Curve3d GetCurve()
        {
            return fittedCurve;
        }

        /// <summary>
        /// Five points on one circle.
        /// </summary>
        private bool LiesOnCircle(Point3d p1, Point3d p2, Point3d p3, Point3d p4, Point3d p5)
        {
            CircularArc3d circle = CircleThrough(p1, p2, p3);
            return circle != null && IsOnCircle(circle, p4) && IsOnCircle(circle, p5);
        }

        /// <summary>
        /// Four points on one circle that the line touches at the first point.
        /// </summary>
        private bool LiesOnCircle(Point3d p1, Point3d p2, Point3d p3, Point3d p4, Line3d t1)
        {
            CircularArc3d circle = CircleThrough(p1, p2, p3);
            return circle != null && IsOnCircle(circle, p4) && TouchesCircle(circle, p1, t1);
        }

        /// <summary>
        /// Three points on one circle that the lines touch at the first and second point.
        /// </summary>
        private bool LiesOnCircle(Point3d p1, Point3d p2, Point3d p3, Line3d t1, Line3d t2)
        {
            CircularArc3d circle = CircleThrough(p1, p2, p3);
            return circle != null && TouchesCircle(circle, p1, t1) && TouchesCircle(circle, p2, t2);
        }

        /// <summary>
        /// Tangent at a of the conic through a, b, c, d, e: Pascal's hexagon a a b c d e.
        /// </summary>
        private Line3d BuildTangent(Point3d a, Point3d b, Point3d c, Point3d d, Point3d e)
        {
            Vector3d pascal = Join(Meet(Join(H(a), H(b)), Join(H(d), H(e))), Meet(Join(H(b), H(c)), Join(H(e), H(a))));
            return LineThrough(a, Meet(Join(H(c), H(d)), pascal));
        }

        /// <summary>
        /// Tangent at target of the conic through a (touching ta there), target, c and d: Pascal's
        /// hexagon a a c target target d.
        /// </summary>
        private Line3d BuildTangent(Point3d a, Point3d target, Point3d c, Point3d d, Line3d ta)
        {
            Vector3d pascal = Join(Meet(Join(H(a), H(c)), Join(H(target), H(d))), Meet(Join(H(c), H(target)), Join(H(d), H(a))));
            return LineThrough(target, Meet(H(ta), pascal));
        }

        /// <summary>
        /// Tangent at p3 of the conic touching t1 at p1 and t2 at p2: Pascal's hexagon p1 p1 p2 p2 p3 p3.
        /// </summary>
        private Line3d BuildThirdTangent(Point3d p1, Point3d p2, Point3d p3, Line3d t1, Line3d t2)
        {
            Vector3d pascal = Join(Meet(H(t1), Join(H(p2), H(p3))), Meet(H(t2), Join(H(p3), H(p1))));
            return LineThrough(p3, Meet(Join(H(p1), H(p2)), pascal));
        }

        /// <summary>
        /// Where t3 touches the conic that touches t1 at p1 and t2 at p2: Brianchon's hexagon
        /// t1 t1 t2 t2 t3 t3.
        /// </summary>
        private bool TryFindThirdPoint(Point3d p1, Point3d p2, Line3d t1, Line3d t2, Line3d t3, out Point3d p3)
        {
            Vector3d brianchon = Meet(Join(H(p1), Meet(H(t2), H(t3))), Join(H(p2), Meet(H(t3), H(t1))));
            return ToPoint(Meet(H(t3), Join(Meet(H(t1), H(t2)), brianchon)), out p3);
        }

        /// <summary>
        /// Where tTarget touches the conic that touches tp at p and touches tc and td: Brianchon's
        /// hexagon tp tp tc tTarget tTarget td.
        /// </summary>
        private bool TryIntersect(Point3d p, Line3d tp, Line3d tTarget, Line3d tc, Line3d td, out Point3d contact)
        {
            Vector3d brianchon = Meet(Join(Meet(H(tp), H(tc)), Meet(H(tTarget), H(td))), Join(Meet(H(tc), H(tTarget)), Meet(H(td), H(tp))));
            return ToPoint(Meet(H(tTarget), Join(H(p), brianchon)), out contact);
        }

        /// <summary>
        /// Where t1 touches the conic that touches all five lines: Brianchon's hexagon t1 t1 t2 t3 t4 t5.
        /// </summary>
        private bool TryIntersect(Line3d t1, Line3d t2, Line3d t3, Line3d t4, Line3d t5, out Point3d contact)
        {
            Vector3d brianchon = Meet(Join(Meet(H(t1), H(t2)), Meet(H(t4), H(t5))), Join(Meet(H(t2), H(t3)), Meet(H(t5), H(t1))));
            return ToPoint(Meet(H(t1), Join(Meet(H(t3), H(t4)), brianchon)), out contact);
        }

        /// <summary>
        /// The kind of the conic that touches t1 at p1, t2 at p2, and t3. With the triangle p1, c, p2
        /// (c where t1 and t2 meet) its middle weight w has w² = l0·l2 / l1², l being t3 in that
        /// triangle's coordinates: below 1 an ellipse, 1 a parabola, above 1 (or negative, the two
        /// points on two branches) a hyperbola. A t3 through c, p1 or p2 leaves only the double line.
        /// </summary>
        private ArcKind Classify(Point3d p1, Point3d p2, Line3d t1, Line3d t2, Line3d t3)
        {
            Vector3d corner = Meet(H(t1), H(t2));
            if (corner.Length == 0.0)
                return ArcKind.Degenerate;
            if (Math.Abs(corner.Z) > Tiny)
                corner = corner / corner.Z;
            Vector3d line = H(t3);
            double l0 = line.DotProduct(H(p1));
            double l1 = line.DotProduct(corner);
            double l2 = line.DotProduct(H(p2));
            if (Math.Abs(l1) <= 1e-9 * corner.Length || Math.Abs(l0 * l2) <= 1e-9 * (1 + l0 * l0 + l2 * l2))
                return ArcKind.Degenerate;
            double squaredWeight = l0 * l2 / (l1 * l1);
            if (Math.Abs(squaredWeight - 1.0) <= 1e-9)
                return ArcKind.Parabola;
            return squaredWeight > 0.0 && squaredWeight < 1.0 ? ArcKind.Ellipse : ArcKind.Hyperbola;
        }

        /// <summary>
        /// The degenerate conic of points 1 and 2: the double line between them, or, through the
        /// corner, the two tangents from each point to where they meet.
        /// </summary>
        private void BuildDegenerate(bool throughCorner)
        {
            Point3d corner;
            if (throughCorner && tangent1 != null && tangent2 != null && ToPoint(Meet(H(tangent1), H(tangent2)), out corner))
                fittedCurve = new NurbCurve3d(1, new KnotCollection { 0, 0, 0.5, 1, 1 }, new Point3dCollection { point1, corner, point2 }, new DoubleCollection { 1, 1, 1 }, false);
            else
                fittedCurve = new NurbCurve3d(2, new KnotCollection { 0, 0, 0, 1, 1, 1 }, new Point3dCollection { point1, CurveTolerances.MidPoint(point1, point2), point2 }, new DoubleCollection { 1, 1, 1 }, false);
        }

        /// <summary>
        /// The rational quadratic from point 1 to point 2 through point 3. Point 3's barycentric
        /// coordinates b0, b1, b2 in the triangle point 1, corner, point 2 give the weight
        /// w = b1 / (2·sqrt(b0·b2)); w and -w give the same conic. A negative w draws the arc on the
        /// far side of the chord, through point 3, unless that arc would run through infinity: then
        /// the arc on the near side is drawn. Nothing is built for parallel tangents, for points 1
        /// and 2 on two branches, or for a point 3 on the chord.
        /// </summary>
        private void ComputeConic()
        {
            Point3d corner;
            if (tangent1 == null || tangent2 == null || !ToPoint(Meet(H(tangent1), H(tangent2)), out corner))
                return;
            Vector3d h0 = H(point1), h1 = H(corner), h2 = H(point2), x = H(point3);
            double area = Determinant(h0, h1, h2);
            double b0 = Determinant(x, h1, h2) / area;
            double b1 = Determinant(h0, x, h2) / area;
            double b2 = Determinant(h0, h1, x) / area;
            if (double.IsNaN(b1) || b0 * b2 <= 0.0)
                return;
            double weight = b1 / (2.0 * Math.Sqrt(b0 * b2));
            if (Math.Abs(weight) < 1e-9)
                return;
            if (weight <= -1.0)
                weight = -weight;
            fittedCurve = new NurbCurve3d(2, new KnotCollection { 0, 0, 0, 1, 1, 1 }, new Point3dCollection { point1, corner, point2 }, new DoubleCollection { 1, weight, 1 }, false);
        }

        /// <summary>
        /// Stretches the fitted arc along its conic past both ends, as far as the arc still runs
        /// through its old ends and middle; the arc is kept when no stretch does.
        /// </summary>
        public void Calculate()
        {
            NurbCurve3d arc = fittedCurve as NurbCurve3d;
            if (arc == null)
                return;
            Point3d start = arc.EvaluatePoint(0.0), middle = arc.EvaluatePoint(0.5), end = arc.EvaluatePoint(1.0);
            for (double reach = 0.5; reach > 0.001; reach /= 2.0)
            {
                point1 = arc.EvaluatePoint(-reach);
                point2 = arc.EvaluatePoint(1.0 + reach);
                point3 = middle;
                tangent1 = new Line3d(point1, GetDirectionAt(point1));
                tangent2 = new Line3d(point2, GetDirectionAt(point2));
                ComputeConic();
                if (fittedCurve != arc && IsOnCurve(start) && IsOnCurve(end))
                    return;
                fittedCurve = arc;
            }
        }

        /// <summary>
        /// Direction of the conic's tangent at a point on it, from the polar line of the point.
        /// </summary>
        public Vector3d GetDirectionAt(Point3d point)
        {
            Vector3d polar = Apply(ConicOf(fittedCurve), H(point));
            return (-polar.Y * frameX + polar.X * frameY).GetNormal();
        }

        /// <summary>
        /// Where the segment from -> to meets the curve's conic; of two meetings, the one nearer the
        /// segment's middle.
        /// </summary>
        public Point3d GetProjectedPoint(Point3d from, Point3d to, Curve3d curve)
        {
            double[,] conic = ConicOf(curve);
            Vector3d start = H(from), step = H(to) - H(from);
            double a = Apply(conic, step).DotProduct(step);
            double b = Apply(conic, step).DotProduct(start);
            double c = Apply(conic, start).DotProduct(start);
            double s;
            if (Math.Abs(a) < Tiny * (Math.Abs(b) + Math.Abs(c)))
                s = -c / (2.0 * b);
            else
            {
                double root = Math.Sqrt(b * b - a * c);
                if (double.IsNaN(root))
                    throw new InvalidOperationException("the line misses the conic");
                double s1 = (-b - root) / a, s2 = (-b + root) / a;
                s = Math.Abs(s1 - 0.5) <= Math.Abs(s2 - 0.5) ? s1 : s2;
            }
            return from + s * (to - from);
        }

        /// <summary>
        /// The conic's symmetric matrix, through five points of the curve: the pencil of the line
        /// pairs (AB, CD) and (AC, BD), taken through E.
        /// </summary>
        private double[,] ConicOf(Curve3d curve)
        {
            Interval range = curve.GetInterval();
            Vector3d[] p = new Vector3d[5];
            for (int i = 0; i < 5; i++)
                p[i] = H(curve.EvaluatePoint(range.LowerBound + (range.UpperBound - range.LowerBound) * i / 5.0));
            Vector3d ab = Join(p[0], p[1]), cd = Join(p[2], p[3]), ac = Join(p[0], p[2]), bd = Join(p[1], p[3]);
            double first = ab.DotProduct(p[4]) * cd.DotProduct(p[4]);
            double second = ac.DotProduct(p[4]) * bd.DotProduct(p[4]);
            double[] u = { ab.X, ab.Y, ab.Z }, v = { cd.X, cd.Y, cd.Z }, m = { ac.X, ac.Y, ac.Z }, n = { bd.X, bd.Y, bd.Z };
            double[,] conic = new double[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    conic[i, j] = second * (u[i] * v[j] + v[i] * u[j]) - first * (m[i] * n[j] + n[i] * m[j]);
            return conic;
        }

        private bool IsOnCurve(Point3d point)
        {
            return fittedCurve.GetClosestPointTo(point).Point.IsEqualTo(point, conicTolerance);
        }

        private CircularArc3d CircleThrough(Point3d p1, Point3d p2, Point3d p3)
        {
            Vector3d normal = (p2 - p1).CrossProduct(p3 - p1);
            return normal.Length <= conicTolerance.EqualPoint * (p2 - p1).Length ? null : new CircularArc3d(p1, p2, p3);
        }

        private bool IsOnCircle(CircularArc3d circle, Point3d point)
        {
            Vector3d radial = point - circle.Center;
            return Math.Abs(radial.Length - circle.Radius) <= conicTolerance.EqualPoint
                && Math.Abs(radial.DotProduct(circle.Normal)) <= conicTolerance.EqualPoint;
        }

        private bool TouchesCircle(CircularArc3d circle, Point3d point, Line3d line)
        {
            return Math.Abs(line.Direction.DotProduct(point - circle.Center)) <= conicTolerance.EqualVector * circle.Radius
                && Math.Abs(line.Direction.DotProduct(circle.Normal)) <= conicTolerance.EqualVector;
        }

        /// <summary>
        /// Sets the plane frame once, from the first point or line and the widest pair of the
        /// directions that the given points and lines span.
        /// </summary>
        private void EnsureFrame()
        {
            if (hasFrame)
                return;
            hasFrame = true;
            frameOrigin = tangent1 != null ? tangent1.PointOnLine : point1;
            List<Vector3d> directions = new List<Vector3d>();
            foreach (Line3d line in new[] { tangent1, tangent2, tangent3, tangent4, tangent5 })
                if (line != null)
                {
                    directions.Add(line.Direction);
                    directions.Add(line.PointOnLine - frameOrigin);
                }
            foreach (Point3d point in new[] { point1, point2, point3, point4, point5 })
                directions.Add(point - frameOrigin);
            frameX = Vector3d.XAxis;
            Vector3d normal = Vector3d.ZAxis;
            double widest = 0.0;
            foreach (Vector3d first in directions)
                foreach (Vector3d second in directions)
                {
                    double spread = first.CrossProduct(second).Length / (first.Length * second.Length);
                    if (spread > widest + 1e-9)
                    {
                        widest = spread;
                        normal = first.CrossProduct(second).GetNormal();
                        frameX = first.GetNormal();
                    }
                }
            frameY = normal.CrossProduct(frameX);
        }

        private Vector3d H(Point3d point)
        {
            EnsureFrame();
            Vector3d offset = point - frameOrigin;
            return new Vector3d(offset.DotProduct(frameX), offset.DotProduct(frameY), 1.0);
        }

        private Vector3d H(Line3d line)
        {
            return Join(H(line.PointOnLine), H(line.PointOnLine + line.Direction));
        }

        /// <summary>
        /// The line through two points, or the point where two lines meet; zero when they coincide.
        /// </summary>
        private static Vector3d Join(Vector3d first, Vector3d second)
        {
            Vector3d cross = first.CrossProduct(second);
            double length = cross.Length;
            return length <= Tiny * first.Length * second.Length || length == 0.0 ? new Vector3d(0, 0, 0) : cross / length;
        }

        private static Vector3d Meet(Vector3d first, Vector3d second)
        {
            return Join(first, second);
        }

        private bool ToPoint(Vector3d h, out Point3d point)
        {
            point = Point3d.Origin;
            if (h.Length == 0.0 || Math.Abs(h.Z) <= 1e-9 * h.Length)
                return false;
            point = frameOrigin + (h.X / h.Z) * frameX + (h.Y / h.Z) * frameY;
            return true;
        }

        /// <summary>
        /// The line from a point towards a homogeneous point, finite or at infinity; null when
        /// there is none.
        /// </summary>
        private Line3d LineThrough(Point3d point, Vector3d towards)
        {
            Vector3d from = H(point);
            Vector3d direction = (towards.X - from.X * towards.Z) * frameX + (towards.Y - from.Y * towards.Z) * frameY;
            return direction.Length <= Tiny ? null : new Line3d(point, direction);
        }

        private static double Determinant(Vector3d a, Vector3d b, Vector3d c)
        {
            return a.DotProduct(b.CrossProduct(c));
        }

        private static Vector3d Apply(double[,] m, Vector3d v)
        {
            return new Vector3d(m[0, 0] * v.X + m[0, 1] * v.Y + m[0, 2] * v.Z, m[1, 0] * v.X + m[1, 1] * v.Y + m[1, 2] * v.Z, m[2, 0] * v.X + m[2, 1] * v.Y + m[2, 2] * v.Z);
        }
    }
}
