// Stand-in for the CAD host's Windows helpers (Autodesk.Windows, Autodesk.Internal.Windows): the
// tooltip hands on to Windows Forms' own.
namespace Autodesk.Windows
{
    public delegate bool TaskDialogCallback(object sender, System.EventArgs e);
}

namespace Autodesk.Internal.Windows
{
    public class ControlToolTip : System.Windows.Forms.ToolTip { }
}
