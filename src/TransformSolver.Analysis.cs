using System;

namespace App
{
    /// <summary>
    /// The five parameters are the conic p·x² + q·xy + r·y² + s·x + t·y = 1, so the constant term u
    /// is -1. Its type is the sign of (4pr - q²): Forward an ellipse, Neutral a parabola, Backward a
    /// hyperbola; the detail is the sign of the full determinant, Neutral when the conic is
    /// degenerate.
    /// </summary>
    public sealed partial class TransformSolver
    {
        private void CalculateALL()
        {
            u = -1.0;
            a = p;
            b = r;
            g = q / 2.0;
            c = u;
            intA = p;
            intB = q;
            intC = r;
            intD = s;
            intE = t;
            intF = u;
            intG = q * q - 4.0 * p * r;
            double[,] cells = { { p, q / 2.0, s / 2.0 }, { q / 2.0, r, t / 2.0 }, { s / 2.0, t / 2.0, u } };
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    mRef[i, j] = cells[i, j];
            conicType = SignOf(-intG);
            double determinant = cells[0, 0] * (cells[1, 1] * cells[2, 2] - cells[1, 2] * cells[2, 1])
                - cells[0, 1] * (cells[1, 0] * cells[2, 2] - cells[1, 2] * cells[2, 0])
                + cells[0, 2] * (cells[1, 0] * cells[2, 1] - cells[1, 1] * cells[2, 0]);
            conicTypeDetail = SignOf(determinant);
        }

        /// <summary>
        /// The rotation to the axes; the major axis is the one with the smaller quadratic term.
        /// </summary>
        private void CalculateParameterPoints()
        {
            double angle = 0.5 * Math.Atan2(q, p - r);
            mRot = new Matrix(2, 2);
            mRot[0, 0] = Math.Cos(angle);
            mRot[0, 1] = -Math.Sin(angle);
            mRot[1, 0] = Math.Sin(angle);
            mRot[1, 1] = Math.Cos(angle);
            int major = MajorAxis();
            axialMajorSlope = mRot[1, major] / mRot[0, major];
            axialMinorSlope = mRot[1, 1 - major] / mRot[0, 1 - major];
        }

        /// <summary>
        /// A parabola has no centre: its coordinates are NaN.
        /// </summary>
        private void CalculateSubdivCenter()
        {
            nodalCenter = new Vector(2);
            double determinant = -intG;
            nodalCenter[0] = conicType == Direction.Neutral ? double.NaN : (q * t - 2.0 * r * s) / determinant;
            nodalCenter[1] = conicType == Direction.Neutral ? double.NaN : (q * s - 2.0 * p * t) / determinant;
        }

        /// <summary>
        /// Half axes along the rotated axes (NaN where an axis does not meet the conic), and the
        /// major semi-axis as a vector.
        /// </summary>
        private void CalculateSubdivHalf()
        {
            double shifted = u + (s * nodalCenter[0] + t * nodalCenter[1]) / 2.0;
            nodalHalf = new Vector(2);
            nodalHalf[0] = Math.Sqrt(-shifted / AxisTerm(0));
            nodalHalf[1] = Math.Sqrt(-shifted / AxisTerm(1));
            int major = MajorAxis();
            nodalMajorSemiAxis = new Vector(2);
            nodalMajorSemiAxis[0] = mRot[0, major] * nodalHalf[major];
            nodalMajorSemiAxis[1] = mRot[1, major] * nodalHalf[major];
        }

        /// <summary>
        /// The quadratic term along rotated axis 0 or 1.
        /// </summary>
        private double AxisTerm(int axis)
        {
            double x = mRot[0, axis];
            double y = mRot[1, axis];
            return p * x * x + q * x * y + r * y * y;
        }

        /// <summary>
        /// The rotated axis, 0 or 1, with the smaller quadratic term.
        /// </summary>
        private int MajorAxis()
        {
            return Math.Abs(AxisTerm(0)) <= Math.Abs(AxisTerm(1)) ? 0 : 1;
        }

        private static Direction SignOf(double value)
        {
            return Math.Abs(value) < NumericConstants.Epsilon ? Direction.Neutral : value > 0 ? Direction.Forward : Direction.Backward;
        }
    }
}
