namespace App
{
   using Autodesk.AutoCAD.Geometry;
   using Autodesk.AutoCAD.GraphicsInterface;
   using System.Runtime.CompilerServices;

   /// <summary>
   /// Grip drawn as a square outline with a one-pixel inner frame and a small mark inside, sized
   /// relative to the screen.
   /// </summary>
   public sealed class SquareHandleGlyph : Glyph
   {
#region Constructor
      public SquareHandleGlyph()
      {
      }
#endregion Constructor

#region Methods

      public override void SetLocation(Point3d point)
      {
         this.location=point;
      }

      protected override void SubViewportDraw(ViewportDraw vd)
      {

         int length=AutoCAD.Size;

         Point2d point2d = vd.Viewport.GetNumPixelsInUnitSquare(this.location);
         // Side in world units is Size times 1.1 divided by pixels per unit. For example, 10 at 22
         // pixels per unit gives 0.5.
         double num = length * 1.1 / point2d.X;
         double num3 = num / 2.0;
         double num4 = 1.0 / point2d.Y;
         double num5 = 1.0 / point2d.X;

         // Corners are built in eye space and then mapped to world space, so the square stays
         // facing the screen.
         Matrix3d matrix3d = vd.Viewport.EyeToWorldTransform;
         Point3d ptBase = new Point3d(this.location.X - num3, this.location.Y - num3, this.location.Z);
         Point3d item = ptBase.TransformBy(matrix3d);

         ptBase = new Point3d(this.location.X - num3, this.location.Y + num3, this.location.Z);
         Point3d point3d3 = ptBase.TransformBy(matrix3d);

         // The right edge stops one pixel short, so the outline does not overdraw the inner frame.
         ptBase = new Point3d(this.location.X + num3 - num5, this.location.Y + num3, this.location.Z);
         Point3d point3d4 = ptBase.TransformBy(matrix3d);

         bool flag = vd.Geometry.WorldLine(item, point3d3);
         bool flag2 = vd.Geometry.WorldLine(point3d3, point3d4);
         // Inner frame, inset by one pixel on each side.
         ptBase = new Point3d(this.location.X - num3 + num5, this.location.Y - num3, this.location.Z);

         item = ptBase.TransformBy(matrix3d);
         ptBase = new Point3d(this.location.X - num3 + num5, this.location.Y + num3 - num4, this.location.Z);
         point3d3 = ptBase.TransformBy(matrix3d);
         ptBase = new Point3d(this.location.X + num3 - num5, this.location.Y + num3 - num4, this.location.Z);
         point3d4 = ptBase.TransformBy(matrix3d);
         bool flag3 = vd.Geometry.WorldLine(item, point3d3);
         bool flag4 = vd.Geometry.WorldLine(point3d3, point3d4);
         // A short stroke from two pixels in from the left edge to the centre, plus a parallel
         // stroke one pixel below it.
         ptBase = new Point3d(this.location.X - num3 + num5 + num5, this.location.Y, this.location.Z);
         item = ptBase.TransformBy(matrix3d);
         ptBase = new Point3d(this.location.X - num3 + num5 + num5, this.location.Y - num4, this.location.Z);
         point3d3 = ptBase.TransformBy(matrix3d);

         ptBase = new Point3d(this.location.X, this.location.Y - num4, this.location.Z);
         point3d4 = ptBase.TransformBy(matrix3d);
         bool flag5 = vd.Geometry.WorldLine(item, this.location.TransformBy(matrix3d));
         bool flag6 = vd.Geometry.WorldLine(point3d3, point3d4);
      }
#endregion Methods

#region Private Fields
      private Point3d location;
#endregion Private Fields
   }
}
