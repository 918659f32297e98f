// Stand-in for the CAD host's drawing database (Autodesk.AutoCAD.DatabaseServices): a drawing that
// holds entities, with only the members that the plug-in, its commands and the example host call.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite }

    public struct ObjectId
    {
        internal ObjectId(DBObject target) { Target = target; }
        internal DBObject Target { get; }
        public static ObjectId Null => new ObjectId(null);
    }

    public class ObjectIdCollection : List<ObjectId> { }

    public abstract class DBObject
    {
        public ObjectId ObjectId => new ObjectId(this);
        public virtual object Clone() => MemberwiseClone();
    }

    public abstract class Entity : DBObject { }

    /// <summary>The drawing space: its entities in the order they were added.</summary>
    public class BlockTableRecord : DBObject
    {
        public List<Entity> Entities { get; } = new List<Entity>();
        public ObjectId AppendEntity(Entity entity) { Entities.Add(entity); return entity.ObjectId; }
    }

    public class Database
    {
        private readonly BlockTableRecord space = new BlockTableRecord();
        public ObjectId CurrentSpaceId => space.ObjectId;
        public TransactionManager TransactionManager { get; } = new TransactionManager();
    }

    public class TransactionManager
    {
        public Transaction StartTransaction() => new Transaction();
    }

    /// <summary>Objects are changed in place; a transaction only hands them out.</summary>
    public class Transaction : IDisposable
    {
        /// <summary>
        /// The object is returned whatever the mode, and null for ObjectId.Null, whereas AutoCAD
        /// throws for a null id.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode) => id.Target;
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }
        public void Commit() { }
        /// <summary>
        /// Disposing without Commit keeps every change here. AutoCAD aborts such a transaction and
        /// undoes its changes.
        /// </summary>
        public void Dispose() { }
    }

    public abstract class Curve : Entity
    {
        public abstract Point3d StartPoint { get; }
        public abstract Point3d EndPoint { get; }
        public abstract Point3d GetClosestPointTo(Point3d point, bool extend);
    }

    public class Circle : Entity
    {
        public Circle(Point3d center, Vector3d normal, double radius) { Center = center; Normal = normal; Radius = radius; }
        public Point3d Center { get; }
        public Vector3d Normal { get; }
        public double Radius { get; }
    }

    /// <summary>Points are C + cos(p)·major + sin(p)·minor, with p the parameter; an angle is
    /// measured from the major axis to the point.</summary>
    public class Ellipse : Curve
    {
        /// <summary>
        /// The radius ratio is not range-checked here, whereas AutoCAD rejects a ratio outside (0,
        /// 1].
        /// </summary>
        public Ellipse(Point3d center, Vector3d unitNormal, Vector3d majorAxis, double radiusRatio, double startAngle, double endAngle)
        {
            Center = center;
            Normal = unitNormal.GetNormal();
            MajorAxis = majorAxis;
            RadiusRatio = radiusRatio;
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        public Point3d Center { get; }
        public Vector3d Normal { get; }
        public Vector3d MajorAxis { get; }
        public double RadiusRatio { get; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        private Vector3d MinorAxis => RadiusRatio * Normal.CrossProduct(MajorAxis);
        public double StartParam => Normalize(ParameterAtAngle(StartAngle));

        public double EndParam
        {
            get
            {
                double end = Normalize(ParameterAtAngle(EndAngle));
                return end <= StartParam ? end + 2 * Math.PI : end;
            }
        }

        public override Point3d StartPoint => PointAt(StartParam);
        public override Point3d EndPoint => PointAt(EndParam);

        public double GetAngleAtParameter(double parameter) => Normalize(Math.Atan2(RadiusRatio * Math.Sin(parameter), Math.Cos(parameter)));

        public double GetParameterAtPoint(Point3d point)
        {
            Vector3d d = point - Center;
            double p = Normalize(Math.Atan2(d.DotProduct(MinorAxis) / MinorAxis.DotProduct(MinorAxis), d.DotProduct(MajorAxis) / MajorAxis.DotProduct(MajorAxis)));
            return p < StartParam ? p + 2 * Math.PI : p;
        }

        /// <summary>Arc length from the start, by Simpson's rule.</summary>
        public double GetDistanceAtParameter(double parameter)
        {
            const int steps = 2000;
            double h = (parameter - StartParam) / steps, sum = 0;
            for (int i = 0; i <= steps; i++)
            {
                double p = StartParam + i * h;
                double speed = (Math.Cos(p) * MinorAxis - Math.Sin(p) * MajorAxis).Length;
                sum += (i == 0 || i == steps ? 1 : i % 2 == 1 ? 4 : 2) * speed;
            }
            return sum * h / 3;
        }

        public double GetDistAtPoint(Point3d point) => GetDistanceAtParameter(GetParameterAtPoint(point));

        /// <summary>The point is first moved along the direction onto the ellipse's plane.</summary>
        public Point3d GetClosestPointTo(Point3d point, Vector3d direction, bool extend)
        {
            Point3d onPlane = point.Project(new Plane(Center, Normal), direction);
            return PointAt(Curve3d.ClosestParameter(PointAt, extend ? 0 : StartParam, extend ? 2 * Math.PI : EndParam, onPlane));
        }

        public override Point3d GetClosestPointTo(Point3d point, bool extend) => GetClosestPointTo(point, Normal, extend);

        private Point3d PointAt(double p) => Center + Math.Cos(p) * MajorAxis + Math.Sin(p) * MinorAxis;
        private double ParameterAtAngle(double angle) => Math.Atan2(Math.Sin(angle), RadiusRatio * Math.Cos(angle));
        private static double Normalize(double a) => a - 2 * Math.PI * Math.Floor(a / (2 * Math.PI));
    }

    /// <summary>Vertices are 2D points in the plane of the normal, raised by the elevation.</summary>
    public class Polyline : Curve
    {
        private List<Point2d> vertices = new List<Point2d>();
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Elevation { get; set; }
        public int NumberOfVertices => vertices.Count;
        private Plane Frame => new Plane(Point3d.Origin + Elevation * Normal.GetNormal(), Normal);

        /// <summary>
        /// Bulge and widths are discarded, so every segment is straight. AutoCAD's polyline keeps
        /// both.
        /// </summary>
        public void AddVertexAt(int index, Point2d point, double bulge, double startWidth, double endWidth) => vertices.Insert(index, point);
        public void SetPointAt(int index, Point2d point) => vertices[index] = point;
        public Point2d GetPoint2dAt(int index) => vertices[index];
        public Point3d GetPoint3dAt(int index) => Frame.ToWorld(vertices[index]);
        public override Point3d StartPoint => GetPoint3dAt(0);
        public override Point3d EndPoint => GetPoint3dAt(vertices.Count - 1);
        public override object Clone() { var copy = (Polyline)MemberwiseClone(); copy.vertices = new List<Point2d>(vertices); return copy; }

        /// <summary>
        /// extend is ignored and all segments are treated as straight. AutoCAD can extend the end
        /// segments and follows arc segments.
        /// </summary>
        public override Point3d GetClosestPointTo(Point3d point, bool extend)
        {
            Point3d best = StartPoint;
            for (int i = 1; i < vertices.Count; i++)
            {
                Point3d a = GetPoint3dAt(i - 1);
                Vector3d d = GetPoint3dAt(i) - a;
                double t = Math.Max(0, Math.Min(1, (point - a).DotProduct(d) / Math.Max(d.DotProduct(d), 1e-300)));
                if ((a + t * d).DistanceTo(point) < best.DistanceTo(point)) best = a + t * d;
            }
            return best;
        }
    }
}
