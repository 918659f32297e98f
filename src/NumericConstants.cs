/*
 * Holds Epsilon, the 1e-9 threshold below which the coefficient constructors reject a leading
 * coefficient.
 */
namespace App
{
    public sealed class NumericConstants
    {
        public const double Epsilon = 1E-09;

        public NumericConstants()
        {
        }
    }
}
