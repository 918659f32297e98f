/*
 * AutoCAD calls Initialize when the module loads and Terminate when it unloads. Initialize
 * restores three custom object snap modes from saved settings and passes a system variable to
 * UpdateConics. It then subscribes UpdateSysvarChanged to system variable changes. Terminate saves
 * the current on/off state of the same three modes under the same keys and unsubscribes.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace App
{
    public sealed partial class PageCache : IExtensionApplication
    {
        private static CustomObjectSnapMode objectSnapModeKon;
        private static CustomObjectSnapMode objectSnapModeKonTan;
        private static CustomObjectSnapMode objectSnapModeKonErt;
        public PageCache()
        {
        }
        private static ViewHelpers conicHighlighter = new ViewHelpers();
        private static SquareHandleGlyph subdivEntHighlighter = new SquareHandleGlyph();
        private static GlyphHelpers auxPointHighlighter = new GlyphHelpers();
        private static TriangleHandleGlyph unSubdivEntHighlighter = new TriangleHandleGlyph();
        private static DrawingHelpers parametricPointHighlighter = new DrawingHelpers();
        private static DiamondHandleGlyph parametricCircleHighlighter = new DiamondHandleGlyph();
        public void Initialize()
        {
            ConfigurationLoader parameters = null;
            int osModeSetting = 0;
            int circleObsMode = 0;
            int circleCenterObsMode = 0;
            // Any failure while opening or reading the settings leaves the remaining flags at 0,
            // so those snap modes start switched off.
            try
            {
                parameters = new ConfigurationLoader(ResourceLoader.GetString(1));
                osModeSetting = parameters.GetInt(ResourceLoader.GetString(24), 0);
                circleObsMode = parameters.GetInt(ResourceLoader.GetString(39), 0);
                circleCenterObsMode = parameters.GetInt(ResourceLoader.GetString(60), 0);
            }
            catch
            {
            }
            // GetSystemVariable returns a boxed object; the unboxing cast to short throws if the
            // variable is not a 16-bit integer, and this line is outside the try block.
            Int32 conicSize = (short)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(ResourceLoader.GetString(79));
            UpdateConics(conicSize);
            // Each mode is switched on only when its stored flag is exactly 1.
            UpdateSnapMode(ResourceLoader.GetString(100), osModeSetting == 1);
            UpdateSnapMode(ResourceLoader.GetString(113), circleObsMode == 1);
            UpdateSnapMode(ResourceLoader.GetString(128), circleCenterObsMode == 1);
            Autodesk.AutoCAD.ApplicationServices.Application.SystemVariableChanged += new Autodesk.AutoCAD.ApplicationServices.SystemVariableChangedEventHandler(UpdateSysvarChanged);
            ConicsEnvironment();
        }

        public void Terminate()
        {
            ConfigurationLoader parameters = null;
            try
            {
                parameters = new ConfigurationLoader(ResourceLoader.GetString(1));
                // Stored as 1 when the mode is active and 0 otherwise, the values that Initialize
                // tests.
                parameters.SetInt(ResourceLoader.GetString(24), CustomObjectSnapMode.IsActive(ResourceLoader.GetString(100)) ? 1 : 0);
                parameters.SetInt(ResourceLoader.GetString(39), CustomObjectSnapMode.IsActive(ResourceLoader.GetString(113)) ? 1 : 0);
                parameters.SetInt(ResourceLoader.GetString(60), CustomObjectSnapMode.IsActive(ResourceLoader.GetString(128)) ? 1 : 0);
            }
            catch
            {
            }
            UpdateSysvarChanged();
            // Removing a new delegate instance works because delegates compare equal by target and
            // method.
            Autodesk.AutoCAD.ApplicationServices.Application.SystemVariableChanged -= new Autodesk.AutoCAD.ApplicationServices.SystemVariableChangedEventHandler(UpdateSysvarChanged);
        }
    }
}
