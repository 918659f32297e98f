/*
 * Drives PageCache through the host's load and unload cycle against a profile file of key=value
 * lines that Host.Start writes. The tests check which custom object snap modes loading turns on,
 * which states unloading writes back, and how each mode's glyph draws. Initialize and Terminate
 * are called on separate instances, so saved state lives in the profile and host rather than in a
 * PageCache. Draw and Width render a glyph and measure it.
 */
using System.IO;
using System.Linq;
using App;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Xunit;

public class PluginTests
{
    [Fact]
    public void LoadsAndUnloadsAsTheHostDoes()
    {
        string profile = Host.Start();
        var plugin = new PageCache();
        plugin.Initialize();
        plugin.Terminate();
        // With nothing stored, unloading writes all three keys, each with 0.
        Assert.Equal(new[] { "1/24=0", "1/39=0", "1/60=0" }, File.ReadAllLines(profile));
    }

    [Fact]
    public void OnlyAStoredOneTurnsASnapOn()
    {
        // Only a stored 1 turns a mode on; the entry with 2 leaves its mode off.
        Host.Start("1/24=1", "1/39=2");
        // Active before loading, yet off afterwards.
        CustomObjectSnapMode.Activate("113");
        new PageCache().Initialize();
        Assert.True(CustomObjectSnapMode.IsActive("100"));
        Assert.False(CustomObjectSnapMode.IsActive("113"));
        Assert.False(CustomObjectSnapMode.IsActive("128"));
        new PageCache().Terminate();
    }

    [Fact]
    public void AnUnreadableProfileLeavesEverySnapOff()
    {
        // One unreadable line makes loading ignore the whole profile, including the valid entry
        // after it.
        Host.Start("not a profile line", "1/24=1");
        new PageCache().Initialize();
        Assert.Empty(CustomObjectSnapMode.ActiveModes);
        new PageCache().Terminate();
    }

    [Fact]
    public void UnloadSavesTheSnapsThatTheNextLoadRestores()
    {
        string profile = Host.Start();
        new PageCache().Initialize();
        CustomObjectSnapMode.Activate("113");
        // Unloading records the active mode; after it is switched off by hand, the next load turns
        // it back on from the file alone.
        new PageCache().Terminate();
        Assert.Contains("1/39=1", File.ReadAllLines(profile));
        CustomObjectSnapMode.Deactivate("113");
        new PageCache().Initialize();
        Assert.Equal(new[] { "113" }, CustomObjectSnapMode.ActiveModes.Select(m => m.GlobalModeString));
        new PageCache().Terminate();
    }

    [Fact]
    public void EachSnapDrawsItsOwnMark()
    {
        Host.Start("1/24=1", "1/39=1", "1/60=1");
        new PageCache().Initialize();
        // Sorting by mode string fixes the order so each count belongs to one mode; the counts are
        // strokes, not points.
        var strokes = CustomObjectSnapMode.ActiveModes.OrderBy(m => m.GlobalModeString).Select(m => Draw(m.Glyph).Length).ToArray();
        Assert.Equal(new[] { 6, 4, 6 }, strokes);
        // The square and diamond marks differ in where their strokes start on X.
        Assert.NotEqual(Draw(new SquareHandleGlyph()).Select(s => s[0].X), Draw(new DiamondHandleGlyph()).Select(s => s[0].X));
        new PageCache().Terminate();
    }

    [Fact]
    public void TheMarkFollowsTheGlyphSizeVariableWhileLoaded()
    {
        Host.Start();
        new PageCache().Initialize();
        double before = Width(Draw(new TriangleHandleGlyph()));
        // Changing this variable while loaded must double the mark's width at once, with no
        // reload.
        Application.SetSystemVariable("79", (short)20);
        Assert.Equal(2 * before, Width(Draw(new TriangleHandleGlyph())), 9);
        // Compared to 9 decimal places, like the doubling above.
        Assert.Equal(1.2, before, 9);
        new PageCache().Terminate();
    }

    private static Point3d[][] Draw(Glyph glyph)
    {
        // Collects every line the glyph draws, each as an array of points.
        var geometry = new ViewportGeometry();
        glyph.SetLocation(new Point3d(3, 4, 0));
        glyph.Draw(new ViewportDraw(new Viewport(10, Matrix3d.Identity), geometry));
        return geometry.Lines.ToArray();
    }

    /// <summary>
    /// Horizontal extent over all points of all strokes; Max and Min throw on an empty sequence, so
    /// a glyph that draws nothing fails here.
    /// </summary>
    private static double Width(Point3d[][] lines) => lines.SelectMany(l => l).Max(p => p.X) - lines.SelectMany(l => l).Min(p => p.X);
}
