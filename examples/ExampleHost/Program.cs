// Example host: does the CAD host's part for the plug-in and no more. It loads the plug-in through
// its extension application, reads commands typed on standard input, and unloads it at the end.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

/// <summary>
/// Drives the plug-in from the console. Main loads the plug-in and passes each typed line either to
/// one of the plug-in's own command methods or to the few commands in RunHostCommand, which change
/// system variables and snap modes and add or list entities in the active document.
/// </summary>
internal static class Program
{
    /// <summary>
    /// With the invariant culture, numbers are parsed with '.' as the decimal separator, and output
    /// reads the same on every machine.
    /// </summary>
    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    private static int Main(string[] args)
    {
        // The optional first argument becomes the profile path, which is set before the plug-in is
        // loaded and initialized.
        if (args.Length > 0) Application.UserConfigurationManager.ProfilePath = args[0];
        Application.SetSystemVariable("79", (short)10);
        // The view direction starts along +Z, which is the plan view of the XY plane.
        Application.SetSystemVariable("VIEWDIR", new Point3d(0, 0, 1));
        // The assembly is loaded from the executable's own directory, so Conics.dll must sit next
        // to it.
        Assembly plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Conics.dll"));
        // The first type that implements IExtensionApplication is created; First throws when there
        // is none, so an assembly without one fails here.
        var application = (IExtensionApplication)Activator.CreateInstance(plugin.GetTypes().First(t => typeof(IExtensionApplication).IsAssignableFrom(t)));
        // Every public method with a CommandMethodAttribute is keyed by its GlobalName, ignoring
        // case, so "conicfit" finds CONICFIT. Two names that differ only in case make ToDictionary
        // throw.
        var commands = plugin.GetTypes().SelectMany(t => t.GetMethods())
            .Where(m => m.GetCustomAttribute<CommandMethodAttribute>() != null)
            .ToDictionary(m => m.GetCustomAttribute<CommandMethodAttribute>().GlobalName, StringComparer.OrdinalIgnoreCase);
        // Initialize runs after the command table is built and before any command; Terminate below
        // is its counterpart.
        application.Initialize();
        Console.WriteLine("Loaded the plug-in. Its commands: " + string.Join(", ", commands.Keys) + ".");
        // The active document is read once, and every host command works on that document.
        Document document = Application.DocumentManager.MdiActiveDocument;
        string line;
        // Prompt returns null at the end of input, which ends the loop and unloads the plug-in.
        while ((line = Prompt("Command: ")) != null)
        {
            // Only spaces split words, and blank lines are skipped.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                MethodInfo command;
                // Plug-in names are looked up first, so they hide host commands of the same name.
                // Each call creates a new instance of the declaring type, so instance state does
                // not carry from one command to the next.
                if (commands.TryGetValue(words[0], out command))
                    command.Invoke(Activator.CreateInstance(command.DeclaringType), null);
                else
                    RunHostCommand(words, document);
            }
            catch (System.Exception e)
            {
                // Invoke wraps a command's exception in an outer one, so the inner message is
                // shown; host-command errors, such as a missing word, arrive unwrapped. The loop
                // goes on after any error.
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
        }
        application.Terminate();
        Console.WriteLine("Unloaded the plug-in.");
        return 0;
    }

    /// <summary>
    /// Echoing the line puts redirected input into the transcript beside its prompt.
    /// </summary>
    private static string Prompt(string text)
    {
        Console.Write(text);
        string line = Console.In.ReadLine();
        Console.WriteLine(line ?? "*end of input*");
        return line;
    }

