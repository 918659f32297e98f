namespace App
{
    using System;

    public sealed partial class MatrixSolver
    {
        private void ExtractDiagonals()
        {
            for (int i = 0; i <= this.lastIndex; i++)
                this.diagonals[i] = this.matrix[i, i];
        }

        /// <summary>
        /// Each row's scale is its largest magnitude (1 for a zero row); the diagonals are divided
        /// by it.
        /// </summary>
        private void Normalize()
        {
            for (int i = 0; i <= this.lastIndex; i++)
            {
                double largest = 0.0;
                for (int j = 0; j <= this.lastIndex; j++)
                    largest = Math.Max(largest, Math.Abs(this.matrix[i, j]));
                this.scales[i] = largest == 0.0 ? 1.0 : largest;
                this.diagonals[i] /= this.scales[i];
            }
        }

        /// <summary>
        /// Orders the rows by the magnitude of their keys, largest first; the keys, the scales and,
        /// when given, the work matrix's rows move together.
        /// </summary>
        private void SortRows(Vector keys, Matrix work)
        {
            for (int i = 0; i < this.lastIndex; i++)
            {
                int best = i;
                for (int j = i + 1; j <= this.lastIndex; j++)
                    if (Math.Abs(keys[j]) > Math.Abs(keys[best]))
                        best = j;
                if (best == i)
                    continue;
                Swap(keys, i, best);
                Swap(this.scales, i, best);
                if (work != null)
                    for (int j = 0; j < work.NumColumns; j++)
                    {
                        double cell = work[i, j];
                        work[i, j] = work[best, j];
                        work[best, j] = cell;
                    }
            }
        }

        private static void Swap(Vector vector, int first, int second)
        {
            double cell = vector[first];
            vector[first] = vector[second];
            vector[second] = cell;
        }
    }
}
