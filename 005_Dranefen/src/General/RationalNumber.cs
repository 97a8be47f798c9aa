/*
 * Holds a fraction as two longs and converts it to a double on request.
 */
namespace Dranefen.General
{
    public struct RationalNumber
    {
        public static readonly RationalNumber Empty = new RationalNumber();
        public long Numerator;
        public long Denominator;

        public static RationalNumber CreateValues(long numerator, long denominator)
        {
            return new RationalNumber { Numerator = numerator, Denominator = denominator };
        }
        public double GetResult()
        {
            // Floating-point division does not throw: a zero denominator gives infinity, or NaN
            // for Empty's 0/0.
            return (double)Numerator / Denominator;
        }
    }
}
