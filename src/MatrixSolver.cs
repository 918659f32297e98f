/*
 * Prepares a solver for a matrix. After a validity check it works on two private copies and,
 * during construction, extracts diagonals, normalizes and sorts rows in that fixed order.
 */
namespace App
{
    using System;

    public sealed partial class MatrixSolver
    {
        private Matrix matrix;
        private Matrix workMatrix;
        private Vector scales;
        private Vector diagonals;
        private int size;
        private int lastIndex;
        private bool sortWork;
        private double factor;

        public MatrixSolver(Matrix source, bool sortWork)
        {
            if (!source.IsValid())
            {
                throw Matrix.ImproperArraySize();
            }
            // The source is copied, so later work on the solver's own matrices leaves the caller's
            // matrix untouched.
            this.matrix = new Matrix(source);
            this.sortWork = sortWork;
            this.size = this.matrix.NumColumns;
            this.lastIndex = this.size - 1;
            this.workMatrix = new Matrix(this.matrix);
            this.scales = new Vector(this.size);
            this.diagonals = new Vector(this.size);
            this.ExtractDiagonals();
            this.Normalize();
            // With sortWork set, SortRows also receives workMatrix to reorder; otherwise it gets
            // null.
            if (sortWork)
            {
                this.SortRows(this.diagonals, this.workMatrix);
                return;
            }
            this.SortRows(this.diagonals, null);
        }
    }
}
