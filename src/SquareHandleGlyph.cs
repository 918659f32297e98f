/*
 * Draws a handle glyph sized in screen pixels at its stored location. SubViewportDraw converts the
 * pixel size to drawing units at that point. It then draws the left and top edges of a square
 * twice, the second pass one pixel inward, plus a two-line stroke running from just inside the
 * left edge to the centre.
 */
namespace App
{
   using Autodesk.AutoCAD.Geometry;
   using Autodesk.AutoCAD.GraphicsInterface;
   using System.Runtime.CompilerServices;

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

         // Size divided by pixels per unit gives drawing units: Size 10 at 20 pixels per unit
         // makes side 0.55 and half 0.275.
         int length=AutoCAD.Size;

         Point2d pixelsPerUnit = vd.Viewport.GetNumPixelsInUnitSquare(this.location);
         double side = length * 1.1 / pixelsPerUnit.X;
         double half = side / 2.0;
         double onePixelY = 1.0 / pixelsPerUnit.Y;
         double onePixelX = 1.0 / pixelsPerUnit.X;

         Matrix3d eyeToWorld = vd.Viewport.EyeToWorldTransform;
         // Offsets are added in eye coordinates and then mapped to world space, so the edges stay
         // aligned with the screen.
         Point3d point1 = new Point3d(this.location.X - half, this.location.Y - half, this.location.Z).TransformBy(eyeToWorld);

         Point3d point2 = new Point3d(this.location.X - half, this.location.Y + half, this.location.Z).TransformBy(eyeToWorld);

         Point3d point3 = new Point3d(this.location.X + half - onePixelX, this.location.Y + half, this.location.Z).TransformBy(eyeToWorld);

         vd.Geometry.WorldLine(point1, point2);
         vd.Geometry.WorldLine(point2, point3);
         point1 = new Point3d(this.location.X - half + onePixelX, this.location.Y - half, this.location.Z).TransformBy(eyeToWorld);
         point2 = new Point3d(this.location.X - half + onePixelX, this.location.Y + half - onePixelY, this.location.Z).TransformBy(eyeToWorld);
         point3 = new Point3d(this.location.X + half - onePixelX, this.location.Y + half - onePixelY, this.location.Z).TransformBy(eyeToWorld);
         vd.Geometry.WorldLine(point1, point2);
         vd.Geometry.WorldLine(point2, point3);
         // The stroke starts two pixels right of the left edge, clearing both drawn edge lines,
         // and runs to the location, with a twin line one pixel below.
         point1 = new Point3d(this.location.X - half + onePixelX + onePixelX, this.location.Y, this.location.Z).TransformBy(eyeToWorld);
         point2 = new Point3d(this.location.X - half + onePixelX + onePixelX, this.location.Y - onePixelY, this.location.Z).TransformBy(eyeToWorld);

         point3 = new Point3d(this.location.X, this.location.Y - onePixelY, this.location.Z).TransformBy(eyeToWorld);
         vd.Geometry.WorldLine(point1, this.location.TransformBy(eyeToWorld));
         vd.Geometry.WorldLine(point2, point3);
      }
#endregion Methods

#region Private Fields
      private Point3d location;
#endregion Private Fields
   }
}
