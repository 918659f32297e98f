/*
 * Holds a dense matrix of doubles; the sizing constructors accept 1 to 100 rows and columns. Every
 * constructor sets rows, columns, isSquare and lastIndex from the dimensions. Each also gives the
 * instance its own values array, copying from a source array or matrix where one is given.
 * Equality and hashing go by object identity, not by contents.
 */
namespace App
{
   using System;

   public sealed partial class Matrix
   {
      //-----------------------------------------------------------------------
      public enum MatrixKind
         {
           Standard,
           Transposed
         }
      //-----------------------------------------------------------------------
      private const int MaxSize = 100;
      private double[, ] values;
      private int rows;
      private int columns;
      private int lastIndex;
      private bool isSquare;
      private double[, ] work;
      private double scale;
      private int[] order;

      //-----------------------------------------------------------------------
      public Matrix() : this(3, 3)
      {
      }
      //-----------------------------------------------------------------------
      public Matrix(int NumRows, int NumCols, double InitValue) : this(NumRows, NumCols)
      {
         // Fills through the indexer after the sizing constructor has already allocated a zeroed
         // array of the right shape.
         for (int i=0; i <= (this.rows-1); i++)
            for (int j=0; j <= (this.columns-1); j++)
               this[i,j]=InitValue;
      }
      //-----------------------------------------------------------------------
      public Matrix(int NumRows, int NumCols)
      {
         // Each dimension must lie in 1..MaxSize; a value of 0 or 101 throws
         // ArgumentOutOfRangeException.
         if (NumRows < 1 || NumRows > MaxSize)
            throw new ArgumentOutOfRangeException();
         if (NumCols < 1 || NumCols > MaxSize)
            throw new ArgumentOutOfRangeException();

         rows = NumRows;
         columns = NumCols;
         isSquare=(this.columns==this.rows);

         // lastIndex is the last row and column index only for square matrices: a 4×4 matrix gives
         // 3, while a 2×3 matrix gives -1.
         if (isSquare)
            lastIndex=columns-1;
         else
            lastIndex=-1;

         this.values = new double[this.rows, this.columns];
         System.Array.Clear(this.values, 0, this.values.Length);
      }
      //-----------------------------------------------------------------------
      public Matrix(double[, ] Values)
      {
         // Arrays with non-zero lower bounds are rejected because the dimensions are taken as
         // upper bound + 1.
         if (Values.GetLowerBound(0) != 0 || Values.GetLowerBound(1) != 0)
            throw new ArgumentOutOfRangeException();

         rows = Values.GetUpperBound(0) + 1;
         columns = Values.GetUpperBound(1) + 1;

         this.isSquare=(this.columns==this.rows);

         if (isSquare)
            lastIndex=columns-1;
         else
            lastIndex=-1;


         this.values = new double[this.rows, this.columns];
         // Array.Copy walks a two-dimensional array in row-major order, so copying rows × columns
         // elements puts every entry in the same position.
         System.Array.Copy(Values, this.values, this.rows * this.columns);
      }
      //-----------------------------------------------------------------------
      public Matrix(Matrix source)
      {
         //copy values from another instance of this object

         rows = source.NumRows;
         columns = source.NumColumns;

         // The dimensions come from the source's properties and the storage is sized to match
         // before copying.
         this.isSquare=(this.columns==this.rows);

         if (isSquare)
            lastIndex=columns-1;
         else
            lastIndex=-1;

         this.values = new double[this.rows, this.columns];
         // Copies into a freshly allocated array, so the two matrices never share storage.
         System.Array.Copy(source.values, this.values, this.rows * this.columns);
      }
      //-----------------------------------------------------------------------
      public override bool Equals(object obj)
      {
         // Two matrices with identical contents compare unequal; only the same instance is equal.
         return System.Object.ReferenceEquals(this, obj);
      }
      //-----------------------------------------------------------------------
      public override int GetHashCode()
      {
         // The identity hash agrees with reference Equals and stays stable when the contents
         // change.
         return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
      }
      //-----------------------------------------------------------------------
   }
}
