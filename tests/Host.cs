using System;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Does the host's part for a test: a profile file, the variables, the drawing, typed input.</summary>
internal static class Host
{
    /// <summary>A new profile holding the lines, the start variables and an empty drawing.</summary>
    public static string Start(params string[] lines)
    {
        Space.Entities.Clear();
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, lines);
        Application.UserConfigurationManager.ProfilePath = path;
        Application.SetSystemVariable("79", (short)10);
        Application.SetSystemVariable("VIEWDIR", new Point3d(0, 0, 1));
        return path;
    }

    public static Editor Editor => Application.DocumentManager.MdiActiveDocument.Editor;

    /// <summary>Runs a command with the typed lines as its input.</summary>
    public static void Type(Action command, params string[] lines)
    {
        Editor.Input = new StringReader(string.Join("\n", lines) + "\n");
        Editor.Output = new StringWriter();
        command();
    }

    public static string Output => Editor.Output.ToString();

    public static BlockTableRecord Space
    {
        get
        {
            Database database = Application.DocumentManager.MdiActiveDocument.Database;
            return (BlockTableRecord)database.TransactionManager.StartTransaction().GetObject(database.CurrentSpaceId, OpenMode.ForRead);
        }
    }

    public static T Last<T>() where T : Entity => Space.Entities.OfType<T>().Last();
}
