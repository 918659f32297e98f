/*
 * Drives the ellipse and conic-arc drag commands with typed input: a pick, then cursor points,
 * then an empty line to accept or a non-point to cancel. The tests check which end moves, that the
 * other end stays put, that cancelling leaves the geometry unchanged, and that dragged arc
 * vertices still satisfy the conic's equation. One test calls the jig's Sampler directly through
 * reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using App;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Xunit;

public class JigTests
{
    private static readonly Tolerance Exact = new Tolerance(1e-9, 1e-9);

    private static Ellipse AddEllipse()
    {
        // The centre is at the origin, with major axis 4 along x and ratio 0.5, so the minor axis
        // is 2. The angles run from 0 to 3, which puts the start at (4,0).
        var ellipse = new Ellipse(Point3d.Origin, Vector3d.ZAxis, new Vector3d(4, 0, 0), 0.5, 0, 3);
        Host.Space.AppendEntity(ellipse);
        return ellipse;
    }

    [Theory]
    [InlineData("4,0.1", true)]
    [InlineData("-3.8,0.6", false)]
    public void TheEllipseJigMovesTheNearerEnd(string pick, bool start)
    {
        Host.Start();
        Ellipse ellipse = AddEllipse();
        Point3d fixedEnd = start ? ellipse.EndPoint : ellipse.StartPoint;
        // The third cursor repeats 3,3 with z set to 1. The moved end must land at (0,-2), the
        // ellipse point straight under the last cursor (0,-3), and the empty line accepts.
        Host.Type(new ConicCommands().DragEllipseEnd, pick, "3,3", "3,3,1", "0,-3", "");
        Assert.True((start ? ellipse.StartPoint : ellipse.EndPoint).IsEqualTo(new Point3d(0, -2, 0), new Tolerance(1e-6, 1e-6)));
        Assert.True((start ? ellipse.EndPoint : ellipse.StartPoint).IsEqualTo(fixedEnd, Exact));
    }

    [Fact]
    public void AnUnchangedCursorIsNoChange()
    {
        Host.Start();
        Ellipse ellipse = AddEllipse();
        var jig = new EllipseJig(ellipse.StartPoint, ellipse, Matrix3d.Identity);
        Host.Editor.Input = new StringReader("1,1\n1,1\n");
        Host.Editor.Output = new StringWriter();
        // JigPrompts' constructor and Sampler are not public, so both are reached by reflection.
        // The same 1,1 read twice must give OK and then NoChange.
        var prompts = (JigPrompts)Activator.CreateInstance(typeof(JigPrompts), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { Host.Editor }, null);
        MethodInfo sampler = typeof(EllipseJig).GetMethod("Sampler", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Equal(SamplerStatus.OK, sampler.Invoke(jig, new object[] { prompts }));
        Assert.Equal(SamplerStatus.NoChange, sampler.Invoke(jig, new object[] { prompts }));
    }

    [Fact]
    public void CancellingADragLeavesTheDrawingAsItWas()
    {
        Host.Start();
        Ellipse ellipse = AddEllipse();
        // The word cancel does not parse as a point, so the drag ends cancelled and the start
        // angle must still be 0.
        Host.Type(new ConicCommands().DragEllipseEnd, "4,0.1", "0,-3", "cancel");
        Assert.Equal(0, ellipse.StartAngle);
        Polyline polyline = FitParabola();
        Point3d[] before = Vertices(polyline);
        Host.Type(new ConicCommands().DragConicArcEnd, "3,2.25", "4,4", "cancel");
        Assert.Equal(before, Vertices(polyline));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheArcJigsSlideOneEndAlongTheConic(bool rational)
    {
        Host.Start();
        Polyline polyline = FitParabola();
        Point3d fixedEnd = polyline.StartPoint;
        Action drag = rational ? (Action)new ConicCommands().DragConicArcEnd : new ConicCommands().DragPlainConicArcEnd;
        // The pick 3,2.25 and the last cursor 6,9 both lie on y = x²/4. The dragged end must pass
        // x = 5, while every vertex stays on the parabola to 9 places.
        Host.Type(drag, "3,2.25", "4.1,4.2", "4.1,4.2,1", "6,9", "");
        Assert.True(polyline.StartPoint.IsEqualTo(fixedEnd, Exact));
        Assert.True(polyline.EndPoint.X > 5);
        Assert.All(Vertices(polyline), p => Assert.Equal(p.X * p.X / 4, p.Y, 9));
    }

    [Fact]
    public void TheRationalJigFollowsAnEllipse()
    {
        Host.Start();
        Host.Type(new ConicCommands().FitConic, "P", "3.939231012048832,0.34729635533386066", "P", "-0.6945927106677212,1.969615506024416",
            "P", "3.064177772475912,1.2855752193730785", "P", "-3.7587704831436337,-0.6840402866513373", "P", "2,-1.7320508075688772");
        Polyline polyline = Host.Last<Polyline>();
        // The last cursor (-2√3, 1) lies on x²/16 + y²/4 = 1, the ellipse that the five fitted
        // points were taken from.
        Host.Type(new ConicCommands().DragConicArcEnd, "-0.7,1.97", "-2,1.8", "-3,1.4", "-3.4641016151377544,1", "");
        Assert.True(polyline.EndPoint.X < -3);
        Assert.All(Vertices(polyline), p => Assert.Equal(1, p.X * p.X / 16 + p.Y * p.Y / 4, 9));
    }

    private static Polyline FitParabola()
    {
        // All five typed points satisfy y = x²/4; for example, 3,2.25 gives 9/4.
        Host.Type(new ConicCommands().FitConic, "P", "-2,1", "P", "3,2.25", "P", "1,0.25", "P", "0,0", "P", "-4,4");
        return Host.Last<Polyline>();
    }

    private static Point3d[] Vertices(Polyline polyline) => Enumerable.Range(0, polyline.NumberOfVertices).Select(polyline.GetPoint3dAt).ToArray();
}
