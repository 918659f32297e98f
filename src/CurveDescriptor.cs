/*
 * Describes a curve in one of two forms: by a start and end value (kind 2) or by three points and
 * a scale factor (kind 1), optionally tied to an owner object id. Each filling constructor sets
 * every field of its own form and gives the other form's fields neutral values, so a descriptor
 * never carries data from both forms. The bool constructor yields an empty marker instead.
 */
namespace App
{
   using Autodesk.AutoCAD.Runtime;
   using Autodesk.AutoCAD.ApplicationServices;
   using Autodesk.AutoCAD.EditorInput;
   using Autodesk.AutoCAD.DatabaseServices;
   using Autodesk.AutoCAD.Geometry;

   public sealed class CurveDescriptor
   {
      private int kind;
      private bool isEmpty;
      private ObjectId curveId;
      private ObjectId ownerId;
      private double startValue;
      private double endValue;
      private Point3d firstPoint;
      private Point3d secondPoint;
      private Point3d thirdPoint;
      private double scale;

      /// <summary>
      /// Only isEmpty is assigned; kind stays 0, the ids keep their default, and every numeric
      /// field, scale included, stays 0, so kind tells it apart from both filled forms.
      /// </summary>
      public CurveDescriptor(bool empty)
      {
         this.isEmpty = true;
      }

      /// <summary>
      /// Without an owner argument the owner id is ObjectId.Null; the points default to the origin
      /// and scale to 1.0 so they stay neutral.
      /// </summary>
      public CurveDescriptor(ObjectId curve, double start, double end)
      {
         this.kind = 2;
         this.isEmpty = false;
         this.curveId = curve;
         this.ownerId = ObjectId.Null;
         this.startValue = start;
         this.endValue = end;
         this.firstPoint = this.secondPoint = this.thirdPoint = Point3d.Origin;
         this.scale = 1.0;
      }

      public CurveDescriptor(ObjectId curve, double start, double end, ObjectId owner)
      {
         this.kind = 2;
         this.isEmpty = false;
         this.curveId = curve;
         this.ownerId = owner;
         this.startValue = start;
         this.endValue = end;
         this.firstPoint = this.secondPoint = this.thirdPoint = Point3d.Origin;
         this.scale = 1.0;
      }

      /// <summary>
      /// Start and end values are zeroed because this form is defined by the three points and the
      /// factor alone.
      /// </summary>
      public CurveDescriptor(ObjectId curve, Point3d first, Point3d second, Point3d third, double factor)
      {
         this.kind = 1;
         this.isEmpty = false;
         this.curveId = curve;
         this.ownerId = ObjectId.Null;
         this.firstPoint = first;
         this.secondPoint = second;
         this.thirdPoint = third;
         this.scale = factor;
         this.startValue = this.endValue = 0.0;
      }

      public CurveDescriptor(ObjectId curve, Point3d first, Point3d second, Point3d third, double factor, ObjectId owner)
      {
         this.kind = 1;
         this.isEmpty = false;
         this.curveId = curve;
         this.ownerId = owner;
         this.firstPoint = first;
         this.secondPoint = second;
         this.thirdPoint = third;
         this.scale = factor;
         this.startValue = this.endValue = 0.0;
      }
   }
}
