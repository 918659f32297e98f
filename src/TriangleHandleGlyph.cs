/*
 * Draws a downward-pointing V handle glyph sized in screen pixels. SubViewportDraw converts 1.2 ×
 * Size pixels to drawing units at the location. It draws two sloping sides from the top corners to
 * a bottom apex, then repeats them slightly inward so they look thicker.
 */
namespace App
{
   using Autodesk.AutoCAD.Geometry;
   using Autodesk.AutoCAD.GraphicsInterface;
   using System.Runtime.CompilerServices;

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

         Point2d pixelsPerUnit = vd.Viewport.GetNumPixelsInUnitSquare(this.location);

         // Size 10 at 20 pixels per unit gives a width of 0.6 units and a half of 0.3.
         double width = length * 1.2 / pixelsPerUnit.X;
            
         double half = width / 2.0;
         // One pixel in world units along Y; onePixelX is the same along X.
         double onePixelY = 1.0 / pixelsPerUnit.Y;
         double onePixelX = 1.0 / pixelsPerUnit.X;

         Matrix3d eyeToWorld = vd.Viewport.EyeToWorldTransform;

         // The top corners and the apex sit half a width from the location, so the V spans a
         // square whose side is the width.
         Point3d point1 = new Point3d(this.location.X - half, this.location.Y + half, this.location.Z).TransformBy(eyeToWorld);
         Point3d point2 = new Point3d(this.location.X, this.location.Y - half, this.location.Z).TransformBy(eyeToWorld);
         Point3d point3 = new Point3d(this.location.X + half, this.location.Y + half, this.location.Z).TransformBy(eyeToWorld);
         vd.Geometry.WorldLine(point1, point2);
         vd.Geometry.WorldLine(point2, point3);
         point1 = new Point3d(this.location.X - half + onePixelX, this.location.Y + half, this.location.Z).TransformBy(eyeToWorld);
         // The inner pass moves each top corner in by one pixel and raises the apex by two pixels,
         // keeping the inner lines inside the outer ones.
         point2 = new Point3d(this.location.X, this.location.Y - half + onePixelY + onePixelY, this.location.Z).TransformBy(eyeToWorld);
         point3 = new Point3d(this.location.X + half - onePixelX, this.location.Y + half, this.location.Z).TransformBy(eyeToWorld);
         vd.Geometry.WorldLine(point1, point2);
         vd.Geometry.WorldLine(point2, point3);
      }
#endregion Methods

#region Private Fields
      private Point3d location;
#endregion Private Fields
   }
}
