/*
 * Holds shared static state and native entry points for selection work: a 1e-6 tolerance, a
 * collection of object ids, two integer settings, a continue flag, a list of curve descriptors and
 * a plane.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace App
{
    public sealed class SelectionTools
    {
        private static Autodesk.AutoCAD.Geometry.Plane horizontalPlane;

        /// <summary>
        /// Windows key state for a virtual-key code; the high bit of the returned short is set
        /// while the key is down.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetKeyState")]
        private static extern short ApiGetKeyState(Int32 VirtKey);
        /// <summary>
        /// Native redraw that takes an entity name as an array of 64-bit integers; declared Cdecl
        /// to match the exported function.
        /// </summary>
        [DllImport("acad.exe", EntryPoint = "acedRedraw", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern int ApiRedraw(long[] id, int mode);

        public SelectionTools()
        {
        }

        private static Tolerance tol = new Tolerance(0.000001, 0.000001);
        private static ObjectIdCollection secondaryPoints = new ObjectIdCollection();
        private static int selectedUcs = 0;
        private static int selectedOSnap = 0;
        private static bool bContinueEvent = true;
        private static List<CurveDescriptor> circleFittingCurve = new List<CurveDescriptor>();
    }
}
