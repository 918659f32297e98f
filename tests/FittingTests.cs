/*
 * Checks ArcFitter against conics known in closed form: conditions taken from one ellipse,
 * parabola or hyperbola must give a NurbCurve3d whose samples satisfy that conic's equation. Other
 * cases cover five points on one circle, which must give a CircularArc3d, and four points on a
 * line, which must give no curve. A third case uses a tangent through the corner of two others,
 * which must flatten the curve onto a line. The last two tests run the FitConic command with typed
 * input through Host and inspect what it adds to the drawing.
 */
using System;
using System.Linq;
using App;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;

public class FittingTests
{
    /// <summary>
    /// This is the ellipse with semi-axes 4 and 2, taken at an angle in degrees. Each tangent
    /// helper is the derivative of the point helper above it.
    /// </summary>
    private static Point3d Ellipse(double degrees) => new Point3d(4 * Math.Cos(degrees * Math.PI / 180), 2 * Math.Sin(degrees * Math.PI / 180), 0);
    private static Vector3d EllipseTangent(double degrees) => new Vector3d(-4 * Math.Sin(degrees * Math.PI / 180), 2 * Math.Cos(degrees * Math.PI / 180), 0);
    private static Point3d Parabola(double t) => new Point3d(t, t * t / 4, 0);
    private static Vector3d ParabolaTangent(double t) => new Vector3d(1, t / 2, 0);
    /// <summary>
    /// Because cosh² − sinh² = 1, these points lie on x²/4 − y² = 1, which is the equation that
    /// OnHyperbola checks.
    /// </summary>
    private static Point3d Hyperbola(double t) => new Point3d(2 * Math.Cosh(t), Math.Sinh(t), 0);
    private static Vector3d HyperbolaTangent(double t) => new Vector3d(2 * Math.Sinh(t), Math.Cosh(t), 0);

    /// <summary>
    /// A pair is a point with a tangent line through it. Each row below adds up to five conditions,
    /// with a pair counting as two.
    /// </summary>
    private static LinePointPair Pair(Point3d point, Vector3d tangent) => new LinePointPair(new Line3d(point, tangent), point);

    /// <summary>Value of the conic's equation, which is 0 on it; the three conics are known.</summary>
    private static double OnEllipse(Point3d p) => p.X * p.X / 16 + p.Y * p.Y / 4 - 1;
    private static double OnParabola(Point3d p) => p.X * p.X / 4 - p.Y;
    private static double OnHyperbola(Point3d p) => p.X * p.X / 4 - p.Y * p.Y - 1;

    public static TheoryData<string, ArcFitter, Func<Point3d, double>> Forms => new TheoryData<string, ArcFitter, Func<Point3d, double>>
    {
        { "5 points", new ArcFitter(Ellipse(10), Ellipse(100), Ellipse(40), Ellipse(200), Ellipse(300)), OnEllipse },
        { "pair and 3 points", new ArcFitter(Pair(Parabola(-2), ParabolaTangent(-2)), Parabola(3), Parabola(1), Parabola(-4)), OnParabola },
        { "2 pairs and a point", new ArcFitter(Pair(Hyperbola(-1), HyperbolaTangent(-1)), Pair(Hyperbola(1.2), HyperbolaTangent(1.2)), Hyperbola(0.3)), OnHyperbola },
        { "2 pairs and a tangent", new ArcFitter(Pair(Ellipse(20), EllipseTangent(20)), Pair(Ellipse(130), EllipseTangent(130)), new Line3d(Ellipse(70), EllipseTangent(70))), OnEllipse },
        { "pair and 3 tangents", new ArcFitter(Pair(Hyperbola(-1), HyperbolaTangent(-1)), new Line3d(Hyperbola(0.5), HyperbolaTangent(0.5)), new Line3d(Hyperbola(1.5), HyperbolaTangent(1.5)), new Line3d(Hyperbola(-0.3), HyperbolaTangent(-0.3))), OnHyperbola },
        { "5 tangents", new ArcFitter(new Line3d(Parabola(-3), ParabolaTangent(-3)), new Line3d(Parabola(2), ParabolaTangent(2)), new Line3d(Parabola(-1), ParabolaTangent(-1)), new Line3d(Parabola(0.5), ParabolaTangent(0.5)), new Line3d(Parabola(4), ParabolaTangent(4))), OnParabola },
    };

