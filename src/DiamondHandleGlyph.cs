/*
 * Draws a handle glyph whose size stays fixed in screen pixels at any zoom. SetLocation stores the
 * point. SubViewportDraw, called by the graphics system, converts the pixel size to drawing units
 * at that point. It then draws a three-sided box open on its right twice, the second pass one
 * pixel inside the first, so the edges look two pixels thick.
 */
namespace App
{
   using Autodesk.AutoCAD.Geometry;
   using Autodesk.AutoCAD.GraphicsInterface;
   using System.Runtime.CompilerServices;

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

         // Size is divided by pixels per unit, so it acts as a pixel count turned into drawing
         // units; with Size 10 and 20 pixels per unit, side is 0.55 and half is 0.275.
         int length=AutoCAD.Size;

         Point2d pixelsPerUnit = vd.Viewport.GetNumPixelsInUnitSquare(this.location);
         double side = length * 1.1 / pixelsPerUnit.X;
         double half = side / 2.0;
         double onePixelY = 1.0 / pixelsPerUnit.Y;
         double onePixelX = 1.0 / pixelsPerUnit.X;

         Matrix3d eyeToWorld = vd.Viewport.EyeToWorldTransform;
         // Offsets are added in eye coordinates and only then mapped to world space, so the box
         // edges line up with the screen, not the world axes; the right-hand corners are pulled in
         // by one pixel.
         Point3d point1 = new Point3d(this.location.X + half - onePixelX, this.location.Y - half, this.location.Z).TransformBy(eyeToWorld);

         Point3d point2 = new Point3d(this.location.X - half, this.location.Y - half, this.location.Z).TransformBy(eyeToWorld);

         Point3d point3 = new Point3d(this.location.X - half, this.location.Y + half, this.location.Z).TransformBy(eyeToWorld);

         Point3d point4 = new Point3d(this.location.X + half - onePixelX, this.location.Y + half, this.location.Z).TransformBy(eyeToWorld);

         vd.Geometry.WorldLine(point1, point2);
         vd.Geometry.WorldLine(point2, point3);
         vd.Geometry.WorldLine(point3, point4);
         point1 = new Point3d(this.location.X + half - onePixelX, this.location.Y - half + onePixelY, this.location.Z).TransformBy(eyeToWorld);

         point2 = new Point3d(this.location.X - half + onePixelX, this.location.Y - half + onePixelY, this.location.Z).TransformBy(eyeToWorld);

         point3 = new Point3d(this.location.X - half + onePixelX, this.location.Y + half - onePixelY, this.location.Z).TransformBy(eyeToWorld);
         

         point4 = new Point3d(this.location.X + half - onePixelX, this.location.Y + half - onePixelY, this.location.Z).TransformBy(eyeToWorld);

         vd.Geometry.WorldLine(point1, point2);
         vd.Geometry.WorldLine(point2, point3);
         vd.Geometry.WorldLine(point3, point4);
      }
#endregion Methods

#region Private Fields
      private Point3d location;
#endregion Private Fields
   }
}
