// Stand-in for the CAD host's geometry library (Autodesk.AutoCAD.Geometry): only the members that
// the plug-in, its commands and the example host call. The geometry is computed for real.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Tolerance
    {
        public Tolerance(double equalVector, double equalPoint) { EqualVector = equalVector; EqualPoint = equalPoint; }
        public double EqualVector { get; }
        public double EqualPoint { get; }
        public static Tolerance Global => new Tolerance(1e-10, 1e-10);
    }

    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public double Length => Math.Sqrt(DotProduct(this));
        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public Vector3d GetNormal() => this / Length;
        public Vector3d TransformBy(Matrix3d m) => m.Apply(X, Y, Z, 0).GetAsVector();
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator *(double s, Vector3d v) => new Vector3d(s * v.X, s * v.Y, s * v.Z);
        public static Vector3d operator /(Vector3d v, double s) => new Vector3d(v.X / s, v.Y / s, v.Z / s);
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public Vector3d GetAsVector() => new Vector3d(X, Y, Z);
        public double DistanceTo(Point3d p) => (p - this).Length;
        public bool IsEqualTo(Point3d p) => IsEqualTo(p, Tolerance.Global);
        public bool IsEqualTo(Point3d p, Tolerance tol) => DistanceTo(p) <= tol.EqualPoint;
        public Point3d TransformBy(Matrix3d m) => m.Apply(X, Y, Z, 1);

        /// <summary>Moves the point along the direction onto the plane; a direction parallel to
        /// the plane leaves a point on it in place and fails for any other.</summary>
        public Point3d Project(Plane plane, Vector3d direction)
        {
            double height = (plane.PointOnPlane - this).DotProduct(plane.Normal);
            double speed = direction.DotProduct(plane.Normal);
            if (Math.Abs(speed) < 1e-12)
            {
                if (Math.Abs(height) < 1e-10) return this;
                throw new InvalidOperationException("projection parallel to the plane");
            }
            return this + (height / speed) * direction;
        }

        public Point2d Convert2d(Plane plane)
        {
            Vector3d d = this - plane.PointOnPlane;
            return new Point2d(d.DotProduct(plane.XAxis), d.DotProduct(plane.YAxis));
        }

        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        public override bool Equals(object obj) => obj is Point3d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:R},{1:R},{2:R})", X, Y, Z);
    }

    /// <summary>A 4x4 transform, row-major.</summary>
    public struct Matrix3d
    {
        private readonly double[] cells;
        public Matrix3d(double[] cells) { this.cells = cells; }
        public static Matrix3d Identity => new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });

        internal Point3d Apply(double x, double y, double z, double w)
        {
            double[] c = cells ?? Identity.cells;
            return new Point3d(c[0] * x + c[1] * y + c[2] * z + c[3] * w,
                c[4] * x + c[5] * y + c[6] * z + c[7] * w,
                c[8] * x + c[9] * y + c[10] * z + c[11] * w);
        }
    }

    /// <summary>A plane with the arbitrary-axis frame, the same one a polyline's 2D points use.</summary>
    public class Plane
    {
        public Plane(Point3d origin, Vector3d normal)
        {
            PointOnPlane = origin;
            Normal = normal.GetNormal();
            Vector3d seed = Math.Abs(Normal.X) < 1.0 / 64 && Math.Abs(Normal.Y) < 1.0 / 64 ? new Vector3d(0, 1, 0) : Vector3d.ZAxis;
            XAxis = seed.CrossProduct(Normal).GetNormal();
            YAxis = Normal.CrossProduct(XAxis);
        }
        public Point3d PointOnPlane { get; }
        public Vector3d Normal { get; }
        internal Vector3d XAxis { get; }
        internal Vector3d YAxis { get; }
        public bool IsOn(Point3d p) => Math.Abs((p - PointOnPlane).DotProduct(Normal)) <= Tolerance.Global.EqualPoint;
        internal Point3d ToWorld(Point2d p) => PointOnPlane + p.X * XAxis + p.Y * YAxis;
    }

    public class Line3d
    {
        public Line3d() : this(Point3d.Origin, Vector3d.XAxis) { }
        public Line3d(Point3d point, Vector3d direction) { PointOnLine = point; Direction = direction.GetNormal(); }
        public Line3d(Point3d from, Point3d to) : this(from, to - from) { }
        public Point3d PointOnLine { get; }
        public Vector3d Direction { get; }

        /// <summary>The one point where two coplanar, non-parallel lines meet; null otherwise.</summary>
        public Point3d[] IntersectWith(Line3d other)
        {
            Vector3d normal = Direction.CrossProduct(other.Direction);
            Vector3d between = other.PointOnLine - PointOnLine;
            if (normal.Length < 1e-12 || Math.Abs(between.DotProduct(normal)) > 1e-9 * (1 + between.Length))
                return null;
            double s = between.CrossProduct(other.Direction).DotProduct(normal) / normal.DotProduct(normal);
            return new[] { PointOnLine + s * Direction };
        }
    }

    public struct Interval
    {
        public Interval(double lower, double upper) { LowerBound = lower; UpperBound = upper; }
        public double LowerBound { get; }
        public double UpperBound { get; }
    }

    public class PointOnCurve3d
    {
        public PointOnCurve3d(Point3d point) { Point = point; }
        public Point3d Point { get; }
    }

    public abstract class Curve3d : IDisposable
    {
        public abstract Point3d EvaluatePoint(double parameter);
        public abstract Interval GetInterval();

        public PointOnCurve3d GetClosestPointTo(Point3d point)
        {
            Interval range = GetInterval();
            double t = ClosestParameter(EvaluatePoint, range.LowerBound, range.UpperBound, point);
            return new PointOnCurve3d(EvaluatePoint(t));
        }

        /// <summary>Points at equal parameter steps, both ends included.</summary>
        public PointOnCurve3d[] GetSamplePoints(int count)
        {
            Interval range = GetInterval();
            var points = new PointOnCurve3d[count];
            for (int i = 0; i < count; i++)
            {
                double t = range.LowerBound + (range.UpperBound - range.LowerBound) * i / (count - 1);
                points[i] = new PointOnCurve3d(EvaluatePoint(t));
            }
            return points;
        }

        /// <summary>
        /// Does nothing in this stub; the library's Dispose releases the native object that the
        /// curve wraps.
        /// </summary>
        public void Dispose() { }

        /// <summary>Parameter of the closest point: a coarse scan, then a narrowing search.</summary>
        internal static double ClosestParameter(Func<double, Point3d> evaluate, double lower, double upper, Point3d point)
        {
            const int steps = 512;
            double step = (upper - lower) / steps, best = lower;
            for (int i = 1; i <= steps; i++)
                if (evaluate(lower + i * step).DistanceTo(point) < evaluate(best).DistanceTo(point))
                    best = lower + i * step;
            double a = Math.Max(lower, best - step), b = Math.Min(upper, best + step);
            for (int i = 0; i < 200 && b - a > 1e-15; i++)
            {
                double m1 = a + (b - a) / 3, m2 = b - (b - a) / 3;
                if (evaluate(m1).DistanceTo(point) <= evaluate(m2).DistanceTo(point)) b = m2; else a = m1;
            }
            return (a + b) / 2;
        }
    }

    public class CircularArc3d : Curve3d
    {
        public CircularArc3d() : this(Point3d.Origin, Vector3d.ZAxis, 1) { }
        public CircularArc3d(Point3d center, Vector3d normal, double radius) { Center = center; Normal = normal.GetNormal(); Radius = radius; }

        /// <summary>The circle through three points; collinear points have none.</summary>
        public CircularArc3d(Point3d p1, Point3d p2, Point3d p3)
        {
            Vector3d a = p2 - p1, b = p3 - p1, n = a.CrossProduct(b);
            if (n.Length < 1e-12 * (1 + a.Length * b.Length))
                throw new ArgumentException("collinear points");
            Vector3d toCenter = (a.DotProduct(a) * b.CrossProduct(n) + b.DotProduct(b) * n.CrossProduct(a)) / (2 * n.DotProduct(n));
            Center = p1 + toCenter;
            Normal = n.GetNormal();
            Radius = toCenter.Length;
        }

        public Point3d Center { get; }
        public Vector3d Normal { get; }
        public double Radius { get; }
        public override Interval GetInterval() => new Interval(0, 2 * Math.PI);

        public override Point3d EvaluatePoint(double parameter)
        {
            var plane = new Plane(Center, Normal);
            return plane.ToWorld(new Point2d(Radius * Math.Cos(parameter), Radius * Math.Sin(parameter)));
        }
    }

    /// <summary>A rational B-spline, evaluated with de Boor's scheme in homogeneous coordinates;
    /// a parameter outside the knots extends the first or last span.</summary>
    public class NurbCurve3d : Curve3d
    {
        private readonly int degree;
        private readonly double[] knots;
        private readonly Point3d[] points;
        private readonly double[] weights;

        /// <summary>
        /// isPeriodic is ignored here, so the curve is built from the knots alone; the library
        /// builds a periodic curve when it is true.
        /// </summary>
        public NurbCurve3d(int degree, KnotCollection knots, Point3dCollection controlPoints, DoubleCollection weights, bool isPeriodic)
        {
            this.degree = degree;
            this.knots = knots.ToArray();
            this.points = controlPoints.ToArray();
            this.weights = weights.ToArray();
        }

        public override Interval GetInterval() => new Interval(knots[degree], knots[knots.Length - degree - 1]);

        public override Point3d EvaluatePoint(double t)
        {
            int span = degree;
            while (span < points.Length - 1 && t >= knots[span + 1]) span++;
            var d = new double[degree + 1, 4];
            for (int j = 0; j <= degree; j++)
            {
                Point3d p = points[span - degree + j];
                double w = weights[span - degree + j];
                d[j, 0] = p.X * w; d[j, 1] = p.Y * w; d[j, 2] = p.Z * w; d[j, 3] = w;
            }
            for (int r = 1; r <= degree; r++)
                for (int j = degree; j >= r; j--)
                {
                    int i = span - degree + j;
                    double alpha = (t - knots[i]) / (knots[i + degree - r + 1] - knots[i]);
                    for (int k = 0; k < 4; k++) d[j, k] = (1 - alpha) * d[j - 1, k] + alpha * d[j, k];
                }
            return new Point3d(d[degree, 0] / d[degree, 3], d[degree, 1] / d[degree, 3], d[degree, 2] / d[degree, 3]);
        }
    }

    public class Point3dCollection : List<Point3d> { }
    public class DoubleCollection : List<double> { }
    public class KnotCollection : List<double> { }
}