    [Theory]
    [MemberData(nameof(Forms))]
    public void FitsTheConicInEachForm(string form, ArcFitter fitter, Func<Point3d, double> onConic)
    {
        Assert.IsType<NurbCurve3d>(fitter.GetCurve());
        // Each of the 24 samples, taken over the curve's whole interval, must give 0 to 9 decimal
        // places.
        Assert.All(fitter.GetCurve().GetSamplePoints(24), sample => Assert.Equal(0, onConic(sample.Point), 9));
    }

    [Fact]
    public void FivePointsOnOneCircleGiveThatCircle()
    {
        var points = new[] { 0, 80, 160, 230, 300 }.Select(a => new Point3d(1 + 5 * Math.Cos(a * Math.PI / 180), 2 + 5 * Math.Sin(a * Math.PI / 180), 0)).ToArray();
        var circle = Assert.IsType<CircularArc3d>(new ArcFitter(points[0], points[1], points[2], points[3], points[4]).GetCurve());
        Assert.True(circle.Center.IsEqualTo(new Point3d(1, 2, 0), new Tolerance(1e-9, 1e-9)));
        Assert.Equal(5, circle.Radius, 9);
    }

    [Fact]
    public void FourPointsOnALineHaveNoConic()
    {
        // Four of the points lie on the x axis, and the test expects null rather than any curve.
        Assert.Null(new ArcFitter(new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(2, 0, 0), new Point3d(3, 0, 0), new Point3d(0, 1, 0)).GetCurve());
    }

    [Fact]
    public void ATangentThroughTheCornerLeavesTheDoubleLine()
    {
        // The third line runs through the point where the first two tangents meet.
        var curve = new ArcFitter(Pair(new Point3d(0, 0, 0), new Vector3d(1, 1, 0)), Pair(new Point3d(2, 0, 0), new Vector3d(-1, 1, 0)), new Line3d(new Point3d(1, 1, 0), new Vector3d(1, 3, 0))).GetCurve();
        // The tangents at (0,0) and (2,0) meet at (1,1), which the third line also passes through.
        // Every sample is expected on y = 0, the chord between the two points.
        Assert.All(curve.GetSamplePoints(5), sample => Assert.Equal(0, sample.Point.Y, 12));
    }

    [Fact]
    public void TheFitCommandDrawsTheConicOfTypedConditions()
    {
        Host.Start();
        // Tangent takes the curve point (-2,1) and a second point (-1,0) on its tangent. That
        // gives slope -1, the parabola's slope at x = -2. Three typed points follow.
        Host.Type(new ConicCommands().FitConic, "Tangent", "-2,1", "-1,0", "Point", "3,2.25", "Point", "1,0.25", "Point", "-4,4");
        var polyline = Host.Last<Polyline>();
        Assert.Equal(24, polyline.NumberOfVertices);
        Assert.True(polyline.StartPoint.IsEqualTo(new Point3d(-2, 1, 0), new Tolerance(1e-9, 1e-9)));
        Assert.All(Enumerable.Range(0, 24), i => Assert.Equal(0, OnParabola(polyline.GetPoint3dAt(i)), 9));
    }

    [Fact]
    public void TheFitCommandSaysWhenNoConicResults()
    {
        Host.Start();
        int before = Host.Space.Entities.Count;
        // P alone is enough because keywords match by prefix. The points are the same as in
        // FourPointsOnALineHaveNoConic, so no entity may be added.
        Host.Type(new ConicCommands().FitConic, "P", "0,0", "P", "1,0", "P", "2,0", "P", "3,0", "P", "0,1");
        Assert.Contains("No conic", Host.Output);
        Assert.Equal(before, Host.Space.Entities.Count);
    }
}
