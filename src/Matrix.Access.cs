/*
 * Gives access to the matrix's cells by row and column and to its row and column counts. It also
 * reports whether the matrix is square and builds the ArgumentException that goes with a matrix
 * that is not.
 */
namespace App
{
   using System;

   public sealed partial class Matrix
   {
      public double this[int row, int column]
      {
         get { return this.values[row, column]; }
         set { this.values[row, column] = value; }
      }

      public int NumRows
      {
         get { return this.rows; }
      }

      public int NumColumns
      {
         get { return this.columns; }
      }

      /// <summary>
      /// Only a square matrix can be solved.
      /// </summary>
      public bool IsValid()
      {
         return this.isSquare;
      }

      /// <summary>
      /// This only creates the exception, so the caller must throw it.
      /// </summary>
      public static Exception ImproperArraySize()
      {
         return new ArgumentException("The matrix is not square.");
      }
   }
}
