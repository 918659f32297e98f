/*
 * Stores coefficients b, c and d divided by the leading coefficient a, with empty fields for three
 * roots, a complex pair, intermediate terms and a discriminant.
 */
namespace App
{
    using Autodesk.AutoCAD.Geometry;
    using System;

    public sealed class NormalizedCoefficients
    {
        private double coefficientB;
        private double coefficientC;
        private double coefficientD;
        private double root1;
        private double root2;
        private double root3;
        private double realPart;
        private double imaginaryPart;
        private bool isDirty;
        private bool hasComplexRoots;
        private bool isDegenerate;
        private double termP;
        private double termQ;
        private double discriminant;

        public NormalizedCoefficients(double a, double b, double c, double d)
        {
            // A value of a below 1e-9 in size throws before the divisions below could produce huge
            // values; with a = 2, b = 4, c = 6 and d = 8, the stored values are 2, 3 and 4.
            if (Math.Abs(a) < NumericConstants.Epsilon)
            {
                throw new ArgumentException(Resources.FirstOrderTermIsZero);
            }
            this.coefficientB = b / a;
            this.coefficientC = c / a;
            this.coefficientD = d / a;
            // a itself is not kept; roots, terms and discriminant start as NaN with isDirty set,
            // so nothing has been computed yet.
            this.root1 = double.NaN;
            this.root2 = double.NaN;
            this.root3 = double.NaN;
            this.realPart = 0.0;
            this.imaginaryPart = 0.0;
            this.termP = double.NaN;
            this.termQ = double.NaN;
            this.discriminant = double.NaN;
            this.isDirty = true;
            this.hasComplexRoots = false;
            this.isDegenerate = false;
        }
    }
}
