/*
 * Takes five numbers and refuses to construct when the third, fourth or fifth is near zero. It
 * stores them in p to t and then runs four calculation steps in a fixed order. The remaining
 * result and message fields are not set in the constructor.
 */
using System;

namespace App
{
    public sealed partial class TransformSolver
    {
        private const int maxIter = 2;
        private double p;
        private double q;
        private double r;
        private double s;
        private double t;
        private double u;
        private double a;
        private double g;
        private double b;
        private double c;
        private Direction conicType;
        private Direction conicTypeDetail;
        private Matrix mRef;
        private Matrix mRot;
        private string myMessageError;
        private string detailMessageError;
        private double axialMajorSlope;
        private double axialMinorSlope;
        private double intE;
        private double intF;
        private double intC;
        private double intD;
        private double intA;
        private double intB;
        private double intG;
        private Vector nodalCenter;
        private Vector nodalHalf;
        private Vector nodalMajorSemiAxis;
        private bool isPlane;

        public TransformSolver(double param1, double param2, double param3, double param4, double param5)
        {
            // A value passes when its magnitude is at least NumericConstants.Epsilon, so -1 is
            // accepted while 0 throws; the checks run in order, and the first failure stops
            // construction.
            if (Math.Abs(param3) < NumericConstants.Epsilon)
                throw new ArgumentException(ResourceLoader.GetString(4615));
            if (Math.Abs(param4) < NumericConstants.Epsilon)
                throw new ArgumentException(ResourceLoader.GetString(4761));
            if (Math.Abs(param5) < NumericConstants.Epsilon)
                throw new ArgumentException(ResourceLoader.GetString(4882));
            p = param1;
            q = param2;
            r = param3;
            s = param4;
            t = param5;
            // Before any step runs, mRef starts as a 3 by 3 matrix, the error text as empty and
            // conicTypeDetail as Neutral.
            mRef = new Matrix(3, 3);
            myMessageError = "";
            conicTypeDetail = Direction.Neutral;
            CalculateALL();
            CalculateParameterPoints();
            CalculateSubdivCenter();
            CalculateSubdivHalf();
        }

        /// <summary>
        /// Three-way sign with Backward = -1, Neutral = 0 and Forward = 1.
        /// </summary>
        public enum Direction : int
        {
            Backward = -1,
            Neutral = 0,
            Forward = 1,
        }
    }
}
