/*
 * Wraps a fixed-length array of doubles whose size is set once at construction. Indexing goes
 * straight to the array, so an index outside 0 to Size − 1 throws IndexOutOfRangeException.
 */
namespace App
{
   /// <summary>
   /// A zero-based column of numbers.
   /// </summary>
   public sealed class Vector
   {
      private double[] values;

      public Vector(int size)
      {
         this.values = new double[size];
      }

      public int Size
      {
         get { return this.values.Length; }
      }

      public double this[int index]
      {
         get { return this.values[index]; }
         set { this.values[index] = value; }
      }
   }
}