    private static void RunHostCommand(string[] words, Document document)
    {
        switch (words[0].ToLowerInvariant())
        {
            case "setvar":
                // The variable's current value decides how the text is parsed. Point3d values go
                // through ParsePoint, for example "setvar VIEWDIR 0,1" gives (0,1,0); any other
                // value is converted to the old value's type.
                object old = Application.GetSystemVariable(words[1]);
                Application.SetSystemVariable(words[1], old is Point3d ? (object)ParsePoint(words[2]) : Convert.ChangeType(words[2], old.GetType(), Invariant));
                break;
            case "snap":
                // "on" activates the named mode, and any other word deactivates it.
                if (words[2] == "on") CustomObjectSnapMode.Activate(words[1]); else CustomObjectSnapMode.Deactivate(words[1]);
                break;
            case "mark":
                // Each active mode's glyph is drawn at the given point into a recording geometry,
                // and the line strokes it recorded are printed.
                foreach (CustomObjectSnapMode mode in CustomObjectSnapMode.ActiveModes)
                {
                    var geometry = new ViewportGeometry();
                    mode.Glyph.SetLocation(ParsePoint(words[1]));
                    mode.Glyph.Draw(new ViewportDraw(new Viewport(20, Matrix3d.Identity), geometry));
                    Console.WriteLine("snap " + mode.GlobalModeString + " (" + mode.Glyph.GetType().Name + "):");
                    foreach (Point3d[] stroke in geometry.Lines) Console.WriteLine("  line " + stroke[0] + " " + stroke[1]);
                }
                break;
            case "ellipse":
                // The arguments are centre, major-axis end, radius ratio, start angle and end
                // angle; the normal is always +Z.
                Append(document, new Ellipse(ParsePoint(words[1]), Vector3d.ZAxis, ParsePoint(words[2]).GetAsVector(),
                    double.Parse(words[3], Invariant), double.Parse(words[4], Invariant), double.Parse(words[5], Invariant)));
                break;
            case "list":
                // The entities of the current space are printed, numbered from 0 in stored order.
                var space = (BlockTableRecord)document.Database.TransactionManager.StartTransaction().GetObject(document.Database.CurrentSpaceId, OpenMode.ForRead);
                for (int i = 0; i < space.Entities.Count; i++) Console.WriteLine(i + ": " + Describe(space.Entities[i]));
                break;
            default:
                Console.WriteLine("Unknown command " + words[0] + ".");
                break;
        }
    }

    private static void Append(Document document, Entity entity)
    {
        var space = (BlockTableRecord)document.Database.TransactionManager.StartTransaction().GetObject(document.Database.CurrentSpaceId, OpenMode.ForWrite);
        space.AppendEntity(entity);
    }

    /// <summary>
    /// An entity that is neither a circle nor an ellipse is read as a polyline.
    /// </summary>
    private static string Describe(Entity entity)
    {
        var circle = entity as Circle;
        var ellipse = entity as Ellipse;
        var polyline = entity as Polyline;
        // The "R" format round-trips doubles, so printed values can be compared exactly.
        if (circle != null) return string.Format(Invariant, "circle centre {0} radius {1:R}", circle.Center, circle.Radius);
        if (ellipse != null)
            return string.Format(Invariant, "ellipse centre {0} major axis {1} ratio {2:R} start angle {3:R} end angle {4:R} start {5} end {6}",
                ellipse.Center, new Point3d(ellipse.MajorAxis.X, ellipse.MajorAxis.Y, ellipse.MajorAxis.Z), ellipse.RadiusRatio, ellipse.StartAngle, ellipse.EndAngle, ellipse.StartPoint, ellipse.EndPoint);
        return "polyline " + string.Join(" ", Enumerable.Range(0, polyline.NumberOfVertices).Select(i => polyline.GetPoint3dAt(i).ToString()));
    }

    private static Point3d ParsePoint(string text)
    {
        // The appended 0 supplies a missing z: "1,2" gives [1,2,0] and the point (1,2,0), while
        // "1,2,3" keeps z = 3.
        double[] xyz = text.Split(',').Select(s => double.Parse(s, Invariant)).Concat(new[] { 0.0 }).ToArray();
        return new Point3d(xyz[0], xyz[1], xyz[2]);
    }
}
