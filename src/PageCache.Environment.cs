/*
 * Keeps the plug-in's conic snap state in step with the host. A system variable is read as a short
 * into AutoCAD.Size, and this happens again whenever the host reports any system variable change.
 * Custom object snap modes are switched on or off by name. ConicsEnvironment builds three custom
 * snap modes, each paired with its own highlighter. The parameterless UpdateSysvarChanged can be
 * called directly to load the value once, and the event handler only forwards to it.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;

namespace App
{
    public sealed partial class PageCache
    {
        /// <summary>
        /// The marks take their size, in pixels, from the glyph-size variable.
        /// </summary>
        private static void UpdateConics(int size)
        {
            AutoCAD.Size = size;
        }

        private static void UpdateSnapMode(string name, bool on)
        {
            // CustomObjectSnapMode's static calls act on a name, so a mode must already exist
            // under that name, as those built in ConicsEnvironment do.
            if (on)
                CustomObjectSnapMode.Activate(name);
            else
                CustomObjectSnapMode.Deactivate(name);
        }

        private static void UpdateSysvarChanged()
        {
            // The result is unboxed to short, so a variable holding any other boxed type throws
            // InvalidCastException.
            UpdateConics((short)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(ResourceLoader.GetString(79)));
        }

        /// <summary>
        /// Sender and arguments are ignored, so a change to any variable rereads this one variable.
        /// </summary>
        private static void UpdateSysvarChanged(object sender, Autodesk.AutoCAD.ApplicationServices.SystemVariableChangedEventArgs e)
        {
            UpdateSysvarChanged();
        }

        /// <summary>
        /// The three conic snaps, each with its mark, under the names that UpdateSnapMode switches.
        /// </summary>
        private static void ConicsEnvironment()
        {
            // Each mode uses one resource string for all three name arguments, and calling this
            // again replaces the modes kept in the fields.
            objectSnapModeKon = new CustomObjectSnapMode(ResourceLoader.GetString(100), ResourceLoader.GetString(100), ResourceLoader.GetString(100), subdivEntHighlighter);
            objectSnapModeKonTan = new CustomObjectSnapMode(ResourceLoader.GetString(113), ResourceLoader.GetString(113), ResourceLoader.GetString(113), unSubdivEntHighlighter);
            objectSnapModeKonErt = new CustomObjectSnapMode(ResourceLoader.GetString(128), ResourceLoader.GetString(128), ResourceLoader.GetString(128), parametricCircleHighlighter);
        }
    }
}
