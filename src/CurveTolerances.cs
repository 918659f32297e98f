/*
 * Provides a midpoint helper and a private static 1e-6 geometric tolerance.
 */
namespace App
{
   using Autodesk.AutoCAD.EditorInput;
   using Autodesk.AutoCAD.DatabaseServices;
   using Autodesk.AutoCAD.Geometry;
   using Autodesk.AutoCAD.ApplicationServices;

   public sealed class CurveTolerances
   {
#region Constructor
      public CurveTolerances()
      {
      }
#endregion Constructor

#region Methods
      /// <summary>
      /// Adds half the vector from first to second onto first, so (0,0,0) and (4,2,0) give (2,1,0).
      /// </summary>
      public static Point3d MidPoint(Point3d first, Point3d second)
      {
         return first + (second - first) / 2.0;
      }
#endregion Methods

#region Fields
      static Tolerance tol=new Tolerance(1E-06, 1E-06);
#endregion Fields
   }
}
