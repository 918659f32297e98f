/*
 * Stores coefficients a, b and c with root and term fields that start out empty.
 */
namespace App
{
    using System;

    public sealed class LinearCoefficients
    {
        private double coefficientA;
        private double coefficientB;
        private double coefficientC;
        private double root1;
        private double root2;
        private double imaginaryPart;
        private bool isDirty;
        private bool hasComplexRoots;
        private double termP;
        private double termQ;

        public LinearCoefficients(double a, double b, double c)
        {
            // Rejects a near-zero a: a value below 1e-9 in size, such as 1e-10, throws, while -2
            // passes because the absolute value is tested.
            if (Math.Abs(a) < NumericConstants.Epsilon)
            {
                throw new ArgumentException(Resources.ConstantTermIsZero);
            }
            this.coefficientA = a;
            this.coefficientB = b;
            this.coefficientC = c;
            // Roots and terms start as NaN with isDirty set, so none of them holds a computed
            // value yet.
            this.root1 = double.NaN;
            this.root2 = double.NaN;
            this.imaginaryPart = 0.0;
            this.termP = double.NaN;
            this.termQ = double.NaN;
            this.isDirty = true;
            this.hasComplexRoots = false;
        }
    }
}
