/*
 * Pins down argument checks in the numeric types. Matrix accepts only sizes from 1 to 100 and
 * zero-based arrays, and a copied matrix keeps its own values. MatrixSolver wants a square matrix.
 * The transform and coefficient types reject terms within a tiny tolerance of zero. ArcWrapper
 * accepts several circle sources but not collinear points.
 */
using System;
using App;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Xunit;

public class NumericTests
{
    [Theory]
    [InlineData(0, 3)]
    [InlineData(3, 101)]
    public void AMatrixRefusesSizesOutsideOneToAHundred(int rows, int columns)
    {
        Assert.Throws<ArgumentOutOfRangeException>(() => new Matrix(rows, columns));
        // 100 is the bound itself and is accepted; the third argument is a fill value, read back
        // further down.
        Assert.Equal(100, new Matrix(100, 1, 2.5).NumRows);
    }

    [Fact]
    public void AMatrixIsFilledFromAZeroBasedArrayAndCopiedApart()
    {
        var source = new Matrix(new double[,] { { 1, 2, 3 }, { 4, 5, 6 } });
        var copy = new Matrix(source);
        // Writing to the source after copying must leave the copy at the old 6.
        source[1, 2] = 9;
        Assert.Equal(6, copy[1, 2]);
        Assert.Equal(3, copy.NumColumns);
        Assert.Equal(7.5, new Matrix(2, 2, 7.5)[1, 1]);
        // This array is 2 by 2 but its first dimension starts at index 1, which is refused.
        Assert.Throws<ArgumentOutOfRangeException>(() => new Matrix((double[,])Array.CreateInstance(typeof(double), new[] { 2, 2 }, new[] { 1, 0 })));
    }

    [Fact]
    public void TheSolverTakesOnlyASquareMatrix()
    {
        Assert.Throws<ArgumentException>(() => new MatrixSolver(new Matrix(2, 3), true));
        // A zero in the top-left cell and, below, a singular matrix with the flag off must both
        // construct without throwing.
        new MatrixSolver(new Matrix(new double[,] { { 0, 2 }, { 3, 1 } }), true);
        new MatrixSolver(new Matrix(new double[,] { { 0, 2 }, { 0, 0 } }), false);
    }

    [Theory]
    [InlineData(1e-10, 1, 1, "4615")]
    [InlineData(1, 1e-10, 1, "4761")]
    [InlineData(1, 1, -1e-10, "4882")]
    public void TheTransformSolverRefusesANearZeroParameter(double param3, double param4, double param5, string message)
    {
        // 1e-10 already counts as zero, of either sign; the message is only the code string, which
        // tells the three cases apart.
        Assert.Equal(message, Assert.Throws<ArgumentException>(() => new TransformSolver(1, 0, param3, param4, param5)).Message);
    }

    [Theory]
    [InlineData(0.25, 0, 1, 1, 1)]
    [InlineData(1, 0, -1, 1, 1)]
    [InlineData(1, 2, 1, 1, 1)]
    public void TheTransformSolverAnalysesEachKindOfConic(double p, double q, double r, double s, double t)
    {
        // Only checks that construction finishes without throwing for each parameter set.
        new TransformSolver(p, q, r, s, t);
    }

    [Fact]
    public void TheCoefficientHoldersRefuseANearZeroLeadingTerm()
    {
        // The same near-zero rule holds here: 1e-10 and -1e-10 are refused, while zero trailing
        // terms are allowed below.
        Assert.Equal("The constant term is zero.", Assert.Throws<ArgumentException>(() => new LinearCoefficients(1e-10, 1, 1)).Message);
        Assert.Equal("The first-order term is zero.", Assert.Throws<ArgumentException>(() => new NormalizedCoefficients(-1e-10, 1, 1, 1)).Message);
        new LinearCoefficients(1, 0, 0);
        new NormalizedCoefficients(2, 4, 6, 8);
    }

    [Fact]
    public void TheArcWrapperKeepsACircleFromEachSourceButNotFromALine()
    {
        // Three points on the unit circle define a circle; the collinear three at the end cannot,
        // and are refused.
        new ArcWrapper(new Point3d(1, 0, 0), new Point3d(0, 1, 0), new Point3d(-1, 0, 0));
        new ArcWrapper(new CircularArc3d(Point3d.Origin, Vector3d.ZAxis, 2));
        new ArcWrapper(new Circle(Point3d.Origin, Vector3d.ZAxis, 2));
        // Centre, normal and radius form a further source.
        new ArcWrapper(Point3d.Origin, Vector3d.ZAxis, 2);
        Assert.Throws<ArgumentException>(() => new ArcWrapper(new Point3d(0, 0, 0), new Point3d(1, 1, 0), new Point3d(2, 2, 0)));
    }
}
