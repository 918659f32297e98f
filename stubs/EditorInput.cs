// Stand-in for the CAD host's editor (Autodesk.AutoCAD.EditorInput): prompts read typed lines, a
// picked entity is the curve nearest the typed point, and a drag feeds each typed point to the jig.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { None, OK, Cancel, Error }
    public enum SamplerStatus { OK, NoChange, Cancel }
    public enum CursorType { RubberBand }
    [Flags] public enum UserInputControls { Accept3dCoordinates = 1 }

    public class PromptResult
    {
        public PromptStatus Status { get; internal set; }
        public string StringResult { get; internal set; }
    }

    public class PromptPointResult : PromptResult
    {
        public Point3d Value { get; internal set; }
    }

    public class PromptEntityResult : PromptResult
    {
        public ObjectId ObjectId { get; internal set; }
        public Point3d PickedPoint { get; internal set; }
    }

    public class JigPromptPointOptions
    {
        public JigPromptPointOptions(string message) { Message = message; }
        public string Message { get; }
        public bool UseBasePoint { get; set; }
        public Point3d BasePoint { get; set; }
        public CursorType Cursor { get; set; }
        public UserInputControls UserInputControls { get; set; }
    }

    /// <summary>Reads one cursor position a line; an empty line accepts the drag.</summary>
    public class JigPrompts
    {
        private readonly Editor editor;
        internal JigPrompts(Editor editor) { this.editor = editor; }
        internal bool Accepted { get; private set; }

        public PromptPointResult AcquirePoint(JigPromptPointOptions options)
        {
            string line = editor.Ask(options.Message);
            Accepted = line != null && line.Trim().Length == 0;
            return Accepted ? new PromptPointResult { Status = PromptStatus.None } : Editor.ParsePoint(line);
        }
    }

    public abstract class EntityJig
    {
        protected EntityJig(Entity entity) { Entity = entity; }
        protected Entity Entity { get; }
        protected internal abstract SamplerStatus Sampler(JigPrompts prompts);
        protected internal abstract bool Update();
    }

    public class Editor
    {
        private readonly Database database;
        internal Editor(Database database) { this.database = database; }
        public TextReader Input { get; set; } = Console.In;
        public TextWriter Output { get; set; } = Console.Out;
        /// <summary>
        /// Always the identity in this stub, so user and world coordinates coincide; AutoCAD
        /// returns the current UCS.
        /// </summary>
        public Matrix3d CurrentUserCoordinateSystem => Matrix3d.Identity;

        public void WriteMessage(string message) => Output.Write(message);

        /// <summary>Shows the prompt and reads a line, echoed; null at the end of input.</summary>
        internal string Ask(string prompt)
        {
            Output.Write(prompt);
            string line = Input.ReadLine();
            Output.WriteLine(line ?? "*end of input*");
            return line;
        }

        /// <summary>"x,y" or "x,y,z"; anything else cancels.</summary>
        internal static PromptPointResult ParsePoint(string line)
        {
            double[] xyz = new double[3];
            string[] parts = (line ?? "").Split(',');
            bool ok = parts.Length >= 2 && parts.Length <= 3;
            for (int i = 0; ok && i < parts.Length; i++)
                ok = double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out xyz[i]);
            return ok ? new PromptPointResult { Status = PromptStatus.OK, Value = new Point3d(xyz[0], xyz[1], xyz[2]) }
                      : new PromptPointResult { Status = PromptStatus.Cancel };
        }

        public PromptPointResult GetPoint(string message) => ParsePoint(Ask(message));

        public PromptResult GetKeywords(string message, params string[] keywords)
        {
            string line = (Ask(message) ?? "").Trim();
            string match = keywords.FirstOrDefault(k => line.Length > 0 && k.StartsWith(line, StringComparison.OrdinalIgnoreCase));
            // In this stub a reply that no keyword starts with cancels; AutoCAD instead reports
            // the invalid option and prompts again.
            return new PromptResult { Status = match == null ? PromptStatus.Cancel : PromptStatus.OK, StringResult = match };
        }

        public PromptEntityResult GetEntity(string message)
        {
            PromptPointResult pick = GetPoint(message);
            var space = (BlockTableRecord)database.TransactionManager.StartTransaction().GetObject(database.CurrentSpaceId, OpenMode.ForRead);
            // In this stub the nearest curve counts as picked however far away it lies; AutoCAD
            // only picks an entity under the pick box.
            Curve nearest = space.Entities.OfType<Curve>().OrderBy(c => c.GetClosestPointTo(pick.Value, false).DistanceTo(pick.Value)).FirstOrDefault();
            return pick.Status != PromptStatus.OK || nearest == null
                ? new PromptEntityResult { Status = PromptStatus.Cancel }
                : new PromptEntityResult { Status = PromptStatus.OK, ObjectId = nearest.ObjectId, PickedPoint = pick.Value };
        }

        /// <summary>Each typed point goes to Sampler, then Update; an empty line accepts and
        /// anything that is not a point cancels.</summary>
        public PromptResult Drag(EntityJig jig)
        {
            var prompts = new JigPrompts(this);
            while (true)
            {
                SamplerStatus status = jig.Sampler(prompts);
                if (prompts.Accepted) return new PromptResult { Status = PromptStatus.OK };
                if (status == SamplerStatus.Cancel) return new PromptResult { Status = PromptStatus.Cancel };
                if (status == SamplerStatus.OK && !jig.Update()) WriteMessage("Update failed at this point.\n");
            }
        }
    }
}
