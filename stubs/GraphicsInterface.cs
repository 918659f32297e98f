// Stand-in for the CAD host's drawing interface (Autodesk.AutoCAD.GraphicsInterface) and its custom
// object snaps: a viewport that records the world lines drawn on it, and snap modes switched by name.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public abstract class Glyph
    {
        /// <summary>The host hands the snap point in eye coordinates.</summary>
        public abstract void SetLocation(Point3d point);
        protected abstract void SubViewportDraw(ViewportDraw vd);
        public void Draw(ViewportDraw vd) => SubViewportDraw(vd);
    }

    public class ViewportDraw
    {
        public ViewportDraw(Viewport viewport, ViewportGeometry geometry) { Viewport = viewport; Geometry = geometry; }
        public Viewport Viewport { get; }
        public ViewportGeometry Geometry { get; }
    }

    public class Viewport
    {
        private readonly double pixelsPerUnit;
        public Viewport(double pixelsPerUnit, Matrix3d eyeToWorld) { this.pixelsPerUnit = pixelsPerUnit; EyeToWorldTransform = eyeToWorld; }
        public Matrix3d EyeToWorldTransform { get; }
        /// <summary>
        /// In this stub the fixed pixelsPerUnit comes back for every point and both axes; the
        /// library measures the pixels at the point given.
        /// </summary>
        public Point2d GetNumPixelsInUnitSquare(Point3d point) => new Point2d(pixelsPerUnit, pixelsPerUnit);
    }

    public class ViewportGeometry
    {
        public List<Point3d[]> Lines { get; } = new List<Point3d[]>();
        public bool WorldLine(Point3d from, Point3d to) { Lines.Add(new[] { from, to }); return true; }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class CustomObjectSnapMode
    {
        private static readonly Dictionary<string, CustomObjectSnapMode> modes = new Dictionary<string, CustomObjectSnapMode>();
        private static readonly HashSet<string> active = new HashSet<string>();

        /// <summary>
        /// The local mode string and the tooltip are dropped in this stub; the library uses them
        /// for the snap's local name and its tooltip.
        /// </summary>
        public CustomObjectSnapMode(string globalModeString, string localModeString, string toolTipString, Glyph glyph)
        {
            GlobalModeString = globalModeString;
            Glyph = glyph;
            modes[globalModeString] = this;
        }

        public string GlobalModeString { get; }
        public Glyph Glyph { get; }
        public static IEnumerable<CustomObjectSnapMode> ActiveModes => modes.Values.Where(m => IsActive(m.GlobalModeString)).ToList();
        public static void Activate(string name) => active.Add(name);
        public static void Deactivate(string name) => active.Remove(name);
        public static bool IsActive(string name) => active.Contains(name);
    }
}
