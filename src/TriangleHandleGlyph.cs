namespace App
{
   using Autodesk.AutoCAD.Geometry;
   using Autodesk.AutoCAD.GraphicsInterface;
   using System.Runtime.CompilerServices;

   /// <summary>
   /// Grip drawn as a downward V with a second V nested one pixel inside, sized relative to the
   /// screen.
   /// </summary>
   public sealed class TriangleHandleGlyph : Glyph
   {
#region Constructor
      public TriangleHandleGlyph()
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

         // Converts the size in pixels to world units at this location. For example, Size 10 at 20
         // pixels per unit gives 0.6 units across.
         Point2d point2d = vd.Viewport.GetNumPixelsInUnitSquare(this.location);

         double radius = length * 1.2 / point2d.X;
            
         // Half width of the glyph.
         double num3 = radius / 2.0;
         // One pixel in world units along Y; num5 is the same along X.
         double num4 = 1.0 / point2d.Y;
         double num5 = 1.0 / point2d.X;

         // Corners are laid out in eye space and then mapped to world space, so the glyph faces
         // the viewer.
         Matrix3d matrix3d = vd.Viewport.EyeToWorldTransform;

         Point3d pt= new Point3d(this.location.X - num3, this.location.Y + num3, this.location.Z);

         Point3d item = pt.TransformBy(matrix3d);
         pt = new Point3d(this.location.X, this.location.Y - num3, this.location.Z);
         Point3d point3d3 = pt.TransformBy(matrix3d);
         pt = new Point3d(this.location.X + num3, this.location.Y + num3, this.location.Z);
         Point3d point3d4 = pt.TransformBy(matrix3d);
         bool flag = vd.Geometry.WorldLine(item, point3d3);
         bool flag2 = vd.Geometry.WorldLine(point3d3, point3d4);
         // The inner V is inset by one pixel at each side and two pixels at the tip, giving a
         // double-width outline.
         pt = new Point3d(this.location.X - num3 + num5, this.location.Y + num3, this.location.Z);
         item = pt.TransformBy(matrix3d);
         pt = new Point3d(this.location.X, this.location.Y - num3 + num4 + num4, this.location.Z);
         point3d3 = pt.TransformBy(matrix3d);
         pt = new Point3d(this.location.X + num3 - num5, this.location.Y + num3, this.location.Z);
         point3d4 = pt.TransformBy(matrix3d);
         bool flag3 = vd.Geometry.WorldLine(item, point3d3);
         bool flag4 = vd.Geometry.WorldLine(point3d3, point3d4);
      }
#endregion Methods

#region Private Fields
      private Point3d location;
#endregion Private Fields
   }
}
