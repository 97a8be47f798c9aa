/*
 * Small numeric helpers: factorial and binomial coefficient over integers, polar and Cartesian
 * conversion, degree and radian conversion, and Euclidean distance in two and three dimensions.
 */
using System;
using System.Drawing;

namespace Dranefen.General
{
    public static class MathExtra
    {
        /// <summary>
        /// Multiplies 2 through n, so any n below 2 returns 1; 20! is the largest factorial a long
        /// can hold.
        /// </summary>
        public static long Factorial(int n)
        {
            long result = 1;
            for (int i = 2; i <= n; i++)
            {
                result *= i;
            }
            return result;
        }

        public static long Choose(long n, long k)
        {
            ulong result = 1;
            // Multiplies the factors above the larger of k and n - k, then divides by 2 up to the
            // smaller. For n = 5 and k = 2 it forms 4 × 5 = 20 and divides by 2 to get 10. Each
            // division is exact, because a product of j consecutive integers is divisible by j!.
            for (long i = Math.Max(k, n - k) + 1; i <= n; ++i)
            {
                result *= (ulong)i;
            }
            for (long i = 2; i <= Math.Min(k, n - k); ++i)
            {
                result /= (ulong)i;
            }
            return (long)result;
        }

        public static void PolarToCartesian(double r, double a, ref double x, ref double y)
        {
            x = r * Math.Cos(a);
            y = r * Math.Sin(a);
        }

        public static void CartesianToPolar(double x, double y, ref double r, ref double a)
        {
            // Atan2 returns the angle in radians between −π and π in the correct quadrant, and
            // PolarToCartesian also takes its angle in radians.
            a = Math.Atan2(y, x);
            r = Math.Sqrt(x * x + y * y);
        }

        public static float RadiansToDegrees(float radians)
        {
            return (float)(radians * (180 / Math.PI));
        }

        public static float DegreesToRadians(float degrees)
        {
            return (float)(degrees * (Math.PI / 180));
        }

        public static float Distance(float x1, float y1, float x2, float y2)
        {
            return (float)Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        public static float Distance(float x1, float y1, float z1, float x2, float y2, float z2)
        {
            return (float)Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1) + (z2 - z1) * (z2 - z1));
        }

        public static float Distance(PointF p1, PointF p2)
        {
            return (float)Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
        }

        public static double Distance(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

    }
}
