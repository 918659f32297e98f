namespace App
{
   using Autodesk.AutoCAD.Geometry;
   using Autodesk.AutoCAD.GraphicsInterface;
   using System.Runtime.CompilerServices;

   /// <summary>
   /// Grip drawn as a bracket open on the right, with a one-pixel inner bracket.
   /// </summary>
   public sealed class DiamondHandleGlyph : Glyph
   {
#region Constructor
      public DiamondHandleGlyph()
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

         // Size in pixels is converted to world units at this location, so the glyph keeps a
         // constant screen size.
         Point2d point2d = vd.Viewport.GetNumPixelsInUnitSquare(this.location);
         double num = length * 1.1 / point2d.X;
         double num3 = num / 2.0;
         double num4 = 1.0 / point2d.Y;
         double num5 = 1.0 / point2d.X;

         Matrix3d matrix3d = vd.Viewport.EyeToWorldTransform;
         // The right-hand ends are pulled in by one pixel along X.
         Point3d pt = new Point3d(this.location.X + num3 - num5, this.location.Y - num3, this.location.Z);
         Point3d item;
         item = pt.TransformBy(matrix3d);

         pt = new Point3d(this.location.X - num3, this.location.Y - num3, this.location.Z );
         Point3d point3d3=pt.TransformBy(matrix3d);

         pt = new Point3d(this.location.X - num3, this.location.Y + num3, this.location.Z);
         Point3d point3d4=pt.TransformBy(matrix3d);

         pt = new Point3d(this.location.X + num3 - num5, this.location.Y + num3, this.location.Z);
         Point3d point3d5=pt.TransformBy(matrix3d);

         bool flag = vd.Geometry.WorldLine(item, point3d3);
         bool flag2 = vd.Geometry.WorldLine(point3d3, point3d4);
         bool flag3 = vd.Geometry.WorldLine(point3d4, point3d5);
         // Inner bracket, inset by one pixel along each axis.
         pt = new Point3d(this.location.X + num3 - num5, this.location.Y - num3 + num4, this.location.Z);

         item = pt.TransformBy(matrix3d);

         pt = new Point3d(this.location.X - num3 + num5, this.location.Y - num3 + num4, this.location.Z);
         point3d3 = pt.TransformBy(matrix3d);

         pt = new Point3d(this.location.X - num3 + num5, this.location.Y + num3 - num4, this.location.Z);
         point3d4 = pt.TransformBy(matrix3d);
         

         pt = new Point3d(this.location.X + num3 - num5, this.location.Y + num3 - num4, this.location.Z);
         point3d5 = pt.TransformBy(matrix3d);

         bool flag4 = vd.Geometry.WorldLine(item, point3d3);
         bool flag5 = vd.Geometry.WorldLine(point3d3, point3d4);
         bool flag6 = vd.Geometry.WorldLine(point3d4, point3d5);
      }
#endregion Methods

#region Private Fields
      private Point3d location;
#endregion Private Fields
   }
}
